using System.Collections.Generic;
using UnityEngine;
using DIY;

/// <summary>
/// 波打线：沿房间边缘的线条，铺贴产品，保存到方案
/// </summary>
public class BodaxianController : MonoBehaviour
{
    public static BodaxianController Init;
    public List<BodaxianData> BodaxianList = new List<BodaxianData>();

    void Awake()
    {
        Init = this;
    }

    public void ChangeTexture(GameObject Target, Texture2D Tex)
    {
    }

    public void Show()
    {
    }
}

using UnityEngine;

/// <summary>
/// 切割：把选中的产品切割后铺到地面
/// </summary>
public class CutController : MonoBehaviour
{
    public static CutController UserCut;
    [System.NonSerialized]
    public bool IsCut;

    void Awake()
    {
        UserCut = this;
    }

    public void GetProduct(Texture2D Tex)
    {
    }

    public void DisMemory()
    {
    }

    public void SetFoorTex()
    {
    }
}

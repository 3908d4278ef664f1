using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 拼花：放置、贴图、管理、保存和删除房间中的拼花
/// </summary>
public class PinhuaController : MonoBehaviour
{
    public static PinhuaController UserController;
    public List<PinhuaData> PinhuaList = new List<PinhuaData>();
    [Header("拼花管理列表")]
    public RectTransform ButtonList;
    public GameObject DefaultPanel;
    [System.NonSerialized]
    public bool IsChangeTexture;
    /// <summary>
    /// 正在放置拼花
    /// </summary>
    [System.NonSerialized]
    public bool CreatPinhua;
    [System.NonSerialized]
    public GameObject UIPinhua;

    void Awake()
    {
        UserController = this;
    }

    public void CreatPinHua(string Name)
    {
    }

    public void ChangeTexture()
    {
    }

    public void ClearPinhua()
    {
    }

    public void SavePinhua()
    {
    }

    public void DeletePinhua()
    {
    }

    public void ManagePinhuaUI(string Name)
    {
    }
}

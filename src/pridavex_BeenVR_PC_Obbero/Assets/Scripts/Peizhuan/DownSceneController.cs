using UnityEngine;

/// <summary>
/// 下载场景模块
/// </summary>
public class DownSceneController : MonoBehaviour
{
    public static DownSceneController Init;

    void Awake()
    {
        Init = this;
    }
}

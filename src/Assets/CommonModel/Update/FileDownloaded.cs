/*
 * Publishes the single instance through the static Init in Awake; GetDownState reports the IsDown
 * flag to callers.
 */
using UnityEngine;

/// <summary>
/// 安装包下载（下载时AppUpdate不弹出更新提示）
/// </summary>
public class FileDownloaded : MonoBehaviour
{
    public enum AppPlatform
    {
        Android,
        Ios
    }

    public static FileDownloaded Init;

    bool IsDown;

    void Awake()
    {
        Init = this;
    }

    /// <summary>
    /// 是否正在下载
    /// </summary>
    public bool GetDownState()
    {
        return IsDown;
    }
}

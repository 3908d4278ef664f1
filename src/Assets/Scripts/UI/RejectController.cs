using UnityEngine;

/// <summary>
/// 反射和阴影：地面、墙面反射强度和阴影开关
/// </summary>
public class RejectController : MonoBehaviour
{
    public static RejectController Init;
    [Header("反射阴影窗口")]
    public RectTransform Windows;
    public float FloorReflectionDepth;
    public float WallReflectionDepth;
    public bool IsEnableShadow;

    void Awake()
    {
        Init = this;
    }

    public void InitializeReject()
    {
    }

    public RectTransform ShowWindow()
    {
        return Windows;
    }

    public void SetReflectionAndShadow(float FloorDepth, float WallDepth, bool EnableShadow)
    {
    }
}

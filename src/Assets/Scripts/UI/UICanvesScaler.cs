/*
 * Converts between screen pixels and a UI laid out 1024 units wide: Awake stores the
 * pixels-per-unit ratio, and dragged elements find the nearest scaler among their parents and
 * divide pointer movement by it.
 */
using UnityEngine;

/// <summary>
/// 界面按1024宽度适配：屏幕像素和界面单位的换算
/// </summary>
public class UICanvesScaler : MonoBehaviour
{
    /// <summary>
    /// 屏幕像素/界面单位
    /// </summary>
    public float PrevScaleFactor = 1f;

    void Awake()
    {
        // A 2048-pixel-wide screen gives 2, so a 10-pixel drag becomes 5 units.
        PrevScaleFactor = Screen.width / 1024f;
    }

    /// <summary>
    /// 以界面单位计的屏幕高度
    /// </summary>
    public static float GetScaleHeight()
    {
        return GlobalClass.GetScaleSceneHeight();
    }

    public static UICanvesScaler GetUICanvesScaler(Transform Target)
    {
        return Target.GetComponentInParent<UICanvesScaler>();
    }

    /// <summary>
    /// 屏幕上的位移换算为界面单位
    /// </summary>
    public Vector2 PointToScreenPoint(Vector2 Point)
    {
        return Point / PrevScaleFactor;
    }
}

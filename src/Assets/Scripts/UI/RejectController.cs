/*
 * Holds the floor and wall reflection strengths and a shadow switch, mirrors them in the window's
 * sliders and toggle, and applies them to the current scene. SetReflectionAndShadow sets all three
 * values at once and then applies them once; InitializeReject calls it with the scene's defaults.
 * While it updates the controls, the SetValue flag makes the change handlers return early. User
 * edits go through the handlers, each of which changes one value and applies.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 反射和阴影：地面、墙面反射强度和阴影开关
/// </summary>
public class RejectController : MonoBehaviour
{
    public static RejectController Init;
    [Header("反射阴影窗口")]
    public RectTransform Windows;
    public Slider FloorSlider;
    public Slider WallSlider;
    public Toggle ShadowToggle;
    [System.NonSerialized]
    public float FloorReflectionDepth;
    [System.NonSerialized]
    public float WallReflectionDepth;
    [System.NonSerialized]
    public bool IsEnableShadow;
    bool SetValue;

    void Awake()
    {
        Init = this;
    }

    /// <summary>
    /// 使用场景的默认反射强度和阴影
    /// </summary>
    public void InitializeReject()
    {
        SetReflectionAndShadow(ModeStaticClass.ModeClass.ReflectionDepth, ModeStaticClass.ModeClass.WallReflectionDepth, ModeStaticClass.ModeClass.IsEnableShadow);
    }

    public RectTransform ShowWindow()
    {
        Windows.gameObject.SetActive(true);
        Windows.DOAnchorPos(new Vector2(0, UIController.GetPanelPosY()), UIController.UIObject.AnimSpeed);
        return Windows;
    }

    public void SetReflectionAndShadow(float FloorDepth, float WallDepth, bool EnableShadow)
    {
        FloorReflectionDepth = FloorDepth;
        WallReflectionDepth = WallDepth;
        IsEnableShadow = EnableShadow;
        // Setting slider.value or isOn raises their change events when the value differs. Without
        // the flag, each event would rerun ApplyReject and copy a possibly range-clamped slider
        // value over the value just stored.
        SetValue = true;
        FloorSlider.value = FloorDepth;
        WallSlider.value = WallDepth;
        ShadowToggle.isOn = EnableShadow;
        SetValue = false;
        ApplyReject();
    }

    public void FloorReflection_ValueChange(Slider slider)
    {
        if (SetValue)
            return;
        FloorReflectionDepth = slider.value;
        ApplyReject();
    }

    public void WallReflection_ValueChange(Slider slider)
    {
        if (SetValue)
            return;
        WallReflectionDepth = slider.value;
        ApplyReject();
    }

    public void Shadow_ValueChange(Toggle Tog)
    {
        if (SetValue)
            return;
        IsEnableShadow = Tog.isOn;
        ApplyReject();
    }

    /// <summary>
    /// 把反射强度和阴影应用到场景(平面场景为图片，720场景为模型)
    /// </summary>
    void ApplyReject()
    {
        ModeStaticClass Mode = ModeStaticClass.ModeClass;
        // Panoramic scenes use the material colours of the reflection meshes and ShadowGO. Other
        // scenes set the colour on Reflection and WallReflection directly.
        if (Mode.IsPanoramic)
        {
            // The strength goes into alpha with white RGB, so a strength of 0.3 gives Color(1, 1,
            // 1, 0.3).
            Mode.FloorReflectionGO.GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1, FloorReflectionDepth);
            Mode.WallReflectionGO.GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1, WallReflectionDepth);
            Mode.ShadowGO.SetActive(IsEnableShadow);
        }
        else
        {
            Mode.Reflection.color = new Color(1, 1, 1, FloorReflectionDepth);
            Mode.WallReflection.color = new Color(1, 1, 1, WallReflectionDepth);
            Mode.Shadow.gameObject.SetActive(IsEnableShadow);
        }
    }
}

/*
 * Gives other scripts the scene's template cameras, one per layout kind, through the static
 * UserMode that Awake assigns.
 */
using UnityEngine;

/// <summary>
/// DIY模板的离屏相机，模板放在相机下渲染成贴图
/// </summary>
public class PublicModeClass : MonoBehaviour
{
    public static PublicModeClass UserMode;
    [Header("不规则铺贴相机")]
    public Transform IrregularCamera;
    [Header("常规铺贴相机")]
    public Transform ConventionCamera;
    [Header("组合相机")]
    public Transform CombinationCamera;
    [Header("转角相机")]
    public Transform ZhuanjiaoCamera;
    [Header("波打线相机")]
    public Transform BodaxianCamera;
    [Header("拼花相机")]
    public Transform PinhuaCamera;

    void Awake()
    {
        UserMode = this;
    }
}

/*
 * Keeps a default color and resets this renderer's material color: DefaultColor when the material
 * has no main texture, white when it has one.
 */
using UnityEngine;

/// <summary>
/// 贴片实体类
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshCollider))]
public class HPEntity : MonoBehaviour
{
    /// <summary>
    ///  颜色默认值
    /// </summary>
    public Color DefaultColor;

    /// <summary>
    /// 重置颜色
    /// </summary>
    public void ResetColor()
    {
        Material mat = GetComponent<MeshRenderer>().material;
        if (mat.mainTexture == null)
        {
            mat.color = DefaultColor;
        }
        else
        {
            mat.color = Color.white;
        }
    }
}

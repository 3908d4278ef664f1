/*
 * A plain record with public fields and no behaviour; its Texture field is null until it is set.
 */
using UnityEngine;

/// <summary>
/// 一个模型的铺贴记录，用于撤销和还原
/// </summary>
public class ModePaving
{
    public string ModeName;
    public Vector3 ModeLocalScale;
    public Texture ModeTexture;
    public string PavingPropertie;
    public bool Meshenable;
    public Vector2 Tiling;
    public Vector2 Offset;
}

/*
 * Pairs a scene object with the name of the shader it should get.
 */
using UnityEngine;

/// <summary>
/// 模型使用的shader名称，场景从资源包加载后重新指定
/// </summary>
[System.Serializable]
public class ModeShaders
{
    public GameObject Mode;
    public string ShaderName;
}

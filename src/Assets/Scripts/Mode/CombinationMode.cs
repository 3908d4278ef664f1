/*
 * At Awake, gives every material on this object's MeshRenderer an unlit shader: Unlit/Color when
 * its name contains "color" (any case), otherwise Unlit/Texture.
 */
using UnityEngine;

public class CombinationMode : MonoBehaviour
{
    /// <summary>
    /// 图片宽度
    /// </summary>
    public int Width = 800;
    /// <summary>
    /// 图片高度
    /// </summary>
    public int Height = 800;
    void Awake()
    {
        Material[] materials = transform.GetComponent<MeshRenderer>().materials;
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i].name.ToLower().Contains("color"))
            {
                materials[i].shader = Shader.Find("Unlit/Color");
            }
            else
            {
                materials[i].shader = Shader.Find("Unlit/Texture");
            }
        }
    }
}

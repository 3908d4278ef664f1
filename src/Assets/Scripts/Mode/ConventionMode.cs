/*
 * Sets up the shaders of the Zhuan object's materials and then changes them by shader. Awake gives
 * materials whose name contains "zf" Unlit/Color and all others Unlit/Texture. SetTexture and
 * SetZhuanfengcolor find their targets by those shader names, so they only work after Awake has
 * run.
 */
using UnityEngine;

public class ConventionMode : MonoBehaviour
{
    /// <summary>
    /// 宽度缩放大小
    /// </summary>
    public float WidthScale;
    /// <summary>
    /// 高度缩放大小
    /// </summary>
    public float HeightScale;
    /// <summary>
    /// 转凤平面
    /// </summary>

    public GameObject Zhuan;
    public bool NoZhuanFeng;

    // Use this for initialization
    void Awake()
    {
        for (int i = 0; i < Zhuan.GetComponent<MeshRenderer>().materials.Length; i++)
        {
            // The match is case-sensitive here, so "ZF" in a material name does not count.
            if (Zhuan.GetComponent<MeshRenderer>().materials[i].name.Contains("zf"))
            {
                Zhuan.GetComponent<MeshRenderer>().materials[i].shader = Shader.Find("Unlit/Color");
            }
            else
            {
                Zhuan.GetComponent<MeshRenderer>().materials[i].shader = Shader.Find("Unlit/Texture");
            }
        }


    }
    /// <summary>
    /// Gives the same texture to every Unlit/Texture material.
    /// </summary>
    public void SetTexture(Texture Tex)
    {
        for (int i = 0; i < Zhuan.GetComponent<MeshRenderer>().materials.Length; i++)
        {
            if (Zhuan.GetComponent<MeshRenderer>().materials[i].shader.name == "Unlit/Texture")
            {
                Zhuan.GetComponent<MeshRenderer>().materials[i].mainTexture = Tex;
            }
        }
    }
    public void SetZhuanfengcolor(Color clr)
    {
        // When NoZhuanFeng is set, the color call does nothing.
        if (!NoZhuanFeng)
        {
            for (int i = 0; i < Zhuan.GetComponent<MeshRenderer>().materials.Length; i++)
            {
                if (Zhuan.GetComponent<MeshRenderer>().materials[i].shader.name == "Unlit/Color")
                {
                    Zhuan.GetComponent<MeshRenderer>().materials[i].color = clr;
                }
            }
        }
    }
}

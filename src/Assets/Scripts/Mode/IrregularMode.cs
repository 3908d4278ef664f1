/*
 * Component on an irregular-tiling model prefab whose child "Zhuan" holds the tile materials.
 * Awake sorts those materials into Unlit/Color ("zf" in the name) and Unlit/Texture, then pushes a
 * size and a fresh RenderTexture to IrregularController.UserIrregular. That static must already be
 * set when the prefab is instantiated. SetTexture replaces one material's texture by index, and
 * GetTextures returns the textured materials with their indices for callers that swap them around.
 */
using System.Collections.Generic;
using UnityEngine;
public class IrregularMode : MonoBehaviour
{

    public Vector2 Scale = new Vector2(1, 1);

    public int width;
    public int height;


    public bool IsGetProductSize;


    void Awake()
    {
        Material[] materials = transform.Find("Zhuan").GetComponent<MeshRenderer>().materials;
        // A zero vector means no size has been taken yet, so only the first Unlit/Texture material
        // sets orTex.
        Vector2 orTex = Vector2.zero;
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i].name.ToLower().Contains("zf"))
            {
                materials[i].shader = Shader.Find("Unlit/Color");
            }
            else
            {
               
                    materials[i].shader = Shader.Find("Unlit/Texture");
                    if (orTex==new Vector2(0f,0f))
                    {
                        orTex = new Vector2(materials[i].mainTexture.width, materials[i].mainTexture.height);
                    }
            }
        }
        // Example: a 1024x512 first texture, Scale (1,1) and IrregularScale() of 2 give width 512
        // and height 256. Without IsGetProductSize, the serialized width and height are used as
        // they stand.
        if (IsGetProductSize)
        {
            width = Mathf.FloorToInt(orTex.x * Scale.x / ImageTool.IrregularScale());
            height = Mathf.FloorToInt(orTex.y * Scale.y / ImageTool.IrregularScale());
            IrregularController.UserIrregular.SizeScaleValue = ImageTool.IrregularScale();
        }


        IrregularController.UserIrregular.Width = width;
        IrregularController.UserIrregular.Height = height;

        // The controller sizes its RenderTexture from Width, so Width must be assigned before this
        // call.
        IrregularController.UserIrregular.UpdateRenderTexture();


    }
    public void SetTexture(Texture tex, int index)
    {


        transform.Find("Zhuan").GetComponent<MeshRenderer>().materials[index].mainTexture = tex;

        // Only the texture in material slot 0 decides the product size, so replacing it resizes
        // the render target.
        if (IsGetProductSize && index == 0)
        {

            width = Mathf.FloorToInt(tex.width * Scale.x / ImageTool.IrregularScale());
            height = Mathf.FloorToInt(tex.height * Scale.y / ImageTool.IrregularScale());

            IrregularController.UserIrregular.Width = width;
            IrregularController.UserIrregular.Height = height;
            IrregularController.UserIrregular.SizeScaleValue = ImageTool.IrregularScale();

            IrregularController.UserIrregular.UpdateRenderTexture();
        }
    }

    /// <summary>
    /// 转凤颜色
    /// </summary>
    /// <param name="color">Color.</param>
    public void SetZhuanFengColor(Color color)
    {
        Material[] materials = transform.Find("Zhuan").GetComponent<MeshRenderer>().materials;
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i].shader.name == "Unlit/Color")
            {
                materials[i].color = color;
                // The break means only the first Unlit/Color material gets the color.
                break;
            }
        }
    }


    /// <summary>
    /// The two lists run in parallel: textureList[k] came from material slot indexs[k]. An entry is
    /// null when mainTexture is not a Texture2D.
    /// </summary>
    public List<Texture2D> GetTextures(out List<int> indexs)
    {
        List<Texture2D> textureList = new List<Texture2D>();
        indexs = new List<int>();
        Material[] materials = transform.Find("Zhuan").GetComponent<MeshRenderer>().materials;
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i].shader.name == "Unlit/Texture")
            {

                textureList.Add(materials[i].mainTexture as Texture2D);
                indexs.Add(i);
            }
        }
        return textureList;
    }
}

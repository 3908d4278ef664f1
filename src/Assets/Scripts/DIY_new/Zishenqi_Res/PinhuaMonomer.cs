/*
 * Manages a single mesh whose materials are either flat colour or textured. Awake gives
 * Unlit/Color to materials whose name contains "color" (in any case) and Unlit/Texture to the
 * rest. Diameter scales the object evenly in x and y, with a fixed thickness of 0.01 in z, and
 * retiles textured materials so texture pixels keep a fixed size. GetTextures returns the textured
 * materials with their indices, and ChangeTexture takes one of those indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 3D拼花组件
/// </summary>
public class PinhuaMonomer : MonoBehaviour
{
    private float _diameter = 1f;
    private float Thickness = 0.01f;
    /// <summary>
    /// Tiling is Diameter × mesh bounds × 1000 / texture size. For example, a Diameter of 2, a
    /// bounds width of 0.5 and a 1000 px texture give 1 tile. Materials that have no texture are
    /// skipped.
    /// </summary>
    public float Diameter {
        get {
            return _diameter;
        }
        set {
            _diameter = value;
            gameObject.transform.localScale = new Vector3(_diameter, _diameter, Thickness);
            var meshfilter = GetComponent<MeshFilter>().mesh;
            for (int i = 0; i < GetComponent<MeshRenderer>().materials.Length; i++)
            {
                if (GetComponent<MeshRenderer>().materials[i].shader.name == "Unlit/Texture" && GetComponent<MeshRenderer>().materials[i].mainTexture != null)
                {
                    GetComponent<MeshRenderer>().materials[i].mainTextureScale = new Vector2(value * meshfilter.bounds.size.x * 1000 / GetComponent<MeshRenderer>().materials[i].mainTexture.width, value * meshfilter.bounds.size.y * 1000 / GetComponent<MeshRenderer>().materials[i].mainTexture.height);
                }
            }
        }
    }

    private void Awake()
    {
        var materials = GetComponent<MeshRenderer>().materials;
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


    private void Start()
    {
        // Reapplies the current _diameter, so a Diameter set before Start is kept.
        gameObject.transform.localScale = new Vector3(_diameter, _diameter, Thickness);
    }


    public void ChangeTexture(int index, Texture2D Tex)
    {
        var mesh = GetComponent<MeshFilter>().mesh;
        GetComponent<MeshRenderer>().materials[index].mainTexture = Tex;
        // Tex must not be null, since its width and height are read just after it is assigned. The
        // index must be within the materials array.
        GetComponent<MeshRenderer>().materials[index].mainTextureScale = new Vector2(Diameter * mesh.bounds.size.x * 1000 / GetComponent<MeshRenderer>().materials[index].mainTexture.width, Diameter * mesh.bounds.size.y * 1000 / GetComponent<MeshRenderer>().materials[index].mainTexture.height);
    }


    /// <summary>
    /// The returned list and indexs run in parallel. An entry is null when the material's texture
    /// is missing or is not a Texture2D.
    /// </summary>
    public List<Texture2D> GetTextures(out List<int> indexs)
    {
        List<Texture2D> textures = new List<Texture2D>();
        indexs = new List<int>();
        for (int i = 0; i < transform.GetComponent<MeshRenderer>().materials.Length; i++)
        {
            if (transform.GetComponent<MeshRenderer>().materials[i].shader.name == "Unlit/Texture")
            {
                textures.Add(transform.GetComponent<MeshRenderer>().materials[i].mainTexture as Texture2D);
                indexs.Add(i);
            }
        }
        return textures;
    }
}

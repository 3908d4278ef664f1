/*
 * Creates and tracks border lines laid around the floor of the current room. CreatBodaxian records
 * a new BodaxianData, named after the list count, and builds its mesh through CreatLine; CreatLine
 * is also the path for restoring a line from a saved plan. CreatLine ends by calling
 * ChangeTexture, which sets the material, updates the matching list entry and rebuilds the UI
 * list. The static Init points at the most recently awoken instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DIY;

/// <summary>
/// 波打线：沿房间边缘的线条，铺贴产品，保存到方案
/// </summary>
public class BodaxianController : MonoBehaviour
{
    public static BodaxianController Init;
    public List<BodaxianData> BodaxianList = new List<BodaxianData>();
    [Header("波打线窗口")]
    public GameObject Windows;
    public RectTransform List;

    void Awake()
    {
        Init = this;
    }

    /// <summary>
    /// 给波打线铺贴产品(贴图按产品尺寸重复)
    /// </summary>
    public void ChangeTexture(GameObject Target, Texture2D Tex)
    {
        Material mat = Target.GetComponent<MeshRenderer>().material;
        mat.mainTexture = Tex;
        // UVs are in metres and one pixel is one millimetre, hence the 1000. An 800x400 product
        // gives a scale of 1.25 by 2.5, so the image repeats every 0.8 m along U and every 0.4 m
        // along V.
        mat.mainTextureScale = new Vector2(1000f / Tex.width, 1000f / Tex.height);
        for (int i = 0; i < BodaxianList.Count; i++)
        {
            // Every entry with the target's name is updated, not only the first one.
            if (BodaxianList[i].Name == Target.name)
            {
                BodaxianList[i].LineTexture = Tex;
            }
        }
        ShowList();
    }

    public void Show()
    {
        Windows.SetActive(true);
        ShowList();
    }

    public void Close()
    {
        Windows.SetActive(false);
    }

    /// <summary>
    /// 用选中的产品沿地面边缘创建一条波打线，宽度为产品的高度
    /// </summary>
    public void CreatBodaxian()
    {
        // The name comes from the current count, so the third line is Bodaxian2.
        string Name = "Bodaxian" + BodaxianList.Count.ToString();
        BodaxianList.Add(new BodaxianData(Name, TextureController.UserTexture.SelectTexture));
        CreatLine(Name, TextureController.UserTexture.SelectTexture);
    }

    /// <summary>
    /// 沿地面边缘建一条波打线，宽度为贴图的高度(新建和从方案还原)
    /// </summary>
    public void CreatLine(string Name, Texture2D Tex)
    {
        Transform Room = ModeStaticClass.ModeClass.transform.parent;
        GameObject Floor = null;
        // The loop stops at the first child tagged floor. If there is none, Floor stays null and
        // the parenting below throws.
        for (int i = 0; i < Room.childCount && Floor == null; i++)
        {
            if (Room.GetChild(i).tag == "floor")
            {
                Floor = Room.GetChild(i).gameObject;
            }
        }
        GameObject Line = new GameObject(Name, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
        Line.layer = LayerMask.NameToLayer("House");
        Line.tag = "bodaxian";
        Line.transform.SetParent(Floor.transform, false);
        // The line sits 1 mm above the floor, so it draws over the floor instead of at the same
        // depth.
        Line.transform.localPosition = Vector3.up * 0.001f;
        //外框为地面大小，内框向里缩进线宽，UV以米为单位
        Bounds Size = Floor.GetComponent<MeshFilter>().mesh.bounds;
        // Converts the texture height in pixels to a width in metres at 1 mm per pixel, so a
        // 200-pixel-high texture gives a 0.2 m band.
        float Width = Tex.height / 1000f;
        Vector3 Min = Size.min, Max = Size.max;
        // Vertices 0 to 3 are the outer corners of the floor bounds, clockwise from top-left in
        // x-z. Vertices 4 to 7 are the same corners moved inward by Width. The bounds are in the
        // floor's local space, which matches the line because it is parented to the floor.
        Vector3[] Vertices = new Vector3[8]
        {
            new Vector3(Min.x, 0, Max.z), new Vector3(Max.x, 0, Max.z), new Vector3(Max.x, 0, Min.z), new Vector3(Min.x, 0, Min.z),
            new Vector3(Min.x + Width, 0, Max.z - Width), new Vector3(Max.x - Width, 0, Max.z - Width),
            new Vector3(Max.x - Width, 0, Min.z + Width), new Vector3(Min.x + Width, 0, Min.z + Width)
        };
        Vector2[] UV = new Vector2[8];
        for (int i = 0; i < 8; i++)
        {
            // Each UV is the distance in metres from the floor's min corner, so the texture tiles
            // continuously around all four sides.
            UV[i] = new Vector2(Vertices[i].x - Min.x, Vertices[i].z - Min.z);
        }
        Mesh mesh = new Mesh();
        mesh.vertices = Vertices;
        mesh.uv = UV;
        // Two triangles per side join each outer edge to its inset edge. Their winding is
        // clockwise seen from above, which Unity renders as facing upward.
        mesh.triangles = new int[24] { 0, 1, 4, 1, 5, 4, 1, 2, 5, 2, 6, 5, 2, 3, 6, 3, 7, 6, 3, 0, 7, 0, 4, 7 };
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        Line.GetComponent<MeshFilter>().mesh = mesh;
        Line.GetComponent<MeshCollider>().sharedMesh = mesh;
        // The line gets a new material with the floor's shader, so its texture and tiling never
        // touch the floor's material.
        Line.GetComponent<MeshRenderer>().material = new Material(Floor.GetComponent<MeshRenderer>().material.shader);
        ChangeTexture(Line, Tex);
    }

    /// <summary>
    /// 列出所有波打线和它们的产品
    /// </summary>
    void ShowList()
    {
        GlobalClass.ClearList(List);
        for (int i = 0; i < BodaxianList.Count; i++)
        {
            GameObject Item = Instantiate(Resources.Load("Prefabs/DIYProductXiLieBase")) as GameObject;
            Item.name = BodaxianList[i].Name;
            // The label shows the product name when the texture name is a known product id, and
            // the raw texture name otherwise.
            Item.transform.Find("Label").GetComponent<Text>().text = BodaxianList[i].Name + " " + GetProductName(BodaxianList[i].LineTexture.name);
            Item.transform.SetParent(List, false);
        }
    }

    string GetProductName(string id)
    {
        return GlobalClass.Products.ContainsKey(id) ? GlobalClass.Products[id].Name : id;
    }
}

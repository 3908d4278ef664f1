/*
 * Builds a flat quad on the XZ plane that can change size, and keeps its texture tiling matched to
 * the quad size and a product size in millimetres. Setting Size rebuilds the mesh and the
 * collider. Setting Single or calling SetMainTextureScale only works the tiling out again.
 */
using UnityEngine;

/// <summary>
/// 贴片中心区域：按产品尺寸铺贴，或独立UV整张显示
/// </summary>
public class HPCenter : HPEntity
{
    private Vector2 _size = Vector2.one;
    public Vector2 Size
    {
        get { return _size; }
        set
        {
            _size = value;
            DrawMesh();
        }
    }

    private bool _single;
    /// <summary>
    /// 独立UV：贴图整张显示在中心区域
    /// </summary>
    public bool Single
    {
        get { return _single; }
        set
        {
            _single = value;
            UpdateTextureScale();
        }
    }

    /// <summary>
    /// 产品尺寸(毫米)
    /// </summary>
    public Vector2 DefaultTextureScale { get; set; }

    private void Awake()
    {
        //尺寸在Start之前就会设置，材质要先建好
        GetComponent<MeshRenderer>().material = new Material(Shader.Find("MyShader/Zhuan")) { name = "HPCenter" };
    }

    private void Start()
    {
        GetComponent<MeshRenderer>().material.color = DefaultColor;
        gameObject.layer = LayerMask.NameToLayer("House");
        gameObject.tag = "huapian";
        DrawMesh();
    }

    /// <summary>
    /// 按产品尺寸(毫米)设置贴图缩放
    /// </summary>
    public void SetMainTextureScale(Vector2 size)
    {
        DefaultTextureScale = size;
        UpdateTextureScale();
    }

    void UpdateTextureScale()
    {
        // Tiling falls back to 1x1 when Single is on or when either product dimension is not
        // positive, so there is never a division by zero.
        if (_single || DefaultTextureScale.x <= 0 || DefaultTextureScale.y <= 0)
        {
            GetComponent<MeshRenderer>().material.mainTextureScale = Vector2.one;
        }
        else
        {
            // Example: a quad of 2 x 1 and a product of 600 x 300 mm give tiling (2*1000/600,
            // 1*1000/300), about (3.33, 3.33).
            GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(_size.x * 1000 / DefaultTextureScale.x, _size.y * 1000 / DefaultTextureScale.y);
        }
    }

    private void DrawMesh()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] {
            new Vector3(-_size.x * 0.5f, 0, _size.y * 0.5f), new Vector3(_size.x * 0.5f, 0, _size.y * 0.5f),
            new Vector3(_size.x * 0.5f, 0, -_size.y * 0.5f), new Vector3(-_size.x * 0.5f, 0, -_size.y * 0.5f) };
        // The UVs cover the quad once before scaling, and the two triangles share the diagonal
        // from corner 0 to corner 2.
        mesh.uv = new Vector2[] { new Vector2(0, 1), Vector2.one, new Vector2(1, 0), Vector2.zero };
        mesh.triangles = new int[] { 0, 1, 2, 2, 3, 0 };
        mesh.RecalculateNormals();
        // The previous mesh is destroyed before the new one is assigned, so rebuilds don't pile up
        // meshes; the collider gets the same mesh, so hits follow the new size.
        Destroy(GetComponent<MeshFilter>().sharedMesh);//上一次生成的网格
        GetComponent<MeshFilter>().mesh = mesh;
        GetComponent<MeshCollider>().sharedMesh = mesh;
        UpdateTextureScale();
    }
}

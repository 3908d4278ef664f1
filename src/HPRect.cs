/*
 * Builds a flat rectangular frame mesh in the XZ plane, made of an outer rectangle of Size and an
 * inner one inset by Width, joined by eight triangles into a border ring. Setting Size or Width to
 * a different value rebuilds the mesh, and Start assigns a new material, the "House" layer and the
 * "huapian" tag before the first build.
 */
using UnityEngine;

public class HPRect:HPEntity
{
    //三角形绘制列表
    private int[] m_triangles = new int[24]
    {
        0, 1,4,   1,5,4,  1,2,5,  2,6,5,   2,3,6,  3,7,6,  3,0,7,  0,4,7  
    };

    //宽高
    private Vector2 _size = Vector2.one;
    public Vector2 Size {
        get
        {
            return _size;
        }
        set {
            // Only a different value rebuilds, so setting the same value does no mesh work.
            if (_size != value) {
                _size = value;
                DrawMesh();
            }
        }
    }

    private float _width = 0.1f;
    public float Width
    {
        get
        {
            return _width;
        }
        set {
            if (_width != value) {
                _width = value;
                DrawMesh();
            }
        }
    }


    //顶点列表
    public Vector3[] m_vertices = new Vector3[8];

    private void Start()
    {
        Material rectMat = new Material(Shader.Find("MyShader/Zhuan")) { color = DefaultColor,name =  "HPRect"};
        GetComponent<MeshRenderer>().material = rectMat;
        gameObject.layer = LayerMask.NameToLayer("House");
        gameObject.tag = "huapian";
        DrawMesh();
    }
    private void DrawMesh()
    {
        // Vertices 0–3 are the outer corners, clockwise from the -X,+Z corner seen from above; 4–7
        // are those corners moved inward by Width. Size (2,1) and Width 0.1 put vertex 4 at (-0.9,
        // 0, 0.4).
        m_vertices[0] = new Vector3(-Size.x * 0.5f,0, Size.y * 0.5f);
        m_vertices[1] = new Vector3(Size.x * 0.5f, 0, Size.y * 0.5f);
        m_vertices[2] = new Vector3(Size.x * 0.5f,0, -Size.y * 0.5f);
        m_vertices[3] = new Vector3(-Size.x * 0.5f, 0, -Size.y * 0.5f);
        m_vertices[4] = new Vector3(-Size.x * 0.5f + Width,0,  Size.y * 0.5f- Width);
        m_vertices[5] = new Vector3(Size.x * 0.5f- Width,0, Size.y * 0.5f- Width);
        m_vertices[6] = new Vector3(Size.x * 0.5f- Width, 0, -Size.y * 0.5f+ Width);
        m_vertices[7] = new Vector3(-Size.x * 0.5f+ Width, 0, -Size.y * 0.5f+ Width);


        Mesh mesh = new Mesh();
        // UVs use the same local distances, with the -X,-Z outer corner at zero, so a texture
        // repeats per unit instead of stretching over the frame.
        Vector2[] uvs = new Vector2[8] { new Vector2(0,Size.y),Size,new Vector2(Size.x,0),Vector2.zero,
            new Vector2(Width,Size.y-Width), new Vector2(Size.x - Width, Size.y - Width),
            new Vector2(Size.x - Width,  Width),new Vector2(Width, Width) };
        mesh.Clear();
        mesh.vertices = m_vertices;
        mesh.uv = uvs;
        mesh.triangles = m_triangles;
        mesh.RecalculateNormals();
        Destroy(GetComponent<MeshFilter>().sharedMesh);//上一次生成的网格
        GetComponent<MeshFilter>().mesh = mesh;
        // The collider gets the same mesh, so raycasts hit exactly the drawn frame.
        GetComponent<MeshCollider>().sharedMesh = mesh;
    }
}

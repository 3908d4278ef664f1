/*
 * Builds a rectangular panel with a frame out of three child objects: R0 holds four square corner
 * pieces, R1 the four edge strips between them, and Center an inner area whose size is handed to
 * HPCenter. Start creates the children and then calls UpdateRect, which resizes Center and
 * regenerates both frame meshes. Changing RWidth or calling DrawMesh repeats that rebuild.
 * GetXMLString saves the transform, size, frame width and each child's texture and material
 * settings, writing textures as JPG files into the given folder. Reduction reads the same
 * attributes back and reloads those files.
 */
using System;
using System.Collections;
using System.Xml;
using System.Security;
using System.IO;
using UnityEngine;

public class HP05 : HPBase
{
    //子物体画片
    private GameObject Center, R0, R1;

    //默认宽度
    private int rwidth = 200;
    /// <summary>
    /// Four quads of two triangles each over the 16 vertices built in R0Mesh: vertices 4k to 4k+3
    /// form quad k.
    /// </summary>
    private int[] r0_triangles = { 0, 1, 2, 2, 3, 0, 4, 5, 6, 6, 7, 4, 8, 9, 10, 10, 11, 8, 12, 13, 14, 14, 15, 12 };
    /// <summary>
    /// Same quad layout, applied to the edge strips built in R1Mesh.
    /// </summary>
    private int[] r1_triangles = { 0, 1, 2, 2, 3, 0, 4, 5, 6, 6, 7, 4, 8, 9, 10, 10, 11, 8, 12, 13, 14, 14, 15, 12 };

    /// <summary>
    /// The children must exist before UpdateRect runs, since it dereferences Center, R0 and R1.
    /// Each child is raised by LayerValue * Layer, so every layer sits at its own height.
    /// </summary>
    void Start()
    {
        //创建子物体，赋值图层
        R0 = new GameObject("R0" + Layer.ToString());
        Material m0 = new Material(Shader.Find("MyShader/Zhuan"));
        m0.name = "R0";
        m0.color = R0.AddComponent<HPEntity>().DefaultColor = Color.blue;
        R0.GetComponent<MeshRenderer>().material = m0;
        // The House layer and huapian tag are set here on the frame pieces only; Center gets
        // neither.
        R0.layer = LayerMask.NameToLayer("House");
        R0.tag = "huapian";

        R0.transform.SetParent(transform, false);
        R0.transform.localPosition = new Vector3(0, LayerValue * Layer, 0);

        R1 = new GameObject("R1" + Layer.ToString());
        Material m1 = new Material(Shader.Find("MyShader/Zhuan"));
        m1.name = "R1";
        m1.color = R1.AddComponent<HPEntity>().DefaultColor = Color.yellow;
        R1.GetComponent<MeshRenderer>().material = m1;
        R1.layer = LayerMask.NameToLayer("House");
        R1.tag = "huapian";

        R1.transform.SetParent(transform, false);
        R1.transform.localPosition = new Vector3(0, LayerValue * Layer, 0);

        Center = new GameObject("Center" + Layer.ToString());
        Center.transform.SetParent(transform, false);
        Center.transform.localPosition = new Vector3(0, LayerValue * Layer, 0);
        Center.AddComponent<HPCenter>().DefaultColor = Color.white;

        //更新外形
        UpdateRect();
    }

    //边框宽度
    public int RWidth { get { return rwidth; } set { if (rwidth != value) { rwidth = value; UpdateRect(); } } }
    //步骤1-1-外形：
    void UpdateRect()
    {
        //更新装饰层
        Center.GetComponent<HPCenter>().Size = new Vector2(Width - RWidth * 0.002f, Height - RWidth * 0.002f);
        // Center was just sized to the inner area, Width and Height minus 2 * RWidth / 1000; for
        // example, 2 by 1.5 with RWidth 200 gives 1.6 by 1.1. MinSize keeps the panel at least 0.4
        // each way, so that inner area never goes negative.
        MinSize = Vector2.one * rwidth * 0.002f;

        //更新左右边框
        R0Mesh();
        R1Mesh();
    }

    public override void DrawMesh()
    {
        // Rebuilds from the current Width, Height and RWidth.
        UpdateRect();
    }

    //边框步骤1-1-R顶点，左右边框顶点、UV、三角形
    void R0Mesh()
    {
        // Each group of four vertices is one square, _rwidth on a side, at a corner of the Width
        // by Height rectangle on the XZ plane, centred on the local origin; +z is the Height/2
        // edge.
        Vector3[] V = new Vector3[16];//顶点数组 固定16
        // Converts RWidth to world units, e.g. 200 becomes 0.2.
        float _rwidth = RWidth * 0.001f;
        //R0
        //左下
        V[0] = new Vector3(-Width * 0.5f, 0, Height * 0.5f);
        V[1] = new Vector3(-(Width * 0.5f - _rwidth), 0, Height * 0.5f);
        V[2] = new Vector3(-(Width * 0.5f - _rwidth), 0, Height * 0.5f - _rwidth);
        V[3] = new Vector3(-Width * 0.5f, 0, Height * 0.5f - _rwidth);
        //右上
        V[4] = new Vector3(Width * 0.5f - _rwidth, 0, Height * 0.5f);
        V[5] = new Vector3(Width * 0.5f, 0, Height * 0.5f);
        V[6] = new Vector3(Width * 0.5f, 0, Height * 0.5f - _rwidth);
        V[7] = new Vector3(Width * 0.5f - _rwidth, 0, Height * 0.5f - _rwidth);
        //右下
        V[8] = new Vector3(Width * 0.5f - _rwidth, 0, -(Height * 0.5f - _rwidth));
        V[9] = new Vector3(Width * 0.5f, 0, -(Height * 0.5f - _rwidth));
        V[10] = new Vector3(Width * 0.5f, 0, -Height * 0.5f);
        V[11] = new Vector3(Width * 0.5f - _rwidth, 0, -Height * 0.5f);
        //左上
        V[12] = new Vector3(-Width * 0.5f, 0, -(Height * 0.5f - _rwidth));
        V[13] = new Vector3(-(Width * 0.5f - _rwidth), 0, -(Height * 0.5f - _rwidth));
        V[14] = new Vector3(-(Width * 0.5f - _rwidth), 0, -Height * 0.5f);
        V[15] = new Vector3(-Width * 0.5f, 0, -Height * 0.5f);

        Mesh m0 = new Mesh();
        // Corner UVs span 0 to _rwidth, so texture tiling is measured in world units and matches
        // the strips in R1Mesh.
        Vector2[] uv =
        {
            new Vector2(_rwidth, _rwidth),
            new Vector2(_rwidth, 0),
            new Vector2(0, 0),
            new Vector2(0, _rwidth),

            new Vector2(0, _rwidth),
            new Vector2(_rwidth,_rwidth),
            new Vector2(_rwidth, 0),
            new Vector2(0, 0),

            new Vector2(0, 0),
            new Vector2(0, _rwidth),
            new Vector2(_rwidth, _rwidth),
            new Vector2(_rwidth, 0),

            new Vector2(_rwidth, 0),
            new Vector2(0, 0),
            new Vector2(0, _rwidth),
            new Vector2(_rwidth, _rwidth),
        };

        m0.Clear();
        m0.vertices = V;
        m0.uv = uv;
        m0.triangles = r0_triangles;
        m0.RecalculateNormals();

        // Frees the previously generated mesh before replacing it, so repeated rebuilds do not
        // pile up orphaned meshes. The collider gets the same mesh so picking follows the new
        // shape.
        Destroy(R0.GetComponent<MeshFilter>().sharedMesh);//上一次生成的网格
        R0.GetComponent<MeshFilter>().mesh = m0;
        R0.GetComponent<MeshCollider>().sharedMesh = m0;
    }

    void R1Mesh()
    {
        // The strips fill the gaps between the corners: vertices 0-3 cover the -x side, 4-7 the +z
        // side, 8-11 the +x side and 12-15 the -z side. Each strip is _rwidth wide and runs the
        // full inner length.
        Vector3[] V = new Vector3[16];//顶点数组 固定16
        float _rwidth = RWidth * 0.001f;
        //R1
        //左下
        V[0] = new Vector3(-Width * 0.5f, 0, Height * 0.5f - _rwidth);
        V[1] = new Vector3(-(Width * 0.5f - _rwidth), 0, Height * 0.5f - _rwidth);
        V[2] = new Vector3(-(Width * 0.5f - _rwidth), 0, -(Height * 0.5f - _rwidth));
        V[3] = new Vector3(-Width * 0.5f, 0, -(Height * 0.5f - _rwidth));
        //右上
        V[4] = new Vector3(-(Width * 0.5f - _rwidth), 0, Height * 0.5f);
        V[5] = new Vector3(Width * 0.5f - _rwidth, 0, Height * 0.5f);
        V[6] = new Vector3(Width * 0.5f - _rwidth, 0, Height * 0.5f - _rwidth);
        V[7] = new Vector3(-(Width * 0.5f - _rwidth), 0, Height * 0.5f - _rwidth);
        //右下
        V[8] = new Vector3(Width * 0.5f - _rwidth, 0, Height * 0.5f - _rwidth);
        V[9] = new Vector3(Width * 0.5f, 0, Height * 0.5f - _rwidth);
        V[10] = new Vector3(Width * 0.5f, 0, -(Height * 0.5f - _rwidth));
        V[11] = new Vector3(Width * 0.5f - _rwidth, 0, -(Height * 0.5f - _rwidth));
        //左上
        V[12] = new Vector3(-(Width * 0.5f - _rwidth), 0, -(Height * 0.5f - _rwidth));
        V[13] = new Vector3(Width * 0.5f - _rwidth, 0, -(Height * 0.5f - _rwidth));
        V[14] = new Vector3(Width * 0.5f - _rwidth, 0, -Height * 0.5f);
        V[15] = new Vector3(-(Width * 0.5f - _rwidth), 0, -Height * 0.5f);

        Mesh m1 = new Mesh();
        // U runs along each strip's length: Height - 2*_rwidth for the x-side strips and Width -
        // 2*_rwidth for the z-side ones. For example, Height 1.5 with RWidth 200 gives 1.1, so the
        // texture repeats by world distance instead of stretching.
        Vector2[] uv =
        {
            new Vector2(Height-_rwidth*2, _rwidth),
            new Vector2(Height-_rwidth*2, 0),
            new Vector2(0, 0),
            new Vector2(0, _rwidth),

            new Vector2(0, _rwidth),
            new Vector2(Width-_rwidth*2,_rwidth),
            new Vector2(Width-_rwidth*2, 0),
            new Vector2(0, 0),

            new Vector2(0, 0),
            new Vector2(0, _rwidth),
            new Vector2(Height-_rwidth*2, _rwidth),
            new Vector2(Height-_rwidth*2, 0),

            new Vector2(Width-_rwidth*2, 0),
            new Vector2(0, 0),
            new Vector2(0, _rwidth),
            new Vector2(Width-_rwidth*2, _rwidth),
        };
        m1.Clear();
        m1.vertices = V;
        m1.uv = uv;
        m1.triangles = r1_triangles;
        m1.RecalculateNormals();

        Destroy(R1.GetComponent<MeshFilter>().sharedMesh);//上一次生成的网格
        R1.GetComponent<MeshFilter>().mesh = m1;
        R1.GetComponent<MeshCollider>().sharedMesh = m1;
    }

    /// <summary>
    /// Returns an opening element with transform and size attributes, one self-closing element per
    /// saved child, then the closing tag. Each child's texture is written as a file into the
    /// filepath folder.
    /// </summary>
    public override string GetXMLString(string filepath)
    {
        GameObject[] childs = { R0, R1, Center };
        // layout carries Layer and rwidth carries the integer frame width; Reduction reads these
        // same attribute names.
        string text = "\n<xml modename='" + name +
            "' position='" + transform.localPosition.ToString("0.0000") +
            "' rotation='" + transform.localRotation.eulerAngles.ToString("0.0000") +
            "' scale='" + transform.localScale.ToString("0.0000") +
            "' type='hp' layout='" + Layer +
            "' width='" + Width.ToString("0.000") +
            "' height='" + Height.ToString("0.000") +
            "' rwidth='" + RWidth.ToString() +
            "'>";

        foreach (var child in childs)
        {
            var meshr = child.GetComponent<MeshRenderer>();
            Material mat = meshr.material;

            // A child without a Texture2D yields null here; EncodeToJPG inside the try then
            // throws, so that child gets no element at all.
            Texture2D tex = (Texture2D)mat.mainTexture;
            Vector2 tiling = new Vector2(mat.mainTextureScale.x, mat.mainTextureScale.y);
            Vector2 offset = new Vector2(mat.mainTextureOffset.x, mat.mainTextureOffset.y);
            float angle = mat.GetFloat("_Angle");

            try
            {
                byte[] bytes = tex.EncodeToJPG(90);
                if (bytes.Length > 0)
                {
                    // The file is named after the child, whose name includes the layer number: R0
                    // on layer 3 writes R03.jpg. The same name goes into texturename.
                    File.WriteAllBytes(filepath + "/" + child.name + ".jpg", bytes);
                    text += ("\n<xml modename='" + child.name +
                        "' texturename='" + child.name + ".jpg" +
                        "' productname='" + SecurityElement.Escape(tex.name) +
                        "' tiling='" + tiling.ToString("0.000") +
                        "' offset='" + offset.ToString("0.000") +
                        "' angle='" + angle.ToString("0.0000") +
                        "' color='" + mat.color.ToString("0.000") +
                        "'");
                    // Center carries the HPCenter settings, so its element also stores single and
                    // centerTextureScale.
                    if (child.name.Contains("Center"))
                    {
                        var hpc = child.GetComponent<HPCenter>();
                        text += " single='" + hpc.Single.ToString() +
                            "' centerTextureScale='" +
                            hpc.DefaultTextureScale.ToString() +
                            "'/>";
                    }
                    else
                    {
                        text += "/>";
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure in encoding or writing only logs the message and skips this child; the
                // remaining children are still saved.
                Debug.Log(ex.Message);
            }
        }
        text += "</xml>";
        return text;
    }

    /// <summary>
    /// Coroutine that applies the root element's attributes, then loads each child texture from
    /// filepath, yielding once per file.
    /// </summary>
    public override IEnumerator Reduction(XmlNode node, string filepath)
    {
        XmlNodeList childs = node.ChildNodes;

        // Waits one frame before touching the children that Start creates; setting RWidth below
        // calls UpdateRect, which needs them.
        yield return null;
        this.transform.localPosition = GlobalClass.StringToVector3(node.Attributes["position"].Value);
        this.transform.localRotation = Quaternion.Euler(GlobalClass.StringToVector3(node.Attributes["rotation"].Value));
        this.transform.localScale = GlobalClass.StringToVector3(node.Attributes["scale"].Value);
        Width = float.Parse(node.Attributes["width"].Value);
        Height = float.Parse(node.Attributes["height"].Value);

        Layer = int.Parse(node.Attributes["layout"].Value);

        // The setter rebuilds only when the value differs from the current frame width.
        RWidth = int.Parse(node.Attributes["rwidth"].Value);

        foreach (XmlNode cnode in childs)
        {
            // Children are matched by their saved name, which embeds the layer number used at
            // Start; an element whose child is not found is skipped.
            Transform found = this.transform.Find(cnode.Attributes["modename"].Value);
            var temp = found != null ? found.gameObject : null;

            if (temp != null)
            {
                if (temp.name.Contains("Center"))
                {
                    // The Center settings are applied before the texture loads, so they still take
                    // effect if the load fails.
                    temp.GetComponent<HPCenter>().DefaultTextureScale = GlobalClass.StringToVector2(cnode.Attributes["centerTextureScale"].Value);
                    temp.GetComponent<HPCenter>().Single = bool.Parse(cnode.Attributes["single"].Value);
                }

                string texturename = cnode.Attributes["texturename"].Value;
                string texturepath = filepath + "/" + texturename;

                WWW LoadTexture = new WWW("file://" + texturepath);
                yield return LoadTexture;

                // On a load error the material keeps its current texture and settings; the WWW
                // object is disposed either way.
                if (string.IsNullOrEmpty(LoadTexture.error))
                {
                    var meshR = temp.GetComponent<MeshRenderer>();
                    Material mat = meshR.material;

                    mat.mainTexture = LoadTexture.texture;
                    mat.mainTexture.name = cnode.Attributes["productname"].Value;
                    mat.mainTextureOffset = GlobalClass.StringToVector2(cnode.Attributes["offset"].Value);
                    mat.mainTextureScale = GlobalClass.StringToVector2(cnode.Attributes["tiling"].Value);
                    mat.color = GlobalClass.StringToColor(cnode.Attributes["color"].Value);
                    mat.SetFloat("_Angle", float.Parse(cnode.Attributes["angle"].Value));
                }
                LoadTexture.Dispose();
            }
        }
    }
}

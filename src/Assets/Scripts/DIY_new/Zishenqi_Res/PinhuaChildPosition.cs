/*
 * Builds a framed tile inlay from named child pieces: a centre panel of size w by h, four edge
 * strips and four corner squares, each BodaxianWidth wide. Initialize looks up the children, sets
 * their shaders, then runs SetTexture and CalculationOfposition. CalculationOfposition sizes and
 * places each piece around the panel and sets texture tiling so that a texture keeps a fixed
 * physical size, using ImageTool.PinhuaScale. Update compares the public fields with the current
 * transforms and materials and reruns the layout when they differ. Initialize must run first,
 * because Update only checks centen for null before it uses the other children.
 */
using UnityEngine;

/// <summary>
/// 拼花控制器
/// </summary>
public class PinhuaChildPosition : MonoBehaviour
{
    /// <summary>
    /// Passed by reference, with ZFWidth and ZFColorIndex, to ZFController.Init.SetZhuanFeng in
    /// SetZhuanFeng.
    /// </summary>
    public string ChamferId = string.Empty;
    //转角结构
    public Transform leftup;
    public Transform rightup;
    public Transform leftbottom;
    public Transform rightbottom;
    //画片
    public Transform centen;
    //波打线结构
    public Transform centenup;
    public Transform centenbottom;
    public Transform centenleft;
    public Transform centenright;
    //专属纹理
    public Transform centenzf;
    //波打线宽
    public float BodaxianWidth = 0.15f;
    //画片长
    public float w;
    //画片高
    public float h;
    //转角图片
    public Texture2D Zhuanjiao;
    //波打线图片
    public Texture2D Bodaxian;
    //画片图片
    public Texture2D Huapian;
    //是否打转脚样式
    public bool IsDaZhuanCut = false;
    //角度
    public float Angle = 0;

    /// <summary>
    /// Not serialized, so it starts at zero on each load; SetZhuanFeng passes it by reference to
    /// ZFController.
    /// </summary>
    [System.NonSerialized]
    public float ZFWidth;

    [System.NonSerialized]
    public int ZFColorIndex;


    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize()
    {

        // Children are found by exact name. Every one except centenzf must exist, because later
        // steps use them without null checks.
        leftup = transform.Find("leftup");
        rightup = transform.Find("rightup");
        leftbottom = transform.Find("leftbottom");
        rightbottom = transform.Find("rightbottom");

        centen = transform.Find("centen");
        centenup = transform.Find("centenup");
        centenbottom = transform.Find("centenbottom");
        centenleft = transform.Find("centenleft");
        centenright = transform.Find("centenright");
        centenzf = transform.Find("centenzf");
        // Destroy only takes effect at the end of the frame, so the shader loop below still visits
        // centenzf.
        if (centenzf != null)
        {
            Destroy(centenzf.gameObject);
        }

        centen.localScale = new Vector3(w, 0.01f, h);
        // centen gets MyShader/PHZhuan, which later receives _Angle and _ZhuanFeng; every other
        // child gets Unlit/Texture. Each child must have a MeshRenderer.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == "centen")
            {
                transform.GetChild(i).GetComponent<MeshRenderer>().material.shader = Shader.Find("MyShader/PHZhuan");
            }
            else
            {
                transform.GetChild(i).GetComponent<MeshRenderer>().material.shader = Shader.Find("Unlit/Texture");
            }
            
        }
        // Textures are set before the layout runs. Update compares the material textures with the
        // fields, so skipping this step would make Update reapply them on the next frame.
        SetTexture();

        CalculationOfposition();
    }

    /// <summary>
    /// Update does not watch IsDaZhuanCut, so the layout has to be redone here right away.
    /// </summary>
    public void SetDaZhuanCut(bool _isDaZhuanCut)
    {
        IsDaZhuanCut = _isDaZhuanCut;
        CalculationOfposition();
    }

    /// <summary>
    /// 计算位置
    /// </summary>
    private void CalculationOfposition()
    {
        centen.localScale = new Vector3(w, 0.01f, h);

        float x, y;
        // In cut mode the corner texture tiles by physical size. For example, a width of 0.15, a
        // 150 px texture and a scale of 1 give 0.15*1000/150 = 1 tile. Otherwise the whole texture
        // is stretched once across each corner.
        if (IsDaZhuanCut)
        {
            x = BodaxianWidth * 1000 / Zhuanjiao.width * ImageTool.PinhuaScale();
            y = BodaxianWidth * 1000 / Zhuanjiao.height * ImageTool.PinhuaScale();
        }
        else
        {
            x = 1f;
            y = 1f;
        }

        //1
        leftup.localScale = new Vector3(BodaxianWidth, leftup.localScale.y, BodaxianWidth);
        leftup.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(x, y);
        // Each corner's centre is offset by half of (border + panel) on both axes, so its inner
        // edge meets the panel corner. With w = 1 and a border of 0.15 the offset is 0.575. The
        // bottom and left corners use negative offsets.
        leftup.localPosition = new Vector3(-(leftup.localScale.x + centen.localScale.x) / 2, 0, (leftup.localScale.z + centen.localScale.z) / 2);

        //2
        rightup.localScale = new Vector3(BodaxianWidth, rightup.localScale.y, BodaxianWidth);
        rightup.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(x, y);
        rightup.localPosition = new Vector3((rightup.localScale.x + centen.localScale.x) / 2, 0, (rightup.localScale.z + centen.localScale.z) / 2);

        //3
        leftbottom.localScale = new Vector3(BodaxianWidth, leftbottom.localScale.y, BodaxianWidth);
        leftbottom.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(x, y);
        leftbottom.localPosition = new Vector3(-(leftbottom.localScale.x+centen.localScale.x)/2, 0,-(leftbottom.localScale.z + centen.localScale.z) / 2);

        //4
        rightbottom.localScale = new Vector3(BodaxianWidth, rightbottom.localScale.y, BodaxianWidth);
        rightbottom.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(x, y);
        rightbottom.localPosition = new Vector3((rightbottom.localScale.x + centen.localScale.x) / 2, 0,-(rightbottom.localScale.z + centen.localScale.z) / 2);
        
        //画片1
        centen.localPosition = new Vector3(0, 0, 0);

        //画片1专属材质
        Vector2 zhuanfeng = new Vector2(1.25f, 1.25f);
        // A texture with "Default" in its name repeats every 0.8 units, so w = 1.6 gives 2 tiles.
        // Any other texture tiles by pixel size, and _ZhuanFeng then gets the per-unit tile rate
        // instead of 1.25 (which is 1/0.8).
        if (Huapian.name.Contains("Default"))
        {
            x = (centen.localScale.x / 0.8f);
            y = (centen.localScale.z / 0.8f);
        }
        else
        {
            //HuaPian New Texture
            x = centen.localScale.x * 1000 / Huapian.width * ImageTool.PinhuaScale();
            y = centen.localScale.z * 1000 / Huapian.height * ImageTool.PinhuaScale();
            zhuanfeng = new Vector2(1000f / Huapian.width * ImageTool.PinhuaScale(), 1000f / Huapian.height * ImageTool.PinhuaScale());
        }
        centen.GetComponent<Renderer>().material.mainTextureScale = new Vector2(x, y);
        // _Angle is stored on the material. Update reads it back and compares it with Angle to
        // tell whether a relayout is needed.
        centen.GetComponent<MeshRenderer>().material.SetFloat("_Angle", Angle);
        centen.GetComponent<Renderer>().material.SetVector("_ZhuanFeng", zhuanfeng);
        //画片1波打边
        //上
        centenup.localScale = new Vector3(centen.localScale.x, centenup.localScale.y, BodaxianWidth);
        centenup.localPosition = new Vector3(0, 0, (centenup.localScale.z + centen.localScale.z) / 2);

        // Along the strip the texture tiles by length. Across the strip it repeats once, or by
        // physical size in cut mode.
        if (IsDaZhuanCut)
        {
            if (Bodaxian.name.Contains("Default"))
            {
                x = (centenup.localScale.x / 0.8f);
                y = BodaxianWidth * 1000 / Bodaxian.height * ImageTool.PinhuaScale();
            }
            else
            {
                x = centenup.localScale.x * 1000 / Bodaxian.width * ImageTool.PinhuaScale();
                y = BodaxianWidth * 1000 / Bodaxian.height * ImageTool.PinhuaScale();
            }
        }
        else
        {
            if (Bodaxian.name.Contains("Default"))
            {
                x = (centenup.localScale.x / 0.8f);
                y = 1;
            }
            else
            {
                x = centenup.localScale.x * 1000 / Bodaxian.width * ImageTool.PinhuaScale();
                y = 1;
            }
        }

        centenup.GetComponent<Renderer>().material.mainTextureScale = new Vector2(x, y);

        //下
        centenbottom.localScale = new Vector3(centen.localScale.x, centenbottom.localScale.y, BodaxianWidth);
        centenbottom.localPosition = new Vector3(0, 0, -(centenbottom.localScale.z + centen.localScale.z) / 2);
        // The bottom strip has the same length as the top one, so it reuses the x and y computed
        // for the top.
        centenbottom.GetComponent<Renderer>().material.mainTextureScale = new Vector2(x, y);

        //左
        centenleft.localScale = new Vector3(centen.localScale.z, centenleft.localScale.y, BodaxianWidth);
        // The side strip's x scale is set to the panel height. Its z scale (the border width) is
        // added to the panel's x size to offset it sideways.
        centenleft.localPosition = new Vector3(-(centenleft.localScale.z + centen.localScale.x) / 2, 0, 0);

        if (IsDaZhuanCut)
        {
            if (Bodaxian.name.Contains("Default"))
            {
                x = (centenleft.localScale.x / 0.8f);
                y = BodaxianWidth * 1000 / Bodaxian.height * ImageTool.PinhuaScale();
            }
            else
            {
                x = centenleft.localScale.x * 1000 / Bodaxian.width * ImageTool.PinhuaScale();
                y = BodaxianWidth * 1000 / Bodaxian.height * ImageTool.PinhuaScale();
            }
        }
        else
        {
            if (Bodaxian.name.Contains("Default"))
            {
                x = (centenleft.localScale.x / 0.8f);
                y = 1;
            }
            else
            {
                x = centenleft.localScale.x * 1000 / Bodaxian.width * ImageTool.PinhuaScale();
                y = 1;
            }
        }

        centenleft.GetComponent<Renderer>().material.mainTextureScale = new Vector2(x, y);

        //右
        centenright.localScale = new Vector3(centen.localScale.z, centenright.localScale.y, BodaxianWidth);
        centenright.localPosition = new Vector3((centenright.localScale.z + centen.localScale.x) / 2, 0, 0);
        // The right strip has the same length as the left one, so it reuses the left strip's
        // tiling.
        centenright.GetComponent<Renderer>().material.mainTextureScale = new Vector2(x, y);
        //碰撞边框
        transform.GetComponent<BoxCollider>().size = new Vector3(centen.localScale.x + leftup.localScale.x * 2, 0.01f, centen.localScale.z + leftup.localScale.z * 2);
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    private void SetTexture()
    {
        // Repeat wrapping is needed so that tiling values above 1 repeat the image instead of
        // clamping it. Zhuanjiao's wrap mode is left as it is.
        Bodaxian.wrapMode = TextureWrapMode.Repeat;
        Huapian.wrapMode = TextureWrapMode.Repeat;
        //转角1
        leftup.GetComponent<Renderer>().material.mainTexture = Zhuanjiao;
        //转角2
        rightup.GetComponent<Renderer>().material.mainTexture = Zhuanjiao;
        //转角3
        leftbottom.GetComponent<Renderer>().material.mainTexture = Zhuanjiao;
        //转角4
        rightbottom.GetComponent<Renderer>().material.mainTexture = Zhuanjiao;
        //波打线上
        centenup.GetComponent<Renderer>().material.mainTexture = Bodaxian;
        //波打线下
        centenbottom.GetComponent<Renderer>().material.mainTexture = Bodaxian;
        //波打线左
        centenleft.GetComponent<Renderer>().material.mainTexture = Bodaxian;
        //波打线右
        centenright.GetComponent<Renderer>().material.mainTexture = Bodaxian;
        //画片
        centen.GetComponent<Renderer>().material.mainTexture = Huapian;
    }

    private void SetZhuanFeng()
    {
        // Hands centen's instanced material, together with the three fields by reference, to
        // ZFController.
        Material mat = centen.GetComponent<MeshRenderer>().material;
        ZFController.Init.SetZhuanFeng(mat, ref ZFWidth, ref ZFColorIndex, ref ChamferId);
    }

    private void Update()
    {
        if (centen != null)
        {
            // The exact float comparisons settle after one pass, because the layout writes w, h,
            // Angle and BodaxianWidth back exactly. Without that, the layout would rerun every
            // frame.
            if (centen.transform.localScale.x != w ||
            centen.transform.localScale.z != h ||
            centen.GetComponent<MeshRenderer>().material.GetFloat("_Angle") != Angle ||
            leftup.localScale.x != BodaxianWidth)
            {
                CalculationOfposition();
            }
            // Catches a new Huapian assigned to the field; the texture and the tiling that depends
            // on its size are both reapplied.
            if (centen.GetComponent<MeshRenderer>().material.mainTexture != Huapian)
            {
                SetTexture();
                CalculationOfposition();
            }
            // Does the same for a replaced corner or border texture.
            if (leftup.GetComponent<Renderer>().material.mainTexture != Zhuanjiao ||
                centenup.GetComponent<Renderer>().material.mainTexture != Bodaxian)
            {
                SetTexture();
                CalculationOfposition();
            }
        }
    }
}

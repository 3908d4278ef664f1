/*
 * Builds a rectangular tile out of child quads: a center piece of size w by h, four square corner
 * pieces of side BodaxianWidth, and three edge strips along each of the four sides, all placed in
 * the parent's local XZ plane around the origin. Initialize finds the children by name, gives them
 * shaders, assigns the textures with SetTexture, then sizes, places and sets texture tiling for
 * every piece in CalculationOfposition, which finally sizes the BoxCollider to the center plus one
 * corner width on each side. Update compares the public fields with what the transforms and
 * materials currently hold each frame and reruns texturing and layout whenever they differ.
 */
using UnityEngine;

public class Pinhua2ChildPosition : MonoBehaviour
{
    //四个角
    public Transform leftup;

    public Transform rightup;

    public Transform leftbottom;

    public Transform rightbottom;

    //画片和中缝
    public Transform centen;

    /// <summary>
    /// Each side has three strips: two end pieces that get the Bodaxian texture and one middle
    /// piece that gets Bodaxian2.
    /// </summary>
    public Transform centenupleft;

    public Transform centenupcenten;

    public Transform centenupright;

    public Transform centenbottomleft;

    public Transform centenbottomcenten;

    public Transform centenbottomright;

    public Transform centenleftup;

    public Transform centenleftcenten;

    public Transform centenleftbottom;

    public Transform centenrightup;

    public Transform centenrightcenten;

    public Transform centenrightbottom;



    //缝的宽度
    public float BodaxianWidth = 0.15f;

    //图像宽度
    public float w = 0;
    //图像高度
    public float h = 0;

    //镶边纹理 修改植筋成所需图片后SetTexture方法中也需要修改方法信息
    public Texture2D Zhuanjiao;
    //缝纹理
    public Texture2D Bodaxian;
    /// <summary>
    /// Used only as the texture of the four middle strips; the Y tiling of every strip is computed
    /// from Bodaxian.height, not from this texture.
    /// </summary>
    public Texture2D Bodaxian2;
    //画片纹理
    public Texture2D Huapian;

    //画片角度
    public float Angle = 0;

    //转角凹槽（转风）信息（判断用）
    public static LayerMask huapianLayer;

    /// <summary>
    /// Excluded from serialization; SetZhuanFeng passes it by ref, so a value written by that call
    /// lands here.
    /// </summary>
    [System.NonSerialized]
    public float ZFWidth = 0;

    [System.NonSerialized]
    public int ZFColorIndex = 0;

    /// <summary>
    /// Passed by ref together with ZFWidth and ZFColorIndex in SetZhuanFeng.
    /// </summary>
    public string ChamferId = string.Empty;

    /// <summary>
    /// Changes the corner and strip Y tiling from 1 to a value derived from BodaxianWidth and
    /// texture size; Update does not compare this flag, so change it through SetDaZhuanCut to get
    /// the layout rebuilt.
    /// </summary>
    public bool IsDaZhuanCut = false;

    /// <summary>
    /// Initialize looks this child up only to destroy it, so afterwards the field holds a destroyed
    /// object.
    /// </summary>
    public Transform centenzf;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize()
    {
        //四角
        leftup = this.transform.Find("leftup");
        // Transform.Find with a plain name searches only direct children; a child with a different
        // name leaves its field null, and the scale and material calls below then throw.
        rightup = this.transform.Find("rightup");
        leftbottom = this.transform.Find("leftbottom");
        rightbottom = this.transform.Find("rightbottom");
        //中间
        centen = this.transform.Find("centen");
        //上中缝
        centenupleft = this.transform.Find("centenupleft");
        centenupcenten = this.transform.Find("centenupcenten");
        centenupright = this.transform.Find("centenupright");
        //下中缝
        centenbottomleft = this.transform.Find("centenbottomleft");
        centenbottomcenten = this.transform.Find("centenbottomcenten");
        centenbottomright = this.transform.Find("centenbottomright");
        //左中缝
        centenleftup = this.transform.Find("centenleftup");
        centenleftcenten = this.transform.Find("centenleftcenten");
        centenleftbottom = this.transform.Find("centenleftbottom");
        //右中缝
        centenrightup = this.transform.Find("centenrightup");
        centenrightcenten = this.transform.Find("centenrightcenten");
        centenrightbottom = this.transform.Find("centenrightbottom");
        //转凤
        centenzf = this.transform.Find("centenzf");

        if (centenzf != null)
        {
            // Object.Destroy takes effect after the current frame, so this child is still counted
            // by the loop below and also gets the Unlit/Texture shader.
            UnityEngine.Object.Destroy(centenzf.gameObject);
        }
        //设置材质
        #region
        centen.localScale = new Vector3(w, 0.01f, h);
        // Every direct child must carry a MeshRenderer; reading .material gives each renderer its
        // own material instance, so these shader changes do not alter the shared asset.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == "centen")
            {
                // The center uses the custom shader because CalculationOfposition later writes
                // _ZhuanFeng and _Angle on its material, and Update reads _Angle back.
                transform.GetChild(i).GetComponent<MeshRenderer>().material.shader = Shader.Find("MyShader/PHZhuan");
            }
            else
            {
                transform.GetChild(i).GetComponent<MeshRenderer>().material.shader = Shader.Find("Unlit/Texture");
            }
        }


        // Puts the field textures onto the materials; Update later compares the materials against
        // the same fields to detect a swap.
        SetTexture();
        #endregion

        //设置位置大小
        CalculationOfposition();

    }

    /// <summary>
    /// Rebuilds the layout immediately, because Update's change check never looks at IsDaZhuanCut.
    /// </summary>
    public void SetDaZhuanCut(bool _isDaZhuanCut)
    {
        IsDaZhuanCut = _isDaZhuanCut;
        CalculationOfposition();
    }

    /// <summary>
    /// 计算位置缩放
    /// </summary>
    private void CalculationOfposition()
    {
        // Y stays at 0.01 while x and z take w and h; Update compares these two values with w and
        // h, so once they are set here the per-frame check stops firing.
        centen.localScale = new Vector3(w, 0.01f, h);

        //大转角,设置转角
        float zhuanjiaoScaleX;

        float zhuanjiaoScaleY;

        if (IsDaZhuanCut)
        {
            // Tiling grows with seam width and shrinks with texture size: BodaxianWidth 0.15 and a
            // 300-pixel Zhuanjiao give 0.15*1000/300 = 0.5 times ImageTool.PinhuaScale(); a
            // texture of width 0 yields float infinity rather than an exception.
            zhuanjiaoScaleX = BodaxianWidth * 1000 / Zhuanjiao.width * ImageTool.PinhuaScale();
            zhuanjiaoScaleY = BodaxianWidth * 1000 / Zhuanjiao.height * ImageTool.PinhuaScale();
        }
        else
        {
            // Without the cut flag each corner shows its texture exactly once.
            zhuanjiaoScaleX = 1;
            zhuanjiaoScaleY = 1;
        }
        // Corners are square, BodaxianWidth on X and Z, keeping their own Y; the layout here
        // treats each child's localScale x and z as its extent.
        leftup.localScale = new Vector3(BodaxianWidth, leftup.localScale.y, BodaxianWidth);
        leftup.GetComponent<Renderer>().material.mainTextureScale = new Vector2(zhuanjiaoScaleX, zhuanjiaoScaleY);
        // Each corner sits half its own size plus half the center's size out from the origin,
        // flush against the center's corner: w 2, h 1 and BodaxianWidth 0.15 give (-1.075, 0,
        // 0.575).
        leftup.localPosition = new Vector3(-(leftup.localScale.x + centen.localScale.x) / 2, 0f, (leftup.localScale.z + centen.localScale.z) / 2);

        rightup.localScale = new Vector3(BodaxianWidth, rightup.localScale.y, BodaxianWidth);
        rightup.GetComponent<Renderer>().material.mainTextureScale = new Vector2(zhuanjiaoScaleX, zhuanjiaoScaleY);
        rightup.localPosition = new Vector3((rightup.localScale.x + centen.localScale.x) / 2, 0f, (rightup.localScale.z + centen.localScale.z) / 2);

        leftbottom.localScale = new Vector3(BodaxianWidth, leftbottom.localScale.y, BodaxianWidth);
        leftbottom.GetComponent<Renderer>().material.mainTextureScale = new Vector2(zhuanjiaoScaleX, zhuanjiaoScaleY);
        // The bottom pair mirrors the top pair by negating Z, and the left pair mirrors the right
        // pair by negating X.
        leftbottom.localPosition = new Vector3(-(leftbottom.localScale.x + centen.localScale.x) / 2, 0f, -(leftbottom.localScale.z + centen.localScale.z) / 2);

        rightbottom.localScale = new Vector3(BodaxianWidth, rightbottom.localScale.y, BodaxianWidth);
        rightbottom.GetComponent<Renderer>().material.mainTextureScale = new Vector2(zhuanjiaoScaleX, zhuanjiaoScaleY);
        rightbottom.localPosition = new Vector3((rightbottom.localScale.x + centen.localScale.x) / 2, 0f, -(rightbottom.localScale.z + centen.localScale.z) / 2);

        //设置画片中心为该块块（默伪截图中心为方案中心）
        centen.localPosition = new Vector3(0, 0, 0);

        // This value is written as _ZhuanFeng only when the Huapian name contains "Default";
        // otherwise it is replaced below by the per-unit tiling.
        Vector2 zhuanfeng = new Vector2(1.25f, 1.25f);
        //设置画片
        if (Huapian.name.Contains("Default"))
        {
            // Default pictures repeat once per 0.8 units: a center 2 wide gets tiling 2/0.8 = 2.5.
            zhuanjiaoScaleX = centen.localScale.x / 0.8f;
            zhuanjiaoScaleY = centen.localScale.z / 0.8f;
        }
        else
        {
            // Repeats follow the picture's pixel size: w 2 and a 500-pixel-wide Huapian give
            // 2*1000/500 = 4 times PinhuaScale().
            zhuanjiaoScaleX = centen.localScale.x * 1000 / Huapian.width * ImageTool.PinhuaScale();
            zhuanjiaoScaleY = centen.localScale.z * 1000 / Huapian.height * ImageTool.PinhuaScale();
            // This is the tiling per unit of length, the same ratio as the line above before it is
            // multiplied by the center size.
            zhuanfeng = new Vector2(1000f / Huapian.width * ImageTool.PinhuaScale(), 1000f / Huapian.height * ImageTool.PinhuaScale());
        }
        centen.GetComponent<Renderer>().material.mainTextureScale = new Vector2(zhuanjiaoScaleX, zhuanjiaoScaleY);
        centen.GetComponent<Renderer>().material.SetVector("_ZhuanFeng", zhuanfeng);
        // Update reads _Angle back from this material, so this write is what stops an Angle change
        // from retriggering layout each frame.
        centen.GetComponent<MeshRenderer>().material.SetFloat("_Angle", Angle);


        //设置中间缝大小位置
        #region
        //上下中缝
        float Xscale;
        if (IsDaZhuanCut)
        {
            // Both branches compute Xscale the same way and differ only in Y tiling; it is the
            // middle strip's length over 0.8, so w 1.5 gives (1.5/3)/0.8 = 0.625 and w 3 gives
            // (3-1.6)/0.8 = 1.75.
            Xscale = (centen.localScale.x / 3 < 0.8f ? centen.localScale.x / 3 : centen.localScale.x - 1.6f) / 0.8f;
            // Y tiling comes from the seam width against Bodaxian's height, in the same way as the
            // corners.
            zhuanjiaoScaleY = BodaxianWidth * 1000 / Bodaxian.height * ImageTool.PinhuaScale();
        }
        else
        {
            Xscale = (centen.localScale.x / 3 < 0.8f ? centen.localScale.x / 3 : centen.localScale.x - 1.6f) / 0.8f;
            zhuanjiaoScaleY = 1;
        }
        // Below w = 2.4 the side is split into three equal thirds; from 2.4 up the ends stay 0.8
        // long and the middle takes w - 1.6. Both cases add up to w, and at exactly 2.4 both give
        // three pieces of 0.8.
        if (centen.localScale.x / 3 < 0.8f)
        {
            //上
            centenupleft.localScale = new Vector3(centen.localScale.x / 3, centenupleft.localScale.y, BodaxianWidth);
            // The thirds are centered at -w/3, 0 and w/3; the Z offset, half of BodaxianWidth plus
            // h, lines them up with the corners.
            centenupleft.localPosition = new Vector3(-(centen.localScale.x / 3), 0f, (centenupleft.localScale.z + centen.localScale.z) / 2);
            centenupleft.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);

            centenupcenten.localScale = new Vector3(centen.localScale.x / 3, centenupcenten.localScale.y, BodaxianWidth);
            centenupcenten.localPosition = new Vector3(0, 0, (centenupcenten.localScale.z + centen.localScale.z) / 2);
            // Only the middle strip gets a length-based X tiling; both ends keep X tiling 1.
            centenupcenten.GetComponent<Renderer>().material.mainTextureScale = new Vector2(Xscale, zhuanjiaoScaleY);

            centenupright.localScale = new Vector3(centen.localScale.x / 3, centenupright.localScale.y, BodaxianWidth);
            centenupright.localPosition = new Vector3(centen.localScale.x / 3, 0, (centenupright.localScale.z + centen.localScale.z) / 2);
            centenupright.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);


            //下
            centenbottomleft.localScale = new Vector3(centen.localScale.x / 3, centenbottomleft.localScale.y, BodaxianWidth);
            centenbottomleft.localPosition = new Vector3(-(centen.localScale.x / 3), 0f, -(centenbottomleft.localScale.z + centen.localScale.z) / 2);
            centenbottomleft.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);

            centenbottomcenten.localScale = new Vector3(centen.localScale.x / 3, centenbottomcenten.localScale.y, BodaxianWidth);
            centenbottomcenten.localPosition = new Vector3(0, 0, -(centenbottomcenten.localScale.z + centen.localScale.z) / 2);
            centenbottomcenten.GetComponent<Renderer>().material.mainTextureScale = new Vector2(Xscale, zhuanjiaoScaleY);

            centenbottomright.localScale = new Vector3(centen.localScale.x / 3, centenbottomright.localScale.y, BodaxianWidth);
            centenbottomright.localPosition = new Vector3(centen.localScale.x / 3, 0, -(centenbottomright.localScale.z + centen.localScale.z) / 2);
            centenbottomright.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);


        }
        else
        {
            //上
            centenupleft.localScale = new Vector3(.8f, centenupleft.localScale.y, BodaxianWidth);
            // The 0.8-long ends are centered at w/2 - 0.4 so their outer edge reaches w/2 and
            // meets the corner; with w 3 the left end spans -1.5 to -0.7.
            centenupleft.localPosition = new Vector3(-(centen.localScale.x / 2f - 0.4f), 0f, (centenupleft.localScale.z + centen.localScale.z) / 2);
            centenupleft.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);

            // The middle strip fills what the two fixed ends leave: w 3 gives 1.4.
            centenupcenten.localScale = new Vector3(centen.localScale.x - 1.6f, centenupcenten.localScale.y, BodaxianWidth);
            centenupcenten.localPosition = new Vector3(0, 0, (centenupcenten.localScale.z + centen.localScale.z) / 2);
            centenupcenten.GetComponent<Renderer>().material.mainTextureScale = new Vector2(Xscale, zhuanjiaoScaleY);

            centenupright.localScale = new Vector3(.8f, centenupright.localScale.y, BodaxianWidth);
            centenupright.localPosition = new Vector3(centen.localScale.x / 2f - 0.4f, 0, (centenupright.localScale.z + centen.localScale.z) / 2);
            centenupright.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);


            //下
            centenbottomleft.localScale = new Vector3(.8f, centenbottomleft.localScale.y, BodaxianWidth);
            centenbottomleft.localPosition = new Vector3(-(centen.localScale.x / 2f - 0.4f), 0f, -(centenbottomleft.localScale.z + centen.localScale.z) / 2);
            centenbottomleft.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);

            centenbottomcenten.localScale = new Vector3(centen.localScale.x - 1.6f, centenbottomcenten.localScale.y, BodaxianWidth);
            centenbottomcenten.localPosition = new Vector3(0, 0, -(centenbottomcenten.localScale.z + centen.localScale.z) / 2);
            centenbottomcenten.GetComponent<Renderer>().material.mainTextureScale = new Vector2(Xscale, zhuanjiaoScaleY);

            centenbottomright.localScale = new Vector3(.8f, centenbottomright.localScale.y, BodaxianWidth);
            centenbottomright.localPosition = new Vector3(centen.localScale.x / 2f - 0.4f, 0, -(centenbottomright.localScale.z + centen.localScale.z) / 2);
            centenbottomright.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);
        }

        if (IsDaZhuanCut)
        {

            // The same rules as above, applied to h for the left and right sides.
            Xscale = (centen.localScale.z / 3 < 0.8f ? centen.localScale.z / 3 : centen.localScale.z - 1.6f) / 0.8f;
            zhuanjiaoScaleY = BodaxianWidth * 1000 / Bodaxian.height * ImageTool.PinhuaScale();
        }
        else
        {
            Xscale = (centen.localScale.z / 3 < 0.8f ? centen.localScale.z / 3 : centen.localScale.z - 1.6f) / 0.8f;
            zhuanjiaoScaleY = 1;
        }
        if (centen.localScale.z / 3 < 0.8f)
        {
            //左
            centenleftup.localScale = new Vector3(centen.localScale.z / 3, centenleftup.localScale.y, BodaxianWidth);
            // These strips keep their length in localScale.x as the top strips do, while their
            // offsets step along Z; the X offset uses localScale.z, which is BodaxianWidth, so
            // they line up in the same column as the corners.
            centenleftup.localPosition = new Vector3(-(centenleftup.localScale.z + centen.localScale.x) / 2, 0, centen.localScale.z / 3);
            centenleftup.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);

            centenleftcenten.localScale = new Vector3(centen.localScale.z / 3, centenleftcenten.localScale.y, BodaxianWidth);
            centenleftcenten.localPosition = new Vector3(-(centenleftcenten.localScale.z + centen.localScale.x) / 2, 0, 0);
            centenleftcenten.GetComponent<Renderer>().material.mainTextureScale = new Vector2(Xscale, zhuanjiaoScaleY);

            centenleftbottom.localScale = new Vector3(centen.localScale.z / 3, centenleftbottom.localScale.y, BodaxianWidth);
            centenleftbottom.localPosition = new Vector3(-(centenleftbottom.localScale.z + centen.localScale.x) / 2, 0, -centen.localScale.z / 3);
            centenleftbottom.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);


            //右
            centenrightup.localScale = new Vector3(centen.localScale.z / 3, centenrightup.localScale.y, BodaxianWidth);
            centenrightup.localPosition = new Vector3((centenrightup.localScale.z + centen.localScale.x) / 2, 0, centen.localScale.z / 3);
            centenrightup.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);

            centenrightcenten.localScale = new Vector3(centen.localScale.z / 3, centenrightcenten.localScale.y, BodaxianWidth);
            centenrightcenten.localPosition = new Vector3((centenrightcenten.localScale.z + centen.localScale.x) / 2, 0, 0);
            centenrightcenten.GetComponent<Renderer>().material.mainTextureScale = new Vector2(Xscale, zhuanjiaoScaleY);

            centenrightbottom.localScale = new Vector3(centen.localScale.z / 3, centenrightbottom.localScale.y, BodaxianWidth);
            centenrightbottom.localPosition = new Vector3((centenrightbottom.localScale.z + centen.localScale.x) / 2, 0, -centen.localScale.z / 3);
            centenrightbottom.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);

        }
        else
        {
            //左
            centenleftup.localScale = new Vector3(.8f, centenleftup.localScale.y, BodaxianWidth);
            // Ends are centered at h/2 - 0.4 so they meet the top and bottom corners, as in the
            // horizontal case.
            centenleftup.localPosition = new Vector3(-(centenleftup.localScale.z + centen.localScale.x) / 2, 0, centen.localScale.z / 2f - 0.4f);
            centenleftup.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);

            // Middle side strip fills h - 1.6 between the two 0.8-long ends.
            centenleftcenten.localScale = new Vector3(centen.localScale.z - 1.6f, centenleftcenten.localScale.y, BodaxianWidth);
            centenleftcenten.localPosition = new Vector3(-(centenleftcenten.localScale.z + centen.localScale.x) / 2, 0, 0);
            centenleftcenten.GetComponent<Renderer>().material.mainTextureScale = new Vector2(Xscale, zhuanjiaoScaleY);

            centenleftbottom.localScale = new Vector3(.8f, centenleftbottom.localScale.y, BodaxianWidth);
            centenleftbottom.localPosition = new Vector3(-(centenleftbottom.localScale.z + centen.localScale.x) / 2, 0, -(centen.localScale.z / 2f - 0.4f));
            centenleftbottom.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);

            //右
            centenrightup.localScale = new Vector3(.8f, centenrightup.localScale.y, BodaxianWidth);
            centenrightup.localPosition = new Vector3((centenrightup.localScale.z + centen.localScale.x) / 2, 0, centen.localScale.z / 2f - 0.4f);
            centenrightup.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);

            centenrightcenten.localScale = new Vector3(centen.localScale.z - 1.6f, centenrightcenten.localScale.y, BodaxianWidth);
            centenrightcenten.localPosition = new Vector3((centenrightcenten.localScale.z + centen.localScale.x) / 2, 0, 0);
            centenrightcenten.GetComponent<Renderer>().material.mainTextureScale = new Vector2(Xscale, zhuanjiaoScaleY);

            centenrightbottom.localScale = new Vector3(.8f, centenrightbottom.localScale.y, BodaxianWidth);
            centenrightbottom.localPosition = new Vector3((centenrightbottom.localScale.z + centen.localScale.x) / 2, 0, -(centen.localScale.z / 2f - 0.4f));
            centenrightbottom.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, zhuanjiaoScaleY);
        }
        #endregion


        //碰撞器大小
        GetComponent<BoxCollider>().size = new Vector3(centen.localScale.x + leftup.localScale.x * 2, 0.01f, centen.localScale.z + leftup.localScale.z * 2);

    }

    /// <summary>
    /// 设置纹理
    /// </summary>
    private void SetTexture()
    {
        //放大滤波 建行小白线
        Bodaxian.wrapMode = TextureWrapMode.Repeat;
        // Repeat wrapping lets tiling above 1 repeat the image instead of stretching edge pixels;
        // it changes the texture asset itself, and Zhuanjiao and Bodaxian2 keep whatever wrap mode
        // they already have.
        Huapian.wrapMode = TextureWrapMode.Repeat;
        // All four corners share the Zhuanjiao texture.
        leftup.GetComponent<Renderer>().material.mainTexture = Zhuanjiao;
        rightup.GetComponent<Renderer>().material.mainTexture = Zhuanjiao;
        leftbottom.GetComponent<Renderer>().material.mainTexture = Zhuanjiao;
        rightbottom.GetComponent<Renderer>().material.mainTexture = Zhuanjiao;

        centenupleft.GetComponent<Renderer>().material.mainTexture = Bodaxian;
        // Each middle strip gets Bodaxian2 and the end strips get Bodaxian, so only the middle
        // piece's texture repeats with length through Xscale.
        centenupcenten.GetComponent<Renderer>().material.mainTexture = Bodaxian2;
        centenupright.GetComponent<Renderer>().material.mainTexture = Bodaxian;

        centenbottomleft.GetComponent<Renderer>().material.mainTexture = Bodaxian;
        centenbottomcenten.GetComponent<Renderer>().material.mainTexture = Bodaxian2;
        centenbottomright.GetComponent<Renderer>().material.mainTexture = Bodaxian;

        centenleftup.GetComponent<Renderer>().material.mainTexture = Bodaxian;
        centenleftcenten.GetComponent<Renderer>().material.mainTexture = Bodaxian2;
        centenleftbottom.GetComponent<Renderer>().material.mainTexture = Bodaxian;

        centenrightup.GetComponent<Renderer>().material.mainTexture = Bodaxian;
        centenrightcenten.GetComponent<Renderer>().material.mainTexture = Bodaxian2;
        centenrightbottom.GetComponent<Renderer>().material.mainTexture = Bodaxian;

        // The center shows Huapian; Update treats a mismatch here as a picture change.
        centen.GetComponent<Renderer>().material.mainTexture = Huapian;
    }

    /// <summary>
    /// 设置转凤相关属性
    /// </summary>
    private void SetZhuanFeng()
    {
        // Works on the center's own material instance, the one carrying the custom shader.
        Material material = centen.GetComponent<MeshRenderer>().material;

        // The three fields go by ref, so whatever the call assigns to them is written back to this
        // component.
        ZFController.Init.SetZhuanFeng(material, ref ZFWidth, ref ZFColorIndex, ref ChamferId);
    }


    // Update is called once per frame
    void Update()
    {
        // The center is null until Initialize runs or the field is set in the inspector, and then
        // the whole check is skipped.
        if (centen != null)
        {
            // Exact float comparisons against the last layout: setting w from 2 to 2.5 makes 2
            // differ from 2.5, the layout reruns and sets the scale to 2.5, and the next frame
            // finds no difference; leftup's X scale stands in for BodaxianWidth.
            if (centen.transform.localScale.x != w || centen.transform.localScale.z != h || centen.GetComponent<MeshRenderer>().material.GetFloat("_Angle") != Angle || leftup.localScale.x != BodaxianWidth)
            {
                CalculationOfposition();
            }

            // A new Huapian needs a new texture and a new layout, because the tiling depends on
            // its size and name.
            if (centen.GetComponent<MeshRenderer>().material.mainTexture != Huapian)
            {
                SetTexture();
                CalculationOfposition();
            }

            // Three pieces stand in for all of them: a swap of Zhuanjiao, Bodaxian or Bodaxian2
            // shows up on these, and both checks can run in the same frame.
            if (leftup.GetComponent<Renderer>().material.mainTexture != Zhuanjiao || centenupleft.GetComponent<Renderer>().material.mainTexture != Bodaxian || centenupcenten.GetComponent<Renderer>().material.mainTexture != Bodaxian2)
            {
                SetTexture();
                CalculationOfposition();
            }
        }
    }

}

/*
 * Manages the current tiling template and the image it renders. CvMode holds one template: either
 * an empty placeholder named "cg01", which uses the selected product texture as is, or a prefab
 * loaded from an asset bundle and placed under the convention camera. When a bundle template
 * loads, it gets the selected texture and color, and its WidthScale/HeightScale size a square
 * render target on that camera. CreatConventionTexture later reads that target back into a
 * Texture2D. ConventionTexture is a cache that is set to null when the template, texture or color
 * changes. GetConvention fills a toggle list of template thumbnails, and turning a toggle on calls
 * SetConvention with the toggle's name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;


public class ConventionController : MonoBehaviour
{
    /// <summary>
    /// Parent of the template thumbnail toggles. GetConvention only fills it while it has no
    /// children, and its ToggleGroup makes the choices exclusive.
    /// </summary>
    public RectTransform ConventionList;
    /// <summary>
    /// Factors applied to the product's width and height in CreatRenderTexture. They are 1 for
    /// "cg01", otherwise they are copied from the loaded ConventionMode.
    /// </summary>
    public float WidthScale;
    public float HeightScale;
    /// <summary>
    /// Cached output; null means it must be rebuilt. For "cg01" it is the selected texture object
    /// itself.
    /// </summary>
    public Texture2D ConventionTexture;
    /// <summary>
    /// Name of the product texture last applied. CreatConventionTexture uses it to name the output.
    /// </summary>
    private string ProductName;
    public Color[] ZFColor;
    private Color _zhuanfengcolor;
    /// <summary>
    /// Setter only, so other code reads _zhuanfengcolor directly. Each set pushes the color to a
    /// loaded bundle template and drops the cache.
    /// </summary>
    public Color ZhuanFengColor
    {
        set
        {
            _zhuanfengcolor = value;
            // "cg01" is created as a bare GameObject with no ConventionMode, so it is skipped
            // here.
            if (CvMode != null && CvMode.name != "cg01")
            {
                CvMode.GetComponent<ConventionMode>().SetZhuanfengcolor(_zhuanfengcolor);
                ConventionTexture = null;
            }
        }
    }
    /// <summary>
    /// The GameObject name is the template key that SetConvention compares against.
    /// </summary>
    public GameObject CvMode;
    [System.NonSerialized]
    public bool ModeNoZhuanFeng = true;
    public string ZFInformation = string.Empty;
    /// <summary>
    /// The default of 2 matches the ZFColor[2] used in Awake, so ZFColor needs at least three
    /// entries.
    /// </summary>
    public int ZFColorIndex = 2;
    public static ConventionController UserConvention;

    void Awake()
    {
        UserConvention = this;
        ZhuanFengColor = ZFColor[2];
    }
    // Use this for initialization
    void Start()
    {
        // Writes the backing field directly, bypassing the setter, so nothing is pushed or
        // invalidated. InstantiateMode hands this value to each template it loads.
        _zhuanfengcolor = ZFController.Init.ZhuanfengColor[0];
        SetConvention("cg01");
    }

    void OnDestroy()
    {
        ConventionTexture = null;
    }

    /// <summary>
    /// While a toggle is on, it is made non-interactable so clicking it cannot switch it off. The
    /// toggle's name must parse as an integer index into ZFColor; for example, a toggle named "1"
    /// picks ZFColor[1].
    /// </summary>
    public void ChangeZFColor(Toggle Tog)
    {
        Tog.interactable = !Tog.isOn;
        if (Tog.isOn)
        {
            ZFColorIndex = int.Parse(Tog.name);
            ZhuanFengColor = ZFColor[ZFColorIndex];
        }
    }

    /// <summary>
    /// 创建渲染插件
    /// </summary>
    public void CreatRenderTexture(int width, int height)
    {
        // Example: a 1200x800 product with scales 2 and 1.5 gives 2400x1200, which is made square
        // at 2400. The size is then clamped to 300..3000, so 4000 becomes 3000 and 100 becomes
        // 300.
        int size_x = Mathf.FloorToInt(width * WidthScale);
        int size_y = Mathf.FloorToInt(height * HeightScale);
        if (size_x > size_y)
            size_y = size_x;
        else
            size_x = size_y;

        if (size_x > 3000)
        {
            size_x = 3000;
            size_y = 3000;
        }
        if (size_x < 300)
        {
            size_x = 300;
            size_y = 300;
        }
        RenderTexture rt = PublicModeClass.UserMode.ConventionCamera.GetComponent<Camera>().targetTexture;
        // The existing target is kept when it already matches the size. Otherwise the old one is
        // released before a new ARGB32 target with no depth buffer is assigned.
        if (rt == null || rt.width != size_x || rt.height != size_y)
        {
            if (rt != null)
                rt.Release();
            PublicModeClass.UserMode.ConventionCamera.GetComponent<Camera>().targetTexture = new RenderTexture(size_x, size_y, 0, RenderTextureFormat.ARGB32);
            PublicModeClass.UserMode.ConventionCamera.GetComponent<Camera>().targetTexture.anisoLevel = 16;
            PublicModeClass.UserMode.ConventionCamera.GetComponent<Camera>().targetTexture.filterMode = FilterMode.Trilinear;
        }
    }

    public void SetConvention(string name)
    {
        // This runs before the same-name early return, so choosing the current template again
        // still clears the irregular texture.
        if (IrregularController.UserIrregular.IrregularTexture != null)//创建铺贴时如果不规则板还在则删除不规则
        {
            IrregularController.UserIrregular.IrregularTexture = null;
        }
        if (CvMode != null)
        {
            // Choosing the same template again does nothing more. A different one destroys the old
            // object, drops the cache and unloads unused assets.
            if (CvMode.name != name)
            {
                Destroy(CvMode);
                CvMode = null;
                ConventionTexture = null;
                Resources.UnloadUnusedAssets();
            }
            else
                return;
        }

        // Bundle templates load asynchronously. CvMode stays null until InstantiateMode runs, so
        // CreatConventionTexture returns null in the meantime.
        if (name != "cg01")
        {
            StartCoroutine(LoadAssetMode(name, GlobalClass.GetAssetBunlde_Path() + "/" + name));
        }
        else
        {
            // If no texture is selected, ConventionTexture stays null and ProductName keeps its
            // previous value.
            CvMode = new GameObject("cg01");
            WidthScale = HeightScale = 1;
            if (TextureController.UserTexture.SelectTexture != null)
            {
                ProductName = TextureController.UserTexture.SelectTexture.name;
                ConventionTexture = TextureController.UserTexture.SelectTexture;
            }
        }
    }
    /// <summary>
    /// Waits one frame, then loads the bundle from a local file URL and instantiates the asset
    /// named realName. Unload(false) frees the bundle but keeps the loaded assets. If loading
    /// fails, a message box is shown and CvMode stays null.
    /// </summary>
    IEnumerator LoadAssetMode(string realName, string path)
    {
        yield return null;
        using (WWW LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(path)))
        {
            yield return LoadAsset;
            if (string.IsNullOrEmpty(LoadAsset.error))
            {
                InstantiateMode(LoadAsset.assetBundle.LoadAsset(realName), realName);
                LoadAsset.assetBundle.Unload(false);
            }
            else
            {
                UguiMessageBox.Show("提示", "缺少文件，加载失败");
            }
        }
    }


    /// <summary>
    /// Order matters: CvMode, the texture, the color and the two scales are all set before
    /// CreatRenderTexture, which reads WidthScale and HeightScale. The object sits 5 units in front
    /// of the convention camera, as its child.
    /// </summary>
    void InstantiateMode(UnityEngine.Object ObjectBase, string realName)
    {
        GameObject ds = Instantiate(ObjectBase) as GameObject;
        ds.name = realName;
        ds.transform.SetParent(PublicModeClass.UserMode.ConventionCamera);
        ds.transform.localScale = new Vector3(1f, 1f, 1f);
        ds.transform.localPosition = new Vector3(0, 0, 5f);
        ModeNoZhuanFeng = ds.GetComponent<ConventionMode>().NoZhuanFeng;
        CvMode = ds;
        if (TextureController.UserTexture.SelectTexture != null)
        {
            CvMode.GetComponent<ConventionMode>().SetTexture(TextureController.UserTexture.SelectTexture);
            ProductName = TextureController.UserTexture.SelectTexture.name;
            ConventionTexture = null;
        }
        CvMode.GetComponent<ConventionMode>().SetZhuanfengcolor(_zhuanfengcolor);
        WidthScale = CvMode.GetComponent<ConventionMode>().WidthScale;
        HeightScale = CvMode.GetComponent<ConventionMode>().HeightScale;
        // Without a selected texture, the render target is not resized and the user is asked to
        // pick a product.
        if (TextureController.UserTexture.SelectTexture != null)
            CreatRenderTexture(TextureController.UserTexture.SelectTexture.width, TextureController.UserTexture.SelectTexture.height);
        else
            UguiNoticeBox.Show("请选择一款产品");
        // Templates "cg03" and "cg04" get an extra notice.
        if (realName == "cg03" || realName == "cg04")
        {
            UguiNoticeBox.Show("这个模版需要两块互为镜像的产品才可以实现效果");
        }
    }

    /// <summary>
    /// "cg01" is ignored here. ProductName comes from TextureController's SelectTexture, not from
    /// Tex.
    /// </summary>
    public void setModeTexture(Texture2D Tex)
    {
        if (CvMode != null && CvMode.name != "cg01")
        {
            CvMode.GetComponent<ConventionMode>().SetTexture(Tex);
            ProductName = TextureController.UserTexture.SelectTexture.name;
            ConventionTexture = null;
        }
    }

    /// <summary>
    /// 创建铺贴图片
    /// </summary>
    public Texture2D CreatConventionTexture()
    {
        // Each call reads the camera target into a new texture, including for "cg01". A
        // ProductName with no '@' is wrapped as fixed label@template@product, so template cg02
        // with product "oak" gives label@cg02@oak. A name that already has '@' is kept unchanged.
        if (CvMode != null)
        {
            ConventionTexture = GetRTPixels(PublicModeClass.UserMode.ConventionCamera.GetComponent<Camera>().targetTexture);
            if (!string.IsNullOrEmpty(ProductName))
            {
                if (ProductName.Split('@').Length == 1)
                {
                    ConventionTexture.name = "常规铺贴@" + CvMode.name + "@" + ProductName;
                }
                else
                {
                    ConventionTexture.name = ProductName;
                }
            }
            return ConventionTexture;
        }
        else
            return null;
    }

    private Texture2D GetRTPixels(RenderTexture rt)
    {
        if (rt != null)
        {
            // ReadPixels copies from the active render texture, so rt is made active for the read
            // and then reset. The RGB24 result drops alpha and recalculates its mipmaps; Apply
            // uploads it.
            RenderTexture.active = rt;
            Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, true);
            tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0, true);
            RenderTexture.active = null;
            tex.anisoLevel = 16;
            tex.mipMapBias = -1.5f;
            tex.filterMode = FilterMode.Trilinear;
            tex.Apply();
            return tex;
        }
        else
            return null;
    }


    /// <summary>
    /// 展示所有常规铺贴模版按钮
    /// </summary>
    public void CreatConventionList()
    {
        StartCoroutine(GetConvention());
    }
    IEnumerator GetConvention()
    {
        yield return null;
        // The list is only built while empty. ModeShow clears it before rebuilding.
        if (ConventionList.childCount == 0)
        {
            Dictionary<string, string> Conventions = new Dictionary<string, string>();
            // With no "Convention" modes, or with a '0' at index 2 of Permissions, the list comes
            // from the image folder's jpg files, capped at the first 12 (i 0..11). Otherwise the
            // names come from database rows and the paths are built as folder/name.jpg. The
            // dictionary drops duplicate names.
            if (UserDataHelper.GetModeSumByType("Convention") == 0 || UserDataHelper.Permissions.Substring(2, 1) == "0")
            {
                FileInfo[] files = new DirectoryInfo(GlobalClass.GetConventionImage_Path()).GetFiles("*.jpg");
                for (int i = 0; i < files.Length; i++)
                {
                    if (i > 11)
                        break;
                    string ModeName = files[i].Name.Replace(files[i].Extension, string.Empty);
                    string PicturePath = files[i].FullName;
                    if (!Conventions.ContainsKey(ModeName))
                    {
                        Conventions.Add(ModeName, PicturePath);
                    }
                }
            }
            else
            {
                DataTable ModeData = UserDataHelper.SelectModeByType("Convention");
                for (int i = 0; i < ModeData.Rows.Count; i++)
                {
                    string Name = ModeData.Rows[i]["mode_name"].ToString();
                    string PicturePath = GlobalClass.GetConventionImage_Path() + "/" + ModeData.Rows[i]["mode_name"].ToString() + ".jpg";
                    if (!Conventions.ContainsKey(Name))
                    {
                        Conventions.Add(Name, PicturePath);
                    }
                }
            }
            // Thumbnails load one at a time, one yield each, and failed loads are skipped without
            // a message. The first item added is switched on.
            foreach (string key in Conventions.Keys)
            {
                WWW LoadTexture = new WWW("file://" + Conventions[key]);
                yield return LoadTexture;
                if (string.IsNullOrEmpty(LoadTexture.error))
                {
                    GameObject ds = Instantiate(Resources.Load("DIYProcess/ListUIBase")) as GameObject;
                    ds.name = key;
                    ds.transform.SetParent(ConventionList, false);
                    ds.transform.localScale = new Vector3(1f, 1f, 1f);
                    ds.transform.Find("Image").GetComponent<RawImage>().texture = ImageTool.ApplyTextureByTexture(LoadTexture.texture);
                    ds.GetComponent<Toggle>().group = ConventionList.GetComponent<ToggleGroup>();
                    ds.GetComponent<UIEvent>().OnToggleValueChange += Convention_Click;
                    if (ConventionList.childCount == 1)
                    {
                        ConventionList.GetChild(0).GetComponent<Toggle>().isOn = true;
                    }
                }
            }
            // More than 10 items turn on horizontal scrolling on the list's grandparent
            // ScrollRect; nothing here turns it back off.
            if (ConventionList.childCount > 10)
            {
                ConventionList.transform.parent.parent.GetComponent<ScrollRect>().horizontal = true;
            }
        }
    }
    void Convention_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            SetConvention(Tog.name);
        }

    }

    /// <summary>
    /// A '0' at index 2 of Permissions shows an upgrade prompt, and OK opens GlobalClass.UpdateUrl.
    /// Otherwise the list is rebuilt in the view's callback.
    /// </summary>
    public void ModeShow()
    {
        if (UserDataHelper.Permissions.Substring(2, 1) == "0")
        {
            UguiMessageBox.Show("提示", "您的账号没有该功能权限，是否获取权限？", UguiMessageButtonStyle.OkAndCanel, (Ubtn) =>
            {
                if (Ubtn == UguiMessageButton.Ok)
                {
                    Application.OpenURL(GlobalClass.UpdateUrl);
                }
            });
        }
        else
        {
            DIYModeView.Show(() =>
            {
                GlobalClass.ClearList(ConventionList);
                CreatConventionList();
            });
        }
    }

}

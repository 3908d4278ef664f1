/*
 * Drives the irregular-tiling preview. It loads a model prefab from an asset bundle, places it
 * under the irregular camera and renders that camera into a RenderTexture shown on a RawImage. It
 * also builds one toggle button per textured material. Button picks, random shuffles and product
 * choices swap textures on the model through IrregularMode.SetTexture and keep the button icons in
 * step. GetIrregularTexture reads a cropped image back from the RenderTexture and names it from
 * the model and its non-default textures. Awake publishes the instance as UserIrregular, which
 * IrregularMode.Awake uses when a model is instantiated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IrregularController : MonoBehaviour
{
    /// <summary>
    /// 创建的控制按钮列表
    /// </summary>
    public RectTransform ButtonList;
    /// <summary>
    /// 预览用的不规则物件。（新合并的）
    /// </summary>
    public RectTransform IrregularObject;
    /// <summary>
    /// 渲染到的目标
    /// </summary>
    [System.NonSerialized]
    public RenderTexture OverRenderTexture;
    /// <summary>
    /// 创建的模型物件
    /// </summary>
    [System.NonSerialized]
    public GameObject UIMode;
    /// <summary>
    /// 管理类的索引
    /// </summary>
    [System.NonSerialized]
    public int Index;
    /// <summary>
    /// 转出的宽度
    /// </summary>
    public int Width;
    /// <summary>
    /// 转出的高度
    /// </summary>
    public int Height;

    /// <summary>
    /// 转出的图片
    /// </summary>
    public Texture2D IrregularTexture;

    public Slider SizeScale;
    [System.NonSerialized]
    /// <summary>
    /// 缩放大小
    /// </summary>
    public float SizeScaleValue=1f;

    /// <summary>
    /// Set in Awake, so only the most recently woken instance is reachable here.
    /// </summary>
    public static IrregularController UserIrregular;


    [System.NonSerialized]
    /// <summary>
    /// 不规则铺贴代号
    /// </summary>
    public string IrregularCN = string.Empty;

    public GameObject Text;

    /// <summary>
    /// Set in LoadAssetMode from the loaded model; it switches GetRTPixels to a square crop.
    /// </summary>
    private bool IsGetProductSize;//是否有产品实际尺寸
    public Color[] ZFColor;
    /// <summary>
    /// Index into ZFColor; it must stay within the array's bounds, or Awake and ChangeZFColor
    /// throw.
    /// </summary>
    public int ZFColorIndex = 2;
    private void Awake()
    {

        UserIrregular = this;

        // UIMode is still null here, so this only stores the color; it is applied once a model
        // loads.
        ZhuanFengColor = ZFColor[ZFColorIndex];
    }


    private Color _zhuanfengcolor;
    /// <summary>
    /// Write-only: setting it stores the color and forwards it to the current model at once.
    /// </summary>
    public Color ZhuanFengColor
    {
        set
        {
            _zhuanfengcolor = value;
            SetZhuanFengColor(_zhuanfengcolor);
        }
    }


    /// <summary>
    /// 收纳铺贴转凤颜色按钮的方法
    /// </summary>
    /// <param name="Tog">Tog.</param>
    public void ChangeZFColor(Toggle Tog)
    {
        // A toggle that is on can't be clicked again, so the selected color can't be switched off
        // by clicking it.
        Tog.interactable = !Tog.isOn;//对于当前值设置相反的交互状态
        if (Tog.isOn)
        {
            ZFColorIndex = int.Parse(Tog.name);//按钮的名字就是对应的颜色索引
            ZhuanFengColor = ZFColor[ZFColorIndex];
        }
    }




    void OnDestroy()
    {
        IrregularTexture = null;

        OverRenderTexture = null;
    }
    /// <summary>
    /// 创建模型
    /// </summary>
    public void CreatMode(string name)
    {
        // Loading an irregular model drops the conventional texture held by ConventionController.
        if (ConventionController.UserConvention.ConventionTexture != null)
        {
            ConventionController.UserConvention.ConventionTexture = null;
        }
        if (UIMode != null)
        {
            // Asking for the model already shown only reapplies the color and skips the reload.
            if (UIMode.name != name)
            {
                Destroy(UIMode); UIMode = null;
                Resources.UnloadUnusedAssets();
            }
            else
            {
                SetZhuanFengColor(_zhuanfengcolor);
                return;
            }
        }
        //加载铺贴图
        StartCoroutine(LoadAssetMode(name, GlobalClass.GetAssetBunlde_Path() + "/" + name));
    }
    /// <summary>
    /// The asset bundle file is named after the asset it holds, and the asset is loaded by that
    /// same name.
    /// </summary>
    IEnumerator LoadAssetMode(string realName, string path)
    {
        using (WWW LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(path)))
        {
            yield return LoadAsset;
            if (string.IsNullOrEmpty(LoadAsset.error))
            {
                // Instantiate runs IrregularMode.Awake, which sets the shaders and the size and
                // calls UpdateRenderTexture. CreatButtonList depends on those shader names, so it
                // has to come after this line.
                GameObject go = Instantiate(LoadAsset.assetBundle.LoadAsset(realName)) as GameObject;
                // Unload(false) frees the bundle but keeps the objects already loaded from it, so
                // the new instance stays intact.
                LoadAsset.assetBundle.Unload(false);
                go.name = realName;
                go.transform.SetParent(PublicModeClass.UserMode.IrregularCamera, false);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = new Vector3(0, 0, 5);
                UIMode = go;
                CreatButtonList();

                SetZhuanFengColor(_zhuanfengcolor);
                // With a product size, the model fixes the size itself, so the scale slider is
                // hidden and the text shown instead. Otherwise the slider's current value becomes
                // SizeScaleValue.
                if (go.GetComponent<IrregularMode>().IsGetProductSize)
                {
                    IsGetProductSize = true;
                    SizeScale.gameObject.SetActive(false);
                    Text.gameObject.SetActive(true);
                }
                else
                {
                    IsGetProductSize = false;
                    SizeScaleValue = SizeScale.value;
                    SizeScale.gameObject.SetActive(true);
                    Text.gameObject.SetActive(false);
                }
            }
            else
            {
                UguiMessageBox.Show("提示", "缺少文件，加载失败");
            }
        }
    }
    /// <summary>
    /// 按预览分辨率更新，预先设置RenderTexture
    /// </summary>
    public void UpdateRenderTexture()
    {
        // Screens taller than 768 pixels get 4x antialiasing, and all others 2x.
        float screenHeight = Screen.height;//写死渲染最小高度768
        screenHeight = screenHeight / 768.0f;
        int AntiAliasingH = 2;
        if (screenHeight > 1)
        {
            AntiAliasingH = 4;
        }

        // Releases the previous target before a new one is made, since each size change allocates
        // a new texture.
        Destroy(OverRenderTexture);
        // The target is always 4:3 and based on Width alone. For example, Width 800 gives 800x600.
        OverRenderTexture = new RenderTexture(Mathf.FloorToInt(Width), Mathf.FloorToInt(Width * 0.75f), 0, RenderTextureFormat.ARGB32);

        OverRenderTexture.antiAliasing = AntiAliasingH;

        OverRenderTexture.filterMode = FilterMode.Trilinear;
        // The same texture is the camera's output and the RawImage's source, so the preview shows
        // the camera live.
        PublicModeClass.UserMode.IrregularCamera.GetComponent<Camera>().targetTexture = OverRenderTexture;
        IrregularObject.GetComponent<RawImage>().texture = OverRenderTexture;
        if (!IrregularObject.gameObject.activeSelf)
        {
            IrregularObject.gameObject.SetActive(true);
        }
       

    }
    /// <summary>
    /// 创建按钮列表
    /// </summary>
    void CreatButtonList()
    {

        ClearList(ButtonList);
        // Builds one button per Unlit/Texture material, named with its material slot. SetTexture,
        // RandomTexture and ILoadProduct later find the icon through "slot/ProductImage".
        for (int i = 0; i < UIMode.transform.Find("Zhuan").GetComponent<MeshRenderer>().materials.Length; i++)
        {
            if (UIMode.transform.Find("Zhuan").GetComponent<MeshRenderer>().materials[i].shader.name == "Unlit/Texture")
            {
                Texture2D tex = UIMode.transform.Find("Zhuan").GetComponent<MeshRenderer>().materials[i].mainTexture as Texture2D;
                GameObject go = Instantiate(Resources.Load("Prefabs/IrregularUIBtnBase")) as GameObject;
                go.name = i.ToString();
                go.transform.SetParent(ButtonList, false);
                go.transform.localScale = new Vector3(1, 1, 1);
                RawImage IconImage = go.transform.Find("ProductImage").GetComponent<RawImage>();
                IconImage.texture = tex;
                // Fits the icon inside 80x80 while keeping its aspect. A 160x80 texture gives a
                // scale of 2 and a size of 80x40.
                float ImageScale = Mathf.Max(IconImage.texture.width / 80f, IconImage.texture.height / 80f);
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(IconImage.texture.width / ImageScale, IconImage.texture.height / ImageScale);


                go.GetComponent<Toggle>().group = ButtonList.GetComponent<ToggleGroup>();
                go.GetComponent<ToggleValueChange>().ValueChange += new ToggleValueChange.ToggleValueChangeEventHandler(IrregularButton_ValueChange);

                // Only the button for material slot 0 starts on. If slot 0 is not textured, none
                // does.
                if (i == 0)
                {
                    go.GetComponent<Toggle>().isOn = true;
                }
                else
                {
                    go.GetComponent<Toggle>().isOn = false;
                }


                tex = null;
                // Index is reset to slot 0 to match the toggle that starts on.
                Index = 0;

            }
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The toggle's name is the material slot it stands for.
    /// </summary>
    private void IrregularButton_ValueChange(Toggle Tog)
    {
        Index = int.Parse(Tog.name);
    }


    /// <summary>
    /// 切换贴图
    /// </summary>
    public void SetTexture()
    {
        if (UIMode != null)
        {

            UIMode.GetComponent<IrregularMode>().SetTexture(TextureController.UserTexture.SelectTexture, Index);
            RawImage IconImage = ButtonList.Find(Index + "/ProductImage").GetComponent<RawImage>();
            IconImage.texture = TextureController.UserTexture.SelectTexture;
            float ImageScale = Mathf.Max(IconImage.texture.width / 80f, IconImage.texture.height / 80f);
            IconImage.GetComponent<RectTransform>().sizeDelta = new Vector2(IconImage.texture.width / ImageScale, IconImage.texture.height / ImageScale);
        }
    }


    /// <summary>
    /// 转凤颜色
    /// </summary>
    public void SetZhuanFengColor(Color clr)
    {
        if (UIMode != null)
        {
            UIMode.GetComponent<IrregularMode>().SetZhuanFengColor(clr);
        }
    }
    /// <summary>
    /// 获得不规则铺贴图片
    /// </summary>
    public void GetIrregularTexture()
    {
        if (UIMode != null)
        {
            // Reads the image first, then builds its name from the textured materials.
            IrregularTexture = GetRTPixels(OverRenderTexture);
            string TempName = string.Empty;
            for (int i = 0; i < UIMode.transform.Find("Zhuan").GetComponent<MeshRenderer>().materials.Length; i++)
            {
                if (UIMode.transform.Find("Zhuan").GetComponent<MeshRenderer>().materials[i].shader.name == "Unlit/Texture")
                {
                    //判读初始的Name
                    if (IsNotDefaultTextrue(UIMode.transform.Find("Zhuan").GetComponent<MeshRenderer>().materials[i].mainTexture.name))
                    {
                        // Texture names are joined with "$" in material order. Defaults, and names
                        // that are empty or contain "Irregular", are left out.
                        if (TempName == string.Empty)
                        {

                            TempName += UIMode.transform.Find("Zhuan").GetComponent<MeshRenderer>().materials[i].mainTexture.name;

                        }
                        else
                        {

                            TempName += "$" + UIMode.transform.Find("Zhuan").GetComponent<MeshRenderer>().materials[i].mainTexture.name;

                        }
                    }
                }
            }





            if (TempName != string.Empty)
            {
                // Format: "不规则铺贴@model@name1$name2". If no texture was changed from its default,
                // the name stays empty.
                IrregularTexture.name = "不规则铺贴" + "@" + UIMode.name + "@" + TempName;
            }
            else
            {
                IrregularTexture.name = string.Empty;
            }


            // The code is the color index followed by the model name, e.g. 2 and "A" give "2A".
            IrregularCN = ZFColorIndex.ToString() + UIMode.name;
        }
    }
    /// <summary>
    /// Treats empty names and names containing "Irregular" as the model's built-in textures.
    /// </summary>
    private bool IsNotDefaultTextrue(string name)
    {
        if (name.Contains("Irregular") || name == string.Empty)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// 从截图里获得特定图片
    /// </summary>
    /// <returns>The RT pixels.</returns>
    /// <param name="rt">源图片</param>
    private Texture2D GetRTPixels(RenderTexture rt)
    {
        // 激活这个rt, 并从中中读取像素。

        RenderTexture.active = rt;
        Texture2D IrregularTexture_Out = null;
        // With a product size, GetRTPixels crops a centered square as tall as the target. From
        // 800x600, it reads 600x600 starting at x 100.
        if (IsGetProductSize)
        {
            int ImageHeigh = rt.height;
            int ImageWigth = rt.height;
            IrregularTexture_Out = new Texture2D(ImageWigth, ImageHeigh, TextureFormat.RGB24, true);
            IrregularTexture_Out.ReadPixels(new Rect(Mathf.FloorToInt((rt.width - ImageWigth) / 2f), 0, ImageWigth, ImageHeigh), 0, 0);
        }
        else
        { 
            // Crops the widest area with the Width:Height aspect from the 4:3 target, centered.
            // With Width 800 and Height 400 on 800x600, the height is floor(399.9)=399 and reading
            // starts at y 100. With Height 700, 699 exceeds 600, so the height becomes 600 and the
            // width floor(685.6)=685, starting at x 57.
            if (Width > Height)
            {
                int ImageWigth = rt.width;
                int ImageHeigh = Mathf.FloorToInt((float)ImageWigth * (float)Height / Width - 0.1f);
                if (ImageHeigh <= rt.height)
                {
                    IrregularTexture_Out = new Texture2D(ImageWigth, ImageHeigh, TextureFormat.RGB24, true);

                    IrregularTexture_Out.ReadPixels(new Rect(0, Mathf.FloorToInt((rt.height - ImageHeigh) / 2f), ImageWigth, ImageHeigh), 0, 0);
                }
                else
                {
                    ImageHeigh = rt.height;
                    ImageWigth = Mathf.FloorToInt((float)ImageHeigh * (float)Width / Height - 0.1f);
                    IrregularTexture_Out = new Texture2D(ImageWigth, ImageHeigh, TextureFormat.RGB24, true);
                    IrregularTexture_Out.ReadPixels(new Rect(Mathf.FloorToInt((rt.width - ImageWigth) / 2f), 0, ImageWigth, ImageHeigh), 0, 0);

                }
            }
            else if (Width <= Height)
            {
                // With Width 400 and Height 800 on 400x300, the width is floor(149.9)=149 and
                // reading starts at x 125.
                int ImageHeigh = rt.height;
                int ImageWigth = Mathf.FloorToInt((float)ImageHeigh * (float)Width / Height - 0.1f);
                IrregularTexture_Out = new Texture2D(ImageWigth, ImageHeigh, TextureFormat.RGB24, true);
                IrregularTexture_Out.ReadPixels(new Rect(Mathf.FloorToInt((rt.width - ImageWigth) / 2f), 0, ImageWigth, ImageHeigh), 0, 0);
            }

        }
       
        // ReadPixels has already copied from the active target, so it is released here. Apply then
        // uploads the pixels and builds mipmaps.
        RenderTexture.active = null;
        IrregularTexture_Out.anisoLevel = 16;
        IrregularTexture_Out.mipMapBias = -0.5F;
        IrregularTexture_Out.filterMode = FilterMode.Trilinear;
        IrregularTexture_Out.Apply();
        return IrregularTexture_Out;
    }


    /// <summary>
    /// 清除容器内物体
    /// </summary>
    private void ClearList(RectTransform List)
    {
        // Destroy takes effect only at the end of the frame, so childCount stays steady during the
        // loop. DetachChildren then empties the container at once, so buttons created in the same
        // frame don't share names with the old ones.
        for (int i = 0; i < List.childCount; i++)
        {
            Destroy(List.GetChild(i).gameObject);
        }
        List.DetachChildren();
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// 清空不规则模块；
    /// </summary>
    public void ClearIrregular()
    {
        ClearList(ButtonList);
        Destroy(UIMode);
        IrregularTexture = null;
        Destroy(OverRenderTexture);
        // Clears both the camera target and the field, so the camera no longer renders into the
        // destroyed texture.
        OverRenderTexture = PublicModeClass.UserMode.IrregularCamera.GetComponent<Camera>().targetTexture = null;
        IrregularObject.gameObject.SetActive(false);

        Resources.UnloadUnusedAssets();
    }

    public void SizeSliderValueChange(RectTransform Size)
    {
        // Shows the slider as a percentage, e.g. 0.85 becomes "85%".
        Size.Find("SizeText").GetComponent<Text>().text = (SizeScale.value * 100).ToString("0") + "%";
        SizeScaleValue = SizeScale.value;
    }


    public void RandomTexture()
    {
        if (UIMode != null)
        {
            List<int> NumberList;

            List<Texture2D> TextureList = UIMode.GetComponent<IrregularMode>().GetTextures(out NumberList);
            List<Texture2D> NewTextureList = new List<Texture2D>();

            // Fewer than two textured slots leaves nothing to shuffle. Two slots are swapped.
            if (NumberList.Count < 2)
            {
                return;
            }
            else if (NumberList.Count == 2)
            {
                NewTextureList.Add(TextureList[1]);
                NewTextureList.Add(TextureList[0]);
            }
            else if (NumberList.Count > 2)
            {
                for (int i = 0; i < NumberList.Count; i++)
                {
                    // Draws without replacement, so each texture is used once. The new order may
                    // match the old one.
                    int rand = UnityEngine.Random.Range(0, TextureList.Count);
                    NewTextureList.Add(TextureList[rand]);
                    TextureList.RemoveAt(rand);

                }
            }

            // Textures go back into the same slots that GetTextures reported, and each button's
            // icon is refitted to 80x80.
            for (int i = 0; i < NumberList.Count; i++)
            {
                UIMode.GetComponent<IrregularMode>().SetTexture(NewTextureList[i], NumberList[i]);

                RawImage IconImage = ButtonList.Find(NumberList[i] + "/ProductImage").GetComponent<RawImage>();
                IconImage.texture = NewTextureList[i];
                float ImageScale = Mathf.Max(IconImage.texture.width / 80f, IconImage.texture.height / 80f);
                IconImage.GetComponent<RectTransform>().sizeDelta = new Vector2(IconImage.texture.width / ImageScale, IconImage.texture.height / ImageScale);
            }
        }
    }

    

    public void SelectProduct()
    {
        // The viewer is told how many buttons exist, and the chosen items come back to the
        // callback.
        ProductViewer.Show(ButtonList.childCount, SelectProduct_CallBack);
    }
    private void SelectProduct_CallBack(ArrayList Items)
    {
        StartCoroutine("ILoadProduct", Items);
    }
    IEnumerator ILoadProduct(ArrayList Items)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // Item i goes to the button at child position i, whose name gives the material slot.
            int Index = int.Parse(ButtonList.GetChild(i).name);

            string ProductId = Items[i].ToString();
            // Product ids not in GlobalClass.Products, and files that fail to load, are skipped
            // and leave that slot unchanged.
            if (GlobalClass.Products.ContainsKey(ProductId))
            {
                ProductData product = GlobalClass.Products[ProductId];
                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(product.PavPath)))
                {
                    yield return LoadTexture;
                    if (string.IsNullOrEmpty(LoadTexture.error))
                    {
                        Texture2D WWWTexture = LoadTexture.texture;
                        // The texture is named with the product id so that GetIrregularTexture
                        // includes it in the image name.
                        WWWTexture.name = product.Id;

                        UIMode.GetComponent<IrregularMode>().SetTexture(WWWTexture, Index);
                        RawImage IconImage = ButtonList.Find(Index + "/ProductImage").GetComponent<RawImage>();
                        IconImage.texture = WWWTexture;
                        float ImageScale = Mathf.Max(IconImage.texture.width / 80f, IconImage.texture.height / 80f);
                        IconImage.GetComponent<RectTransform>().sizeDelta = new Vector2(IconImage.texture.width / ImageScale, IconImage.texture.height / ImageScale);
                    }
                }
            }
        }

        Resources.UnloadUnusedAssets();
    }
}

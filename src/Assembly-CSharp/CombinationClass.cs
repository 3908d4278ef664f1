/*
 * Loads a combination model from an asset bundle on disk and parents it under one of the shared
 * cameras, whose render textures the RawImages on this panel display. It also builds one toggle
 * button per textured material slot so the user can retexture that slot. Type selects the mode:
 * huapian uses one mesh rendered by CombinationCamera, while zjbdx uses a Zhuanjiao mesh and a
 * Bodaxian mesh that share slot indices. Each button's name is its material index, and
 * ChangeTexture, RandomTexture and ILoadProduct parse it back to reach the slot. ModeName is
 * shared between ClearCombination and the load coroutine, so a load that is overtaken by a newer
 * request exits without instantiating. The save methods read the camera targets back into textures
 * and write JPG files into a per-mode folder that has a file cap.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Other scripts reach the instance through the static CmbObject, which Awake sets to the most
/// recently awakened instance.
/// </summary>
public class CombinationClass : MonoBehaviour
{
    [NonSerialized]
    public GameObject CombinationHuapianMode;
    [NonSerialized]
    public GameObject CombinationZhuanjiaoMode;
    [NonSerialized]
    public GameObject CombinationBodaxianMode;
    /// <summary>
    /// Holds the name of the combination currently loaded or loading, and is empty when there is
    /// none. CreatCombinationMode uses it to skip a repeat request, and the load coroutine compares
    /// against it to tell whether it has been overtaken.
    /// </summary>
    string ModeName = string.Empty;

    [NonSerialized]
    public bool IsChangeTexture;
    [NonSerialized]
    public GameObject SelectTexture;

    public RectTransform ComBinationObject;
    public RectTransform ZhuanjiaoObject;
    public RectTransform BodaxianObject;
    public RectTransform CombinationButtonList;
    public RectTransform ZJBDXButtonList;
    public CombinationType Type;

    /// <summary>
    /// LoadCombinationMode resets this for huapian, and ChangeTexture sets it. getHuapianTexture
    /// writes a JPG only while it is true.
    /// </summary>
    public bool IsChangedTexture = false;


    public static CombinationClass CmbObject;

    private void Awake()
    {
        // Assigned in Awake so other objects can use it from their Start.
        CmbObject = this;

    }

    void Start()
    {
        // The corner and edge views read their cameras' target textures once here. The combination
        // view is bound in LoadCombinationMode instead, because that RenderTexture may be replaced
        // on each load.
        ZhuanjiaoObject.GetComponent<RawImage>().texture = PublicModeClass.UserMode.ZhuanjiaoCamera.GetComponent<Camera>().targetTexture;

        BodaxianObject.GetComponent<RawImage>().texture = PublicModeClass.UserMode.BodaxianCamera.GetComponent<Camera>().targetTexture;

        // Kept hidden until a huapian load succeeds.
        ComBinationObject.gameObject.SetActive(false);
    }

    //对象销毁的时候调用
    void OnDestroy()
    {
        // Only the RawImage references are dropped here; the camera render textures are left as
        // they are.
        ZhuanjiaoObject.GetComponent<RawImage>().texture = null;

        BodaxianObject.GetComponent<RawImage>().texture = null;

        ComBinationObject.GetComponent<RawImage>().texture = null;
    }

    //创建组合
    public void CreatCombinationMode(string name)
    {
        // Asking again for the name already loaded does nothing. Otherwise the old buttons and
        // models are cleared first, and ModeName is set before the coroutine starts so that the
        // coroutine can detect a newer request.
        if (name != ModeName)
        {
            ClearCombination();
            ModeName = name;
            StartCoroutine(LoadCombinationMode(name));
        }
    }

    /// <summary>
    /// The bundle file is the asset bundle folder joined with name. In huapian mode the prefab
    /// inside the bundle carries the same name.
    /// </summary>
    IEnumerator LoadCombinationMode(string name)
    {
        WWW LoadAsset = null;

        switch (Type)
        {
            case CombinationType.huapian:
                IsChangedTexture = false;
                //加载组合花片
                LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(GlobalClass.GetAssetBunlde_Path() + "/" + name));

                yield return LoadAsset;

                // Example: a load of A is still reading when the user picks B, so ModeName is now
                // B and the A coroutine stops here without instantiating anything.
                if (name != ModeName)//加载期间已选择其他组合或已清空
                {
                    yield break;
                }
                if (string.IsNullOrEmpty(LoadAsset.error))
                {
                    GameObject obj = Instantiate(LoadAsset.assetBundle.LoadAsset(name)) as GameObject;
                    // Unload(false) drops the bundle's own data but keeps the instantiated object
                    // and the assets it already uses.
                    LoadAsset.assetBundle.Unload(false);
                    obj.name = name;
                    // The prefab's CombinationMode component gives the pixel size of the render
                    // texture the camera draws into.
                    int width = obj.GetComponent<CombinationMode>().Width;
                    int height = obj.GetComponent<CombinationMode>().Height;

                    // An existing RenderTexture is reused when its size matches. For example, a
                    // 512x512 target loading a 1024x512 combination is released and replaced with
                    // a new 24-bit-depth ARGB32 texture.
                    if (PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture != null)
                    {
                        int swidth = PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture.width;
                        int sheight = PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture.height;
                        //新建rendertexture
                        if (swidth != width || sheight != height)
                        {
                            PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture.Release();
                            PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture = new RenderTexture(width, height, 24, RenderTextureFormat.ARGB32);
                            PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture.anisoLevel = 16;
                            PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture.filterMode = FilterMode.Trilinear;
                        }
                    }
                    else
                    {
                        PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture = new RenderTexture(width, height, 24, RenderTextureFormat.ARGB32);
                        PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture.anisoLevel = 16;
                        PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture.filterMode = FilterMode.Trilinear;
                    }

                    // This is rebound after the size check because the camera may now hold a new
                    // RenderTexture object.
                    ComBinationObject.GetComponent<RawImage>().texture = PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture;

                    CombinationHuapianMode = obj;

                    //将组合的花片对象， 指定父节点
                    obj.transform.SetParent(PublicModeClass.UserMode.CombinationCamera, false);

                    // Placed 5 units in front of the camera on its local z axis, at unit scale.
                    obj.transform.localPosition = new Vector3(0, 0, 5);
                    obj.transform.localScale = new Vector3(1, 1, 1);

                    // Only slots using the "Unlit/Texture" shader get a button. Each button is
                    // named with its material index i, and later code relies on that name to find
                    // the slot.
                    Material[] materials = obj.GetComponent<MeshRenderer>().materials;
                    for (int i = 0; i < materials.Length; i++)
                    {
                        if (materials[i].shader.name == "Unlit/Texture")
                        {
                            GameObject MonoIns = Instantiate(Resources.Load("Prefabs/CombinationUIBtnBase")) as GameObject;
                            MonoIns.name = i.ToString();
                            MonoIns.transform.SetParent(CombinationButtonList, false);
                            MonoIns.transform.localScale = new Vector3(1, 1, 1);
                            MonoIns.transform.Find("ProductImage").GetComponent<RawImage>().texture = obj.GetComponent<MeshRenderer>().materials[i].mainTexture;
                            // Fits the thumbnail into an 80x80 box and keeps its aspect ratio. For
                            // 400x200, MaxZoom = max(5, 2.5) = 5, giving 80x40. For 40x20, MaxZoom
                            // is 0.5, so the image is scaled up to 80x40.
                            float MaxZoom = Mathf.Max(materials[i].mainTexture.width / 80.0f, materials[i].mainTexture.height / 80.0f);
                            MonoIns.transform.Find("ProductImage").GetComponent<RectTransform>().sizeDelta = new Vector2(materials[i].mainTexture.width / MaxZoom, materials[i].mainTexture.height / MaxZoom);

                            MonoIns.GetComponent<Toggle>().group = CombinationButtonList.GetComponent<ToggleGroup>();

                            MonoIns.GetComponent<ToggleValueChange>().ValueChange += new ToggleValueChange.ToggleValueChangeEventHandler(Texture_Click);
                            // Only material index 0 starts switched on and becomes SelectTexture.
                            // If slot 0 is not textured, this load selects no button.
                            if (i == 0)
                            {
                                MonoIns.GetComponent<Toggle>().isOn = true;
                                SelectTexture = MonoIns;
                            }
                            else
                            {
                                MonoIns.GetComponent<Toggle>().isOn = false;
                            }

                        }
                    }

                    ComBinationObject.gameObject.SetActive(true);
                }
                else
                {
                    // Clearing ModeName on failure lets the same name be requested again.
                    ModeName = string.Empty;
                    UguiMessageBox.Show("提示", "缺少文件，加载失败");
                }
                break;
            case CombinationType.zjbdx:
                // Hides the single-mesh view, since this mode shows the corner and edge views
                // instead.
                ComBinationObject.gameObject.SetActive(false);

                LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(GlobalClass.GetAssetBunlde_Path() + "/" + name));

                yield return LoadAsset;

                if (name != ModeName)//加载期间已选择其他组合或已清空
                {
                    yield break;
                }
                if (string.IsNullOrEmpty(LoadAsset.error))
                {
                    // Example: bundle "zjbdx01" gives bridgeName "01", so the assets loaded are
                    // "Zhuanjiao01" and "Bodaxian01", and the objects are named "zj01" and
                    // "bdx01". These object names become the prefixes of the saved files.
                    string bridgeName = name.Replace("zjbdx", string.Empty);

                    GameObject zjMode = Instantiate(LoadAsset.assetBundle.LoadAsset("Zhuanjiao" + bridgeName)) as GameObject;
                    zjMode.name = "zj" + bridgeName;
                    CombinationZhuanjiaoMode = zjMode;
                    //将组合的花片对象， 指定父节点
                    zjMode.transform.SetParent(PublicModeClass.UserMode.ZhuanjiaoCamera);
                    zjMode.transform.localPosition = new Vector3(0, 0, 5);

                    Material[] zjMaterials = zjMode.GetComponent<MeshRenderer>().materials;
                    for (int i = 0; i < zjMaterials.Length; i++)
                    {
                        // Materials whose name contains "color" (any case) become flat Unlit/Color
                        // and get no button. All others are forced to Unlit/Texture, so
                        // GetTextures and the save code treat them as texture slots.
                        if (zjMaterials[i].name.ToLower().Contains("color"))
                        {
                            zjMaterials[i].shader = Shader.Find("Unlit/Color");
                        }
                        else
                        {
                            zjMaterials[i].shader = Shader.Find("Unlit/Texture");

                            GameObject MonoIns = Instantiate(Resources.Load("Prefabs/CombinationUIBtnBase")) as GameObject;
                            MonoIns.name = i.ToString();
                            MonoIns.transform.SetParent(ZJBDXButtonList, false);
                            MonoIns.transform.localScale = new Vector3(1, 1, 1);
                            MonoIns.transform.Find("ProductImage").GetComponent<RawImage>().texture = zjMaterials[i].mainTexture;
                            float MaxZoom = Mathf.Max(zjMaterials[i].mainTexture.width / 80.0f, zjMaterials[i].mainTexture.height / 80.0f);
                            MonoIns.transform.Find("ProductImage").GetComponent<RectTransform>().sizeDelta = new Vector2(zjMaterials[i].mainTexture.width / MaxZoom, zjMaterials[i].mainTexture.height / MaxZoom);

                            MonoIns.GetComponent<Toggle>().group = ZJBDXButtonList.GetComponent<ToggleGroup>();

                            MonoIns.GetComponent<ToggleValueChange>().ValueChange += new ToggleValueChange.ToggleValueChangeEventHandler(Texture_Click);
                            if (i == 0)
                            {
                                MonoIns.GetComponent<Toggle>().isOn = true;
                                SelectTexture = MonoIns;
                            }
                            else
                            {
                                MonoIns.GetComponent<Toggle>().isOn = false;
                            }

                        }
                    }

                    // Bodaxian gets the same shader rule but no buttons. The Zhuanjiao buttons
                    // drive both meshes by the same material index, so both meshes are expected to
                    // list their slots in the same order.
                    GameObject bodaxianMode = Instantiate(LoadAsset.assetBundle.LoadAsset("Bodaxian" + bridgeName)) as GameObject;
                    bodaxianMode.name = "bdx" + bridgeName;
                    Material[] bodaxianMaterials = bodaxianMode.GetComponent<MeshRenderer>().materials;
                    for (int j = 0; j < bodaxianMaterials.Length; j++)
                    {
                        if (bodaxianMaterials[j].name.ToLower().Contains("color"))
                        {
                            bodaxianMaterials[j].shader = Shader.Find("Unlit/Color");
                        }
                        else
                        {
                            bodaxianMaterials[j].shader = Shader.Find("Unlit/Texture");
                        }
                    }

                    CombinationBodaxianMode = bodaxianMode;
                    //将组合的花片对象， 指定父节点
                    bodaxianMode.transform.SetParent(PublicModeClass.UserMode.BodaxianCamera);
                    bodaxianMode.transform.localPosition = new Vector3(0, 0, 5);

                    // The bundle is unloaded only after both assets have been instantiated from
                    // it.
                    LoadAsset.assetBundle.Unload(false);
                }
                else
                {
                    ModeName = string.Empty;
                    UguiMessageBox.Show("提示", "缺少文件，加载失败");
                }
                break;
        }

        LoadAsset = null;
        // Runs after either branch to free assets no longer referenced, such as the old models'
        // textures after a clear.
        Resources.UnloadUnusedAssets();
    }

    public void ChangeTexture()
    {
        // Puts TextureController's selected texture into the selected button's thumbnail and into
        // the material slot whose index is the button's name.
        if (SelectTexture != null)
        {
            RawImage rawImage = SelectTexture.GetComponent<RectTransform>().Find("ProductImage").GetComponent<RawImage>();
            rawImage.texture = TextureController.UserTexture.SelectTexture;

            float MaxZoom = Mathf.Max(rawImage.texture.width / 80.0f, rawImage.texture.height / 80.0f);
            rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(rawImage.texture.width / MaxZoom, rawImage.texture.height / MaxZoom);

            switch (Type)
            {
                case CombinationType.huapian:
                    // Marks the huapian as differing from the bundle so that a save writes a file.
                    IsChangedTexture = true;
                    CombinationHuapianMode.GetComponent<MeshRenderer>().materials[int.Parse(SelectTexture.name)].mainTexture = TextureController.UserTexture.SelectTexture;
                    break;
                case CombinationType.zjbdx:
                    // The same slot index is written on both meshes so the corner and edge pieces
                    // stay matched.
                    CombinationZhuanjiaoMode.GetComponent<MeshRenderer>().materials[int.Parse(SelectTexture.name)].mainTexture = TextureController.UserTexture.SelectTexture;
                    CombinationBodaxianMode.GetComponent<MeshRenderer>().materials[int.Parse(SelectTexture.name)].mainTexture = TextureController.UserTexture.SelectTexture;
                    break;
            }
        }
    }

    public void Texture_Click(Toggle Tog)
    {
        // Each button's ValueChange is wired here. Only a toggle turning on changes the selection;
        // the toggle turning off in the same group is ignored.
        if (Tog.isOn)
        {
            SelectTexture = Tog.gameObject;
        }
    }

    //保存图片
    public void SaveHuaPian_Click()
    {
        // This is the ratio of screen height to 768; for example, 1080 gives 1.40625.
        float screenzoom = Screen.height / 768.0f;

        switch (Type)
        {
            case CombinationType.huapian:
                StartCoroutine(getHuapianTexture(screenzoom));
                break;
            case CombinationType.zjbdx:
                StartCoroutine(getZjBdxTexture(screenzoom));
                break;
        }
    }

    IEnumerator getHuapianTexture(float screenzoom)
    {
        // Waits one frame before reading the render texture back.
        yield return null;

        Texture2D result = GetRTPixels(PublicModeClass.UserMode.CombinationCamera.GetComponent<Camera>().targetTexture);

        byte[] byt = result.EncodeToJPG();

        if (!Directory.Exists(GlobalClass.GetZDYHP_Path()))
        {
            Directory.CreateDirectory(GlobalClass.GetZDYHP_Path());
        }

        System.IO.DirectoryInfo dir = new DirectoryInfo(GlobalClass.GetZDYHP_Path());
        FileInfo[] files = dir.GetFiles();
        // Nothing is saved once the folder already holds 20 or more files.
        if (files.Length < 20)
        {
            string TextureName = string.Empty;
            // Joins the names of textured, non-default slot textures with "$", for example "A$B".
            // ILoadProduct names loaded textures by product id, so these names record the chosen
            // products.
            for (int i = 0; i < CombinationHuapianMode.GetComponent<MeshRenderer>().materials.Length; i++)
            {
                if (CombinationHuapianMode.GetComponent<MeshRenderer>().materials[i].shader.name == "Unlit/Texture" &&
                        IsNotDefaultTextrue(CombinationHuapianMode.GetComponent<MeshRenderer>().materials[i].mainTexture.name))
                {
                    if (TextureName == string.Empty)
                    {
                        TextureName += CombinationHuapianMode.GetComponent<MeshRenderer>().materials[i].mainTexture.name;
                    }
                    else
                    {
                        TextureName += "$" + CombinationHuapianMode.GetComponent<MeshRenderer>().materials[i].mainTexture.name;
                    }
                }
            }

            // The selection name carries a "组合铺贴@" prefix, but the file name written below does
            // not have it.
            string savename = "组合铺贴@" + CombinationHuapianMode.name + "@" + TextureName;

            if (IsChangedTexture)
            {
                // The file is written only after a texture change. The capture is set as the
                // selected texture below in either case.
                File.WriteAllBytes(GlobalClass.GetZDYHP_Path() + "/" + CombinationHuapianMode.name + "@" + TextureName + ".jpg", byt);

                // The product list is refreshed only when the custom series is the one being
                // shown.
                if (LoadProduct.LoadProductObject.XilieName == "ZDYHP")
                {
                    LoadProduct.LoadProductObject.RefreshZDYHP();
                }
            }

            TextureController.UserTexture.PavingType = PavingMethod.Convention;
            TextureController.UserTexture.SelectTextureName = savename;
            // The capture becomes the current paving texture, passed with doubled size arguments;
            // for example, a 512x512 capture passes 1024 and 1024.
            TextureController.UserTexture.SetSelectTexture(result, result.width * 2, result.height * 2);
        }
        else
        {
            UguiMessageBox.Show("提醒", "您只能保存20张组合图片，请您删除一部分组合图片，并重新保存", UguiMessageButtonStyle.Ok);
        }

        Resources.UnloadUnusedAssets();
    }

    bool IsNotDefaultTextrue(string name)
    {
        // Returns false for an empty name or any name containing "Default" (case-sensitive), so
        // those slots are left out of saved names.
        bool isTrue = true;
        if (name.Contains("Default") || name == string.Empty)
        {
            isTrue = false;
        }

        return isTrue;
    }

    IEnumerator getZjBdxTexture(float screenzoom)
    {
        yield return null;

        // Corner capture is scaled to 200x200 and the edge strip to 800x200, both encoded at JPG
        // quality 100.
        byte[] zjByte = ImageTool.ZoomTextureByTexture(GetRTPixels(PublicModeClass.UserMode.ZhuanjiaoCamera.GetComponent<Camera>().targetTexture), 200, 200, false, false).EncodeToJPG(100);
        byte[] bdxByte = ImageTool.ZoomTextureByTexture(GetRTPixelsBDX(PublicModeClass.UserMode.BodaxianCamera.GetComponent<Camera>().targetTexture), 800, 200, false, false).EncodeToJPG(100);

        if (!Directory.Exists(GlobalClass.GetZJBDX_Path()))
        {
            Directory.CreateDirectory(GlobalClass.GetZJBDX_Path());
        }

        DirectoryInfo dir = new DirectoryInfo(GlobalClass.GetZJBDX_Path());
        FileInfo[] files = dir.GetFiles();
        // Each save writes two files. With 18 files the save goes ahead and leaves 20; with 19 or
        // more it is refused.
        if (files.Length < 19)
        {
            string TextureName = string.Empty;
            for (int i = 0; i < CombinationZhuanjiaoMode.GetComponent<MeshRenderer>().materials.Length; i++)
            {
                if (CombinationZhuanjiaoMode.GetComponent<MeshRenderer>().materials[i].shader.name == "Unlit/Texture" &&
                    IsNotDefaultTextrue(CombinationZhuanjiaoMode.GetComponent<MeshRenderer>().materials[i].mainTexture.name))
                {
                    if (TextureName == string.Empty)
                        TextureName += CombinationZhuanjiaoMode.GetComponent<MeshRenderer>().materials[i].mainTexture.name;
                    else
                        TextureName += "$" + CombinationZhuanjiaoMode.GetComponent<MeshRenderer>().materials[i].mainTexture.name;
                }
            }

            // Both file names reuse the texture list taken from the Zhuanjiao mesh, which works
            // because the two meshes share slot indices.
            string zj = CombinationZhuanjiaoMode.name + "@" + TextureName;
            string bdx = CombinationBodaxianMode.name + "@" + TextureName;

            File.WriteAllBytes(GlobalClass.GetZJBDX_Path() + "/" + zj + ".jpg", zjByte);
            File.WriteAllBytes(GlobalClass.GetZJBDX_Path() + "/" + bdx + ".jpg", bdxByte);
            if (LoadProduct.LoadProductObject.XilieName == "ZJBDX")
            {
                LoadProduct.LoadProductObject.RefreshZJBDX();
            }
        }
        else
        {
            UguiMessageBox.Show("提醒", "您只能保存20张转角波导线组合图片，请您删除一部分图片，并重新保存", UguiMessageButtonStyle.Ok);
        }

        Resources.UnloadUnusedAssets();
    }

    Texture2D GetRTPixelsBDX(RenderTexture rt)
    {
        // Reads a vertically centred band whose height is a quarter of the width, matching the 4:1
        // size used in the save. For a 1024x512 target, THeight is 256 and the band starts at y =
        // (512 - 256) / 2 = 128.
        RenderTexture.active = rt;
        int TWidth = rt.width;
        int THeight = Mathf.FloorToInt(rt.width / 4.0f);
        Texture2D tex = new Texture2D(TWidth, THeight, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, (rt.height - THeight) / 2.0f, TWidth, THeight), 0, 0);
        // ReadPixels copies from RenderTexture.active, so the target is made active only for the
        // read and reset afterwards.
        RenderTexture.active = null;

        tex.anisoLevel = 16;
        tex.mipMapBias = -1.5f;
        tex.filterMode = FilterMode.Trilinear;
        // Apply uploads the CPU-side pixels and settings to the GPU texture.
        tex.Apply();
        return tex;
    }

    Texture2D GetRTPixels(RenderTexture rt)
    {
        // Copies the whole render texture into an RGB24 Texture2D without mipmaps.
        RenderTexture.active = rt;

        Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        RenderTexture.active = null;

        tex.anisoLevel = 16;
        tex.filterMode = FilterMode.Trilinear;
        tex.Apply();
        return tex;
    }

    void ClearList(RectTransform List)
    {
        // Destroy only takes effect at the end of the frame. DetachChildren removes the buttons
        // from the list at once, so childCount and Find in later code do not see the old buttons
        // during this frame.
        for (int i = 0; i < List.childCount; i++)
        {
            Destroy(List.GetChild(i).gameObject);
        }

        List.DetachChildren();

        Resources.UnloadUnusedAssets();
    }

    public void ClearCombination()
    {
        // Only the button list of the current Type is cleared. All three cameras lose their first
        // child, which is taken to be the loaded model.
        if (Type == CombinationType.huapian)
        {
            ClearList(CombinationButtonList);
        }
        else
        {
            ClearList(ZJBDXButtonList);
        }

        // Resetting ModeName here makes any load still in progress stop after its yield.
        ModeName = string.Empty;
        if (PublicModeClass.UserMode.CombinationCamera.childCount > 0)
        {
            // Destroyed models compare equal to null in Unity, which is what RandomTexture's null
            // checks see afterwards.
            Destroy(PublicModeClass.UserMode.CombinationCamera.GetChild(0).gameObject);
        }

        if (PublicModeClass.UserMode.ZhuanjiaoCamera.childCount > 0)
        {
            Destroy(PublicModeClass.UserMode.ZhuanjiaoCamera.GetChild(0).gameObject);
        }

        if (PublicModeClass.UserMode.BodaxianCamera.childCount > 0)
        {
            Destroy(PublicModeClass.UserMode.BodaxianCamera.GetChild(0).gameObject);
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Shuffles the textures among the textured slots of the current model and updates the
    /// thumbnails to match.
    /// </summary>
    public void RandomTexture()
    {
        List<Texture2D> Currenttextures = new List<Texture2D>();

        switch (Type)
        {
            case CombinationType.huapian:
                if (CombinationHuapianMode != null)
                {
                    List<int> indexlist;
                    List<Texture2D> LocalTextures = GetTextures(CombinationHuapianMode, out indexlist);

                    // With fewer than two textured slots there is nothing to shuffle.
                    if (indexlist.Count < 2)
                    {
                        return;
                    }
                    else if (indexlist.Count == 2)
                    {
                        // With exactly two slots the textures are swapped, so the result always
                        // differs.
                        Currenttextures.Add(LocalTextures[1]);
                        Currenttextures.Add(LocalTextures[0]);
                    }
                    else if (indexlist.Count > 2)
                    {
                        // Draws textures at random without replacement. For [A,B,C], drawing index
                        // 1 gives B and leaves [A,C], then index 1 gives C, then A, so the result
                        // is [B,C,A]. The original order can come out again.
                        for (int i = 0; i < indexlist.Count; i++)
                        {
                            int rand = UnityEngine.Random.Range(0, LocalTextures.Count);
                            Currenttextures.Add(LocalTextures[rand]);
                            LocalTextures.RemoveAt(rand);
                        }
                    }



                    for (int i = 0; i < indexlist.Count; i++)
                    {
                        CombinationHuapianMode.GetComponent<MeshRenderer>().materials[indexlist[i]].mainTexture = Currenttextures[i];
                        // The thumbnail is found by the path "index/ProductImage", which relies on
                        // each button being named with its slot index.
                        RawImage tempRawImage = CombinationButtonList.Find(indexlist[i].ToString() + "/ProductImage").GetComponent<RawImage>();
                        tempRawImage.texture = Currenttextures[i];
                        float MaxZoom = Mathf.Max(tempRawImage.texture.width / 80.0f, tempRawImage.texture.height / 80.0f);
                        tempRawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(tempRawImage.texture.width / MaxZoom, tempRawImage.texture.height / MaxZoom);
                    }
                }
                break;
            case CombinationType.zjbdx:
                if (CombinationZhuanjiaoMode != null)
                {
                    List<int> indexlist;
                    List<Texture2D> LocalTextures = GetTextures(CombinationZhuanjiaoMode, out indexlist);
                    // Same rule as the huapian branch: fewer than two slots leaves everything as
                    // it is, and two slots are swapped.
                    if (indexlist.Count < 2)
                    {
                        return;
                    }
                    else if (indexlist.Count == 2)
                    {
                        Currenttextures.Add(LocalTextures[1]);
                        Currenttextures.Add(LocalTextures[0]);
                    }
                    else if (indexlist.Count > 2)
                    {
                        for (int i = 0; i < indexlist.Count; i++)
                        {
                            int rand = UnityEngine.Random.Range(0, LocalTextures.Count);
                            Currenttextures.Add(LocalTextures[rand]);
                            LocalTextures.RemoveAt(rand);
                        }
                    }

                    for (int i = 0; i < indexlist.Count; i++)
                    {
                        CombinationZhuanjiaoMode.GetComponent<MeshRenderer>().materials[indexlist[i]].mainTexture = Currenttextures[i];
                        // The same permutation is applied to the Bodaxian mesh by slot index.
                        CombinationBodaxianMode.GetComponent<MeshRenderer>().materials[indexlist[i]].mainTexture = Currenttextures[i];
                        RawImage tempRawImage = ZJBDXButtonList.Find(indexlist[i].ToString() + "/ProductImage").GetComponent<RawImage>();
                        tempRawImage.texture = Currenttextures[i];
                        float MaxZoom = Mathf.Max(tempRawImage.texture.width / 80.0f, tempRawImage.texture.height / 80.0f);
                        tempRawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(tempRawImage.texture.width / MaxZoom, tempRawImage.texture.height / MaxZoom);
                    }
                }
                break;
        }

    }

    //得到go中的所有Texture2D, 并记录Texture2D的索引
    public List<Texture2D> GetTextures(GameObject go, out List<int> indexs)
    {
        // Fills two parallel lists: indexs[k] is the material index whose main texture is at
        // position k. A main texture that is not a Texture2D is added as null.
        List<Texture2D> Currenttextures = new List<Texture2D>();
        indexs = new List<int>();

        for (int i = 0; i < go.GetComponent<MeshRenderer>().materials.Length; i++)
        {
            // The shader name test matches the one used when the buttons were built, so these
            // indices line up with the button names.
            if (go.GetComponent<MeshRenderer>().materials[i].shader.name == "Unlit/Texture")
            {
                Currenttextures.Add(go.GetComponent<MeshRenderer>().materials[i].mainTexture as Texture2D);
                indexs.Add(i);
            }
        }

        return Currenttextures;
    }

    public void SelectProduct()
    {
        // Opens the product picker with one pick per button of the current mode. The picked items
        // come back through SelectProduct_CallBack.
        if (Type == CombinationType.huapian)
        {
            ProductViewer.Show(CombinationButtonList.childCount, SelectProduct_CallBack);
        }
        else
        {
            ProductViewer.Show(ZJBDXButtonList.childCount, SelectProduct_CallBack);
        }
    }

    //加载并且替换组合模型
    void SelectProduct_CallBack(ArrayList Items)
    {
        // Started by method name, with the item list passed as its single argument.
        StartCoroutine("ILoadProduct", Items);
    }

    IEnumerator ILoadProduct(ArrayList Items)
    {
        // The button list is chosen by Type so that the picks map onto the buttons of the current
        // mode.
        RectTransform ButtonList = null;

        if (Type == CombinationType.huapian)
        {
            ButtonList = CombinationButtonList;
        }
        else
        {
            ButtonList = ZJBDXButtonList;
        }

        for (int i = 0; i < Items.Count; i++)
        {
            // Items are matched to buttons by position: item i goes to the slot named by the i-th
            // button. Items must not outnumber the buttons, or GetChild fails.
            int Index = int.Parse(ButtonList.transform.GetChild(i).name);

            //只会赋值查询到的Ed号
            string ProductId = Items[i].ToString();
            // Ids not found in GlobalClass.Products are skipped, and their slots keep their
            // current texture.
            if (GlobalClass.Products.ContainsKey(ProductId))
            {
                ProductData data = GlobalClass.Products[ProductId];

                using (WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(data.PavPath)))
                {
                    // Textures load one at a time, and the using block disposes each request once
                    // it is handled.
                    yield return LoadTexture;

                    if (string.IsNullOrEmpty(LoadTexture.error))
                    {
                        Texture2D newtexture = LoadTexture.texture;
                        // Naming the texture after the product id lets a later save put the
                        // product id into the file name.
                        newtexture.name = data.Id;
                        switch (Type)
                        {
                            case CombinationType.huapian:
                                CombinationHuapianMode.GetComponent<MeshRenderer>().materials[Index].mainTexture = newtexture;
                                break;
                            case CombinationType.zjbdx:
                                // Both meshes take the same texture at the same index.
                                CombinationZhuanjiaoMode.GetComponent<MeshRenderer>().materials[Index].mainTexture = newtexture;
                                CombinationBodaxianMode.GetComponent<MeshRenderer>().materials[Index].mainTexture = newtexture;
                                break;
                        }

                        RawImage tempRawImage = ButtonList.Find(Index.ToString() + "/ProductImage").GetComponent<RawImage>();
                        tempRawImage.texture = newtexture;
                        // Uses the same 80x80 aspect-preserving thumbnail fit as at load time.
                        float MaxZoom = Mathf.Max(tempRawImage.texture.width / 80.0f, tempRawImage.texture.height / 80.0f);
                        tempRawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(tempRawImage.texture.width / MaxZoom, tempRawImage.texture.height / MaxZoom);
                    }
                }
            }
        }

        // Frees textures that were replaced and are no longer referenced.
        Resources.UnloadUnusedAssets();
    }
}

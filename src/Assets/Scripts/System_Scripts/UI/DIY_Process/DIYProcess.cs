/*
 * Drives the DIY paving panel. A single MonoBehaviour, reached through the static Init, opens and
 * closes the panel, switches among seven tabs and fills each tab's list with thumbnail toggles.
 * Show runs IShow, which places and reveals the window and then arms the controller for the
 * current tab. Tabs_ValueChange first tears down the tab in ProIndex and then sets up the one in
 * Index. Each list coroutine loads bundles into the shared static TextureAssetBundles cache, takes
 * names from a folder scan or the mode table, and loads one jpg per name before adding a toggle.
 * Clicks, Apply and Cancel buttons forward to the per-mode controllers and their cameras, while
 * ChangeTexture sends a picked product to whichever controller currently takes textures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using UnityEngine.UI;

public class DIYProcess: MonoBehaviour
{
    /// <summary>
    /// ProcessWindows is the outer panel that Show and Hide switch on and off; Windows is the inner
    /// window whose anchored y IShow sets from the canvas height.
    /// </summary>
    public GameObject ProcessWindows, Windows;

    /// <summary>
    /// Turning this toggle off is how every Apply and Cancel handler closes the panel;
    /// ShowPinhuaWindows and the irregular branch of ChangeTexture turn it on.
    /// </summary>
    public Toggle DIYProcessToggle;

    [Header("常规")]
    public RectTransform ConventionList;

    [Header("不规则")]
    public RectTransform IrregularList;
    /// <summary>
    /// The irregular, combination and ZJBDX content panels start hidden in Awake and are shown only
    /// when an entry in their list is turned on.
    /// </summary>
    public GameObject IrregularContent;

    [Header("组合")]
    public RectTransform CombinationList;
    public GameObject CombinationContent;

    [Header("转角波导线")]
    public RectTransform ZJBDXList;
    public GameObject ZJBDXContent;

    [Header("拼花")]
    public RectTransform PinhuaList, ManagePinhuaList;
    public GameObject PinhuaContent;
    public TabsController PinhuaTabs;
    /// <summary>
    /// Set together by ShowPinhuaWindows and consumed once by IShow, which jumps to the saved
    /// pinhua named PinhuaName and then resets both.
    /// </summary>
    bool IsShowPinhuaWindows;
    string PinhuaName;

    [Header("Tab模块")]
    public TabsController Tabs;
    /// <summary>
    /// Overlay that AblePav shows or hides; Block_Click only turns the panel toggle off.
    /// </summary>
    public GameObject PavBlock;

    public Toggle ProductToggle;

    /// <summary>
    /// Holds the first instance that wakes; later instances leave it unchanged and skip the Awake
    /// setup.
    /// </summary>
    public static DIYProcess Init;

    /// <summary>
    /// Static cache of asset bundles keyed by file name only, filled by the list coroutines and
    /// shared by every tab. The ContainsKey check before each load stops a bundle being loaded
    /// twice, and a name already present from either bundle folder is skipped. OnDestroy unloads
    /// and empties it.
    /// </summary>
    public static Dictionary<string, AssetBundle> TextureAssetBundles = new Dictionary<string, AssetBundle>();

    void Awake()
    {
        if (Init == null)
        {
            Init = this;

            // Content panels start hidden so no mode's editing area is visible until one of its
            // entries is picked.
            IrregularContent.SetActive(false);
            CombinationContent.SetActive(false);
            ZJBDXContent.SetActive(false);
        }
    }

    //换贴图
    public void ChangeTexture(string ProductType)
    {
        // Only the product type "public" may go onto a combination, pinhua or irregular layout;
        // any other type gets a notice instead.
        bool IsPublic = (ProductType == "public");

        // The branches form a priority order and only the first matching one runs: combination,
        // cut, pinhua, irregular paving, alignment, then the 3D cut controller. For example, with
        // both the combination and pinhua flags set, only the combination path receives the
        // texture.
        if (CombinationClass.CmbObject.IsChangeTexture)//如果组合中
        {
            // A selected texture whose name contains the combination-paving marker is also
            // refused, in the combination and irregular branches only.
            if (IsPublic == true && TextureController.UserTexture.SelectTextureName.Contains("组合铺贴") == false)
            {
                CombinationClass.CmbObject.ChangeTexture();
            }
            else
            {
                UguiNoticeBox.Show("该产品不能应用在组合上");
            }
        }
        else if (CutController.UserCut.IsCut)//如果是切割中
        {
            // Cutting takes the selected texture whatever the product type.
            CutController.UserCut.GetProduct(TextureController.UserTexture.SelectTexture);
            return;
        }
        else if (PinhuaController.UserController.IsChangeTexture)//如果用户拼花中
        {
            if (IsPublic == true)
            {
                PinhuaController.UserController.ChangeTexture();
            }
            else
            {
                UguiNoticeBox.Show("该产品不能应用在拼花上");
            }
        }
        else if (TextureController.UserTexture.PavingType == PavingMethod.Irregular)//如果用户不规则中
        {
            // Picking a texture while PavingType is Irregular reopens the panel if it was closed;
            // Irregular_Apply leaves PavingType in this state.
            if (DIYProcessToggle.isOn == false)
            {
                DIYProcessToggle.isOn = true;
            }

            if (IsPublic == true && TextureController.UserTexture.SelectTextureName.Contains("组合铺贴") == false)
            {
                IrregularController.UserIrregular.SetTexture();
            }
            else
            {
                UguiNoticeBox.Show("该产品不能应用在不规则上");
            }
        }
        else if (AlignmentController.Init.IsChangeTexture)
        {
            AlignmentController.Init.SetTexture(TextureController.UserTexture.SelectTexture);
        }
        else if (DIYCutController.Init.IsChangeTexture)
        {
            DIYCutController.Init.SetTexture(TextureController.UserTexture.SelectTexture);
        }
    }

    public void Show()
    {
        StartCoroutine(IShow());
    }

    /// <summary>
    /// The outer panel is shown first. The product toggle is then forced on, and only if it had to
    /// be turned on does the coroutine wait AnimSpeed seconds before going on.
    /// </summary>
    IEnumerator IShow()
    {
        ProcessWindows.SetActive(true);

        //改变坐标
        float WindowHight = (UICanvesScaler.GetScaleHeight() / 2f) - 62f - 225f;

        if (WindowHight >= 0f)
        {
            WindowHight = 0f;
        }
        else
        {
            WindowHight = -WindowHight;
        }

        Windows.GetComponent<RectTransform>().anchoredPosition = new Vector2(Windows.GetComponent<RectTransform>().anchoredPosition.x, WindowHight);

        if (ProductToggle.isOn == false)
        {
            ProductToggle.isOn = true;
            yield return new WaitForSeconds(UIController.UIObject.AnimSpeed);
        }

        // One more frame passes before the product toggle is locked, whether or not the wait above
        // ran.
        yield return null;

        ProductToggle.interactable = false;
        Windows.SetActive(true);

        // A pending request from ShowPinhuaWindows replaces the normal tab setup. It selects tab 5
        // and pinhua sub-tab 1, turns on the first saved entry whose name matches, then clears the
        // request so the next Show behaves normally. If no name matches, nothing is selected.
        if (IsShowPinhuaWindows)
        {
            Tabs.Index = 5;
            PinhuaTabs.Index = 1;

            for (int i = 0; i < ManagePinhuaList.childCount; i++)
            {
                if (ManagePinhuaList.GetChild(i).name == PinhuaName)
                {
                    ManagePinhuaList.GetChild(i).GetComponent<Toggle>().isOn = true;
                    break;
                }
            }

            PinhuaName = string.Empty;
            IsShowPinhuaWindows = false;
        }
        else
        {
            // Otherwise the controller of the tab already shown is armed again, since Hide cleared
            // the combination, pinhua and alignment flags. Cases 2 to 5 only switch on cameras and
            // flags when the matching controller's button list already has entries; case 1 does
            // nothing here.
            switch (Tabs.Index)
            {
                case 0:// 常规
                    TextureController.UserTexture.PavingType = PavingMethod.Convention;
                    AlignmentController.Init.IsChangeTexture = true;
                    break;
                case 1:
                    break;
                case 2:// 不规则

                    if
                    (
                        IrregularController.UserIrregular.ButtonList.childCount > 0
                    )
                    {
                        PublicModeClass.UserMode.IrregularCamera.gameObject.SetActive(true);
                    }

                    break;
                case 3:// 普通组合

                    if (CombinationClass.CmbObject.CombinationButtonList.childCount > 0)
                    {
                        CombinationClass.CmbObject.IsChangeTexture = true;
                        PublicModeClass.UserMode.CombinationCamera.gameObject.SetActive(true);
                    }

                    break;

                case 4:// 转角波导线

                    if
                    (
                        CombinationClass.CmbObject.ZJBDXButtonList.childCount > 0
                    )
                    {
                        PublicModeClass.UserMode.ZhuanjiaoCamera.gameObject.SetActive(true);
                        PublicModeClass.UserMode.BodaxianCamera.gameObject.SetActive(true);
                        CombinationClass.CmbObject.IsChangeTexture = true;
                    }

                    break;

                case 5:// 拼花

                    TextureController.UserTexture.PavingType = PavingMethod.Convention;

                    // Pinhua is armed only when the controller has buttons and its DefaultPanel is
                    // active.
                    if (PinhuaController.UserController.ButtonList.childCount > 0 && PinhuaController.UserController.DefaultPanel.activeSelf)
                    {
                        PublicModeClass.UserMode.PinhuaCamera.gameObject.SetActive(true);
                        PinhuaController.UserController.IsChangeTexture = true;
                    }

                    break;

                case 6:// 立体切割

                    TextureController.UserTexture.PavingType = PavingMethod.Convention;
                    DIYCutController.Init.IsChangeTexture = true;

                    break;
            }
        }
    }

    //切换分类
    public void Tabs_ValueChange()
    {
        //选择常规:常规摄像机没有开关控制，不用开启和关闭
        if (Tabs.ProIndex == 0)
        {
            // This first chain undoes the tab in ProIndex before the second chain sets up Index,
            // so a mode's camera, flags and selection do not stay on after its tab is left.
            // Leaving the convention tab resets the alignment controller.
            TextureController.UserTexture.PavingType = PavingMethod.Convention;
            AlignmentController.Init.Reset();
        }
        //选择不规则:先取消不规则的摄像机功能，清空不规则对句池及自身内容
        else if (Tabs.ProIndex == 2)
        {
            TextureController.UserTexture.PavingType = PavingMethod.Convention;

            // Unticking the list entries below only changes isOn. Irregular_Click acts only on a
            // toggle turning on, so unticking does not build a mode again.
            IrregularController.UserIrregular.ClearIrregular();

            for (int i = 0; i < IrregularList.childCount; i++)
            {
                Toggle Tog = IrregularList.GetChild(i).GetComponent<Toggle>();

                if (Tog.isOn)
                {
                    Tog.isOn = false;
                }
            }

            IrregularContent.SetActive(false);
            PublicModeClass.UserMode.IrregularCamera.gameObject.SetActive(false);
        }//选择普通组合:取消组合的摄像机功能，隐藏内容
        else if (Tabs.ProIndex == 3)
        {
            CombinationContent.SetActive(false);

            for (int i = 0; i < CombinationList.childCount; i++)
            {
                Toggle Tog = CombinationList.GetChild(i).GetComponent<Toggle>();

                if (Tog.isOn)
                {
                    Tog.isOn = false;
                }
            }

            // Clears the combination object and stops it accepting textures, so ChangeTexture's
            // first branch no longer catches picks.
            CombinationClass.CmbObject.ClearCombination();
            CombinationClass.CmbObject.IsChangeTexture = false;
            PublicModeClass.UserMode.CombinationCamera.gameObject.SetActive(false);
        }//转角波导线
        else if (Tabs.ProIndex == 4)
        {
            ZJBDXContent.SetActive(false);

            for (int i = 0; i < ZJBDXList.childCount; i++)
            {
                Toggle Tog = ZJBDXList.GetChild(i).GetComponent<Toggle>();

                if (Tog.isOn)
                {
                    Tog.isOn = false;
                }
            }

            // ZJBDX shares CombinationClass.CmbObject with the combination tab, so leaving either
            // tab clears the same object.
            CombinationClass.CmbObject.ClearCombination();
            CombinationClass.CmbObject.IsChangeTexture = false;
            PublicModeClass.UserMode.ZhuanjiaoCamera.gameObject.SetActive(false);
            PublicModeClass.UserMode.BodaxianCamera.gameObject.SetActive(false);
        }//拼花
        else if (Tabs.ProIndex == 5)
        {
            for (int i = 0; i < PinhuaList.childCount; i++)
            {
                Toggle Tog = PinhuaList.GetChild(i).GetComponent<Toggle>();

                if (Tog.isOn)
                {
                    Tog.isOn = false;
                }
            }

            for (int i = 0; i < ManagePinhuaList.childCount; i++)
            {
                Toggle Tog = ManagePinhuaList.GetChild(i).GetComponent<Toggle>();

                if (Tog.isOn)
                {
                    Tog.isOn = false;
                }
            }

            PinhuaContent.SetActive(false);

            // PinhuaApply is true only while Pinhua_Apply runs, so switching away from the pinhua
            // tab discards an unsaved pinhua.
            if (PinhuaApply == false)
            {
                PinhuaController.UserController.ClearPinhua();
            }

            PublicModeClass.UserMode.PinhuaCamera.gameObject.SetActive(false);
            PinhuaController.UserController.IsChangeTexture = false;
        }//立体切割
        else if (Tabs.ProIndex == 6)
        {
            DIYCutController.Init.IsChangeTexture = false;
        }


        //选择分类
        //常规:常规摄像机打开，不改变贴图类型
        if (Tabs.Index == 0)
        {
            // Entering convention or 3D cut arms its controller just as IShow does; the custom tab
            // reuses the convention list builder.
            TextureController.UserTexture.PavingType = PavingMethod.Convention;
            AlignmentController.Init.IsChangeTexture = true;
        }//自定义:加载常规列表
        else if (Tabs.Index == 1)
        {
            CreatConventionList();
        }// 不规则:进行不规则列表加载
        else if (Tabs.Index == 2)
        {
            CreatIrregularList();
        }// 普通组合:进行组合列表加载
        else if (Tabs.Index == 3)
        {
            // Combination, ZJBDX, pinhua and cut force PavingType back to Convention, so
            // ChangeTexture cannot take its irregular branch while they are open.
            TextureController.UserTexture.PavingType = PavingMethod.Convention;

            CreatCombinationList();
        }// 转角波导线
        else if (Tabs.Index == 4)
        {
            TextureController.UserTexture.PavingType = PavingMethod.Convention;

            CreatZJBDXList();
        }
        else if (Tabs.Index == 5)
        {
            TextureController.UserTexture.PavingType = PavingMethod.Convention;

            CreatPinhuaList();
        }//立体切割
        else if (Tabs.Index == 6)
        {
            TextureController.UserTexture.PavingType = PavingMethod.Convention;

            DIYCutController.Init.IsChangeTexture = true;
        }
    }

    //冻结铺贴
    public void AblePav(bool able)
    {
        // Passing true hides the overlay. Passing false while the overlay is still hidden sends
        // any tab other than convention (0) or pinhua (5) back to tab 0 and closes the panel, then
        // shows the overlay. A second false call finds the overlay active and skips the reset.
        if (able == true)
        {
            PavBlock.SetActive(false);
        }
        else
        {
            //如果分类不在常规下才进行
            if (PavBlock.activeSelf == false && Tabs.Index != 0 && Tabs.Index != 5)
            {
                Tabs.Index = 0;
                DIYProcessToggle.isOn = false;
            }

            PavBlock.SetActive(true);
        }
    }

    # region //关闭铺贴

    /// <summary>
    /// Undoes what Show changed: the product toggle becomes usable again, the outer panel is
    /// hidden, and the inner window stays active. The three texture flags are cleared so
    /// ChangeTexture stops routing to those controllers.
    /// </summary>
    public void Hide()
    {
        ProductToggle.interactable = true;
        ProcessWindows.SetActive(false);
        Windows.SetActive(true);

        CombinationClass.CmbObject.IsChangeTexture = false;
        PinhuaController.UserController.IsChangeTexture = false;
        AlignmentController.Init.IsChangeTexture = false;
    }

    public void Block_Click()
    {
        DIYProcessToggle.isOn = false;
    }

    /// <summary>
    /// Unload(false) frees each bundle but keeps assets already loaded from it. Clearing the static
    /// dictionary afterwards lets a later instance load the bundles again.
    /// </summary>
    void OnDestroy()
    {
        foreach (KeyValuePair<string, AssetBundle> Bundle in TextureAssetBundles)
        {
            Bundle.Value.Unload(false);
        }
        TextureAssetBundles.Clear();
    }

    #endregion

    #region === 常规状态 ===

    void CreatConventionList()
    {
        StartCoroutine(GetConvention());
    }

    IEnumerator GetConvention()
    {
        // The emptiness check runs one frame after the coroutine starts.
        yield return null;

        if (ConventionList.childCount == 0)
        {
            Dictionary<string, string> Conventions = new Dictionary<string, string>();

            // Names come from a folder scan when the mode table count for Convention is 0 or the
            // third character of Permissions is "0". Otherwise they come from the mode_name
            // column, each mapped to <convention image path>/<mode_name>.jpg.
            if (UserDataHelper.GetModeSumByType("Convention") == 0 || UserDataHelper.Permissions.Substring(2, 1) == "0")
            {
                FileInfo[] _searchFile = new DirectoryInfo(GlobalClass.GetConventionImage_Path()).GetFiles("*.jpg");

                for (int i = 0; i < _searchFile.Length; i++)
                {
                    // At most 46 files are taken: indices 0 through 45 pass and index 46 breaks.
                    if (i > 45)
                    {
                        break;
                    }

                    // The extension is removed with Replace, so "stone.jpg" becomes "stone". That
                    // key becomes the toggle's name and later the name passed to SetConvention.
                    string Name = _searchFile[i].Name.Replace(_searchFile[i].Extension, string.Empty);
                    string FirstPath = _searchFile[i].FullName;

                    // Keys are unique, so a repeated name keeps its first path.
                    if (Conventions.ContainsKey(Name) == false)
                    {
                        Conventions.Add(Name, FirstPath);
                    }
                }
            }
            else
            {
                DataTable ManageMode = UserDataHelper.SelectModeByType("Convention");

                for (int i = 0; i < ManageMode.Rows.Count; i++)
                {
                    string FirstName = ManageMode.Rows[i]["mode_name"].ToString();
                    string Path = GlobalClass.GetConventionImage_Path() + "/" + ManageMode.Rows[i]["mode_name"].ToString() + ".jpg";

                    if (!Conventions.ContainsKey(FirstName))
                    {
                        Conventions.Add(FirstName, Path);
                    }
                }
            }

            foreach (string StrKey in Conventions.Keys)
            {
                // Each jpg is loaded through a file URL and awaited; a file that fails to load is
                // skipped and gets no entry.
                WWW LoadTexture = new WWW("file://" + Conventions[StrKey]);
                yield return LoadTexture;

                if (string.IsNullOrEmpty(LoadTexture.error))
                {
                    GameObject Item = Instantiate(Resources.Load("DIYProcess/ListUIBase")) as GameObject;

                    Item.name = StrKey;

                    Item.transform.SetParent(ConventionList, false);
                    Item.transform.localScale = new Vector3(1, 1, 1);
                    Item.transform.Find("Image").GetComponent<RawImage>().texture = ImageTool.ApplyTextureByTexture(LoadTexture.texture);

                    Item.GetComponent<Toggle>().group = ConventionList.GetComponent<ToggleGroup>();

                    Item.GetComponent<UIEvent>().OnToggleValueChange += Convention_Click;

                    // The first entry to appear is turned on, so the list opens with one
                    // convention chosen.
                    if (ConventionList.childCount == 1)
                    {
                        ConventionList.GetChild(0).GetComponent<Toggle>().isOn = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only a toggle turning on acts; the off event raised when the ToggleGroup switches away is
    /// ignored.
    /// </summary>
    void Convention_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            ConventionController.UserConvention.SetConvention(Tog.name);
        }
    }

    #endregion

    #region === 不规则状态 ===

    void CreatIrregularList()
    {
        // Here the empty check runs before the coroutine starts, so an existing list is kept until
        // DIYModeShow clears it.
        if (IrregularList.childCount == 0)
        {
            StartCoroutine(GetIrregular());
        }
    }

    IEnumerator GetIrregular()
    {
        // Every file in the Irregular bundle folder is loaded into the shared cache before any
        // thumbnail. A failed load is not cached and is tried again on the next build.
        FileInfo[] Textures = new DirectoryInfo(GlobalClass.GetAssetBunlde_Path() + "/Irregular").GetFiles();

        foreach (FileInfo temp in Textures)
        {
            if (!TextureAssetBundles.ContainsKey(temp.Name))
            {
                WWW LoadAsset = new WWW("file://" + temp.FullName);
                yield return LoadAsset;

                if (string.IsNullOrEmpty(LoadAsset.error))
                {
                    TextureAssetBundles.Add(temp.Name, LoadAsset.assetBundle);
                }
            }
        }

        yield return null;

        Dictionary<string, string> Irregulars = new Dictionary<string, string>();

        if (UserDataHelper.GetModeSumByType("Irregular") == 0 || UserDataHelper.Permissions.Substring(2, 1) == "0")
        {
            FileInfo[] _searchFile = new DirectoryInfo(GlobalClass.GetIrregularImage_Path()).GetFiles("*.jpg");

            for (int i = 0; i < _searchFile.Length; i++)
            {
                // At most 16 files are taken: indices 0 to 15.
                if (i > 15)
                {
                    break;
                }

                string Name = _searchFile[i].Name.Replace(_searchFile[i].Extension, string.Empty);
                string Path = _searchFile[i].FullName;

                if (Irregulars.ContainsKey(Name) == false)
                {
                    Irregulars.Add(Name, Path);
                }
            }
        }
        else
        {
            DataTable ManageMode = UserDataHelper.SelectModeByType("Irregular");

            for (int i = 0; i < ManageMode.Rows.Count; i++)
            {
                string FirstName = ManageMode.Rows[i]["mode_name"].ToString();
                string Path = GlobalClass.GetIrregularImage_Path() + "/" + ManageMode.Rows[i]["mode_name"].ToString() + ".jpg";

                if (!Irregulars.ContainsKey(FirstName))
                {
                    Irregulars.Add(FirstName, Path);
                }
            }
        }

        if (Irregulars.Count > 0)
        {
            foreach (string StrKey in Irregulars.Keys)
            {
                WWW LoadTexture = new WWW("file://" + Irregulars[StrKey]);
                yield return LoadTexture;

                if (string.IsNullOrEmpty(LoadTexture.error))
                {
                    GameObject Item = Instantiate(Resources.Load("DIYProcess/ListUIBase")) as GameObject;

                    Item.name = StrKey;

                    Item.transform.SetParent(IrregularList, false);
                    Item.transform.localScale = new Vector3(1, 1, 1);
                    Item.transform.Find("Image").GetComponent<RawImage>().texture = ImageTool.ApplyTextureByTexture(LoadTexture.texture);

                    Item.GetComponent<Toggle>().group = IrregularList.GetComponent<ToggleGroup>();

                    Item.GetComponent<UIEvent>().OnToggleValueChange += Irregular_Click;
                }
            }
        }
    }

    /// <summary>
    /// Picking an entry shows the irregular panel, sets PavingType to Irregular and turns its
    /// camera on, then builds the mode named by the toggle.
    /// </summary>
    void Irregular_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            IrregularContent.SetActive(true);
            TextureController.UserTexture.PavingType = PavingMethod.Irregular;
            PublicModeClass.UserMode.IrregularCamera.gameObject.SetActive(true);
            IrregularController.UserIrregular.CreatMode(Tog.name);
        }
    }

    //取消不规则
    public void Irregular_Canel()
    {
        // Cancel does the same teardown as leaving tab 2 in Tabs_ValueChange: PavingType back to
        // Convention, controller cleared, list unticked, panel and camera hidden. It also closes
        // the panel first.
        DIYProcessToggle.isOn = false;
        TextureController.UserTexture.PavingType = PavingMethod.Convention;

        IrregularController.UserIrregular.ClearIrregular();

        for (int i = 0; i < IrregularList.childCount; i++)
        {
            Toggle Tog = IrregularList.GetChild(i).GetComponent<Toggle>();

            if (Tog.isOn)
            {
                Tog.isOn = false;
            }
        }

        IrregularContent.SetActive(false);
        PublicModeClass.UserMode.IrregularCamera.gameObject.SetActive(false);
    }

    //应用不规则模块
    public void Irregular_Apply()
    {
        // Apply reads the result with GetIrregularTexture and keeps PavingType on Irregular, so
        // later picks reach IrregularController through ChangeTexture. Unlike cancel, it leaves
        // the list selection and the controller's content in place.
        IrregularController.UserIrregular.GetIrregularTexture();
        TextureController.UserTexture.PavingType = PavingMethod.Irregular;
        DIYProcessToggle.isOn = false;
        Debug.Log("ok");
        PublicModeClass.UserMode.IrregularCamera.gameObject.SetActive(false);
    }
    #endregion

    #region === 组合状态 ===

    //创建组合列表
    void CreatCombinationList()
    {
        // The combination and ZJBDX tabs share CombinationClass.CmbObject. Type is set on every
        // entry to this tab, even when the list already exists, so the next CreatCombinationMode
        // builds the right kind.
        CombinationClass.CmbObject.Type = CombinationType.huapian;

        if (CombinationList.childCount == 0)
        {
            StartCoroutine(GetCombination());
        }
    }

    IEnumerator GetCombination()
    {
        FileInfo[] Textures = new DirectoryInfo(GlobalClass.GetAssetBunlde_Path() + "/Combination").GetFiles();

        foreach (FileInfo temp in Textures)
        {
            if (!TextureAssetBundles.ContainsKey(temp.Name))
            {
                // The bundle path is passed through GlobalClass.EscapeURL before it becomes a file
                // URL.
                WWW LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(temp.FullName));
                yield return LoadAsset;

                if (string.IsNullOrEmpty(LoadAsset.error))
                {
                    TextureAssetBundles.Add(temp.Name, LoadAsset.assetBundle);
                }
            }
        }

        WWW LoadTexture = null;

        Dictionary<string, string> Combinations = new Dictionary<string, string>();

        // Same source rule as the convention list, using the Combination-huapian mode type and
        // capped at 16 scanned files.
        if (UserDataHelper.GetModeSumByType("Combination-huapian") == 0 || UserDataHelper.Permissions.Substring(2, 1) == "0")
        {
            FileInfo[] _searchFile = new DirectoryInfo(GlobalClass.GetHuapianImage_Path()).GetFiles("*.jpg");

            for (int i = 0; i < _searchFile.Length; i++)
            {
                if (i > 15)
                {
                    break;
                }

                string Name = _searchFile[i].Name.Replace(_searchFile[i].Extension, string.Empty);
                string Path = _searchFile[i].FullName;

                if (Combinations.ContainsKey(Name) == false)
                {
                    Combinations.Add(Name, Path);
                }
            }
        }
        else
        {
            DataTable ManageMode = UserDataHelper.SelectModeByType("Combination-huapian");

            for (int i = 0; i < ManageMode.Rows.Count; i++)
            {
                string FirstName = ManageMode.Rows[i]["mode_name"].ToString();
                string Path = GlobalClass.GetHuapianImage_Path() + "/" + ManageMode.Rows[i]["mode_name"].ToString() + ".jpg";

                if (!Combinations.ContainsKey(FirstName))
                {
                    Combinations.Add(FirstName, Path);
                }
            }
        }

        foreach (string StrKey in Combinations.Keys)
        {
            LoadTexture = new WWW("file://" + Combinations[StrKey]);
            yield return LoadTexture;

            if (string.IsNullOrEmpty(LoadTexture.error))
            {
                GameObject go = Instantiate(Resources.Load("DIYProcess/ListUIBase")) as GameObject;
                go.name = StrKey;

                go.GetComponent<RectTransform>().Find("Image").GetComponent<RawImage>().texture = ImageTool.ApplyTextureByTexture(LoadTexture.texture);
                go.GetComponent<RectTransform>().SetParent(CombinationList, false);
                go.GetComponent<Toggle>().group = CombinationList.GetComponent<ToggleGroup>();

                // Each thumbnail is reset to unit scale and zero anchored position after it is
                // parented.
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

                go.GetComponent<UIEvent>().OnToggleValueChange += Combination_Click;

                // One frame is yielded after each added entry, so the list fills one item per
                // frame once each texture has loaded.
                yield return null;
            }
        }
    }

    //应用组合
    public void Combination_Apply()
    {
        // The panel is closed before saving through SaveHuaPian_Click, the same call ZJBDX_Apply
        // makes.
        DIYProcessToggle.isOn = false;
        CombinationClass.CmbObject.SaveHuaPian_Click();
    }

    void Combination_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            // IsChangeTexture is set before the mode is built, so ChangeTexture's combination
            // branch, which is checked first, handles textures picked afterwards.
            CombinationClass.CmbObject.IsChangeTexture = true;
            CombinationContent.SetActive(true);
            PublicModeClass.UserMode.CombinationCamera.gameObject.SetActive(true);
            CombinationClass.CmbObject.CreatCombinationMode(Tog.name);
        }
    }

    //取消组合
    public void Combination_Canel()
    {
        // Cancel repeats the teardown of leaving tab 3 in Tabs_ValueChange and also closes the
        // panel.
        DIYProcessToggle.isOn = false;
        CombinationContent.SetActive(false);

        for (int i = 0; i < CombinationList.childCount; i++)
        {
            Toggle Tog = CombinationList.GetChild(i).GetComponent<Toggle>();

            if (Tog.isOn)
            {
                Tog.isOn = false;
            }
        }

        CombinationClass.CmbObject.ClearCombination();
        CombinationClass.CmbObject.IsChangeTexture = false;
        PublicModeClass.UserMode.CombinationCamera.gameObject.SetActive(false);
    }

    #endregion

    #region === 转角波导线状态 ===

    //初始化转角波导线列表
    void CreatZJBDXList()
    {
        // Switches the shared combination object to the ZJBDX kind before any entry is picked.
        CombinationClass.CmbObject.Type = CombinationType.zjbdx;

        if (ZJBDXList.childCount == 0)
        {
            StartCoroutine(GetZJBDX());
        }
    }

    IEnumerator GetZJBDX()
    {
        // Reads the same Combination bundle folder as GetCombination, so when that tab has already
        // run every file is cached and only the jpg thumbnails load.
        FileInfo[] Textures = new DirectoryInfo(GlobalClass.GetAssetBunlde_Path() + "/Combination").GetFiles();

        foreach (FileInfo temp in Textures)
        {
            if (!TextureAssetBundles.ContainsKey(temp.Name))
            {
                WWW LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(temp.FullName));
                yield return LoadAsset;

                if (string.IsNullOrEmpty(LoadAsset.error))
                {
                    TextureAssetBundles.Add(temp.Name, LoadAsset.assetBundle);
                }
            }
        }

        WWW LoadTexture = null;
        Dictionary<string, string> ZJBDXS = new Dictionary<string, string>();

        // Mode type Combination-zjbdx, with images taken from GetZjbdxImage_Path; the scan is
        // capped at 16 files.
        if (UserDataHelper.GetModeSumByType("Combination-zjbdx") == 0 || UserDataHelper.Permissions.Substring(2, 1) == "0")
        {
            FileInfo[] _searchFile = new DirectoryInfo(GlobalClass.GetZjbdxImage_Path()).GetFiles("*.jpg");

            for (int i = 0; i < _searchFile.Length; i++)
            {
                if (i > 15)
                {
                    break;
                }

                string Name = _searchFile[i].Name.Replace(_searchFile[i].Extension, string.Empty);
                string Path = _searchFile[i].FullName;

                if (ZJBDXS.ContainsKey(Name) == false)
                {
                    ZJBDXS.Add(Name, Path);
                }
            }
        }
        else
        {
            DataTable ManageMode = UserDataHelper.SelectModeByType("Combination-zjbdx");

            for (int i = 0; i < ManageMode.Rows.Count; i++)
            {
                string FirstName = ManageMode.Rows[i]["mode_name"].ToString();
                string Path = GlobalClass.GetZjbdxImage_Path() + "/" + ManageMode.Rows[i]["mode_name"].ToString() + ".jpg";

                if (!ZJBDXS.ContainsKey(FirstName))
                {
                    ZJBDXS.Add(FirstName, Path);
                }
            }
        }

        foreach (string StrKey in ZJBDXS.Keys)
        {
            LoadTexture = new WWW("file://" + ZJBDXS[StrKey]);

            yield return LoadTexture;

            if (string.IsNullOrEmpty(LoadTexture.error))
            {
                GameObject go = Instantiate(Resources.Load("DIYProcess/ListUIBase")) as GameObject;
                go.name = StrKey;

                go.GetComponent<RectTransform>().Find("Image").GetComponent<RawImage>().texture = ImageTool.ApplyTextureByTexture(LoadTexture.texture);

                go.GetComponent<RectTransform>().SetParent(ZJBDXList, false);

                go.GetComponent<Toggle>().group = ZJBDXList.GetComponent<ToggleGroup>();

                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

                go.GetComponent<UIEvent>().OnToggleValueChange += ZJBDX_Click;

                yield return null;
            }
        }
    }

    //应用转角波导线
    public void ZJBDX_Apply()
    {
        // Closes the panel, then saves through the same SaveHuaPian_Click that Combination_Apply
        // uses.
        DIYProcessToggle.isOn = false;
        CombinationClass.CmbObject.SaveHuaPian_Click();
    }

    void ZJBDX_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            // Two cameras serve this mode, and both are switched on before the mode is built.
            CombinationClass.CmbObject.IsChangeTexture = true;
            ZJBDXContent.SetActive(true);
            PublicModeClass.UserMode.ZhuanjiaoCamera.gameObject.SetActive(true);
            PublicModeClass.UserMode.BodaxianCamera.gameObject.SetActive(true);
            CombinationClass.CmbObject.CreatCombinationMode(Tog.name);
        }
    }

    //取消转角波导线
    public void ZJBDX_Canel()
    {
        // Teardown matches leaving tab 4 in Tabs_ValueChange, including switching off both
        // cameras.
        DIYProcessToggle.isOn = false;
        ZJBDXContent.SetActive(false);

        for (int i = 0; i < ZJBDXList.childCount; i++)
        {
            Toggle Tog = ZJBDXList.GetChild(i).GetComponent<Toggle>();

            if (Tog.isOn)
            {
                Tog.isOn = false;
            }
        }

        CombinationClass.CmbObject.ClearCombination();
        CombinationClass.CmbObject.IsChangeTexture = false;
        PublicModeClass.UserMode.ZhuanjiaoCamera.gameObject.SetActive(false);
        PublicModeClass.UserMode.BodaxianCamera.gameObject.SetActive(false);
    }

    #endregion

    #region === 拼花状态 ===

    public void PinhuaTabs_ValueChange(TabsController Tabs)
    {
        // The parameter Tabs hides the field Tabs, so Index here is the pinhua sub-tab. Every
        // switch hides the pinhua panel. Switching to sub-tab 1 rebuilds the saved list and
        // unticks the stock list, so no stock entry stays selected.
        PinhuaContent.SetActive(false);

        if (Tabs.Index == 1)
        {
            LoadManageUIList();

            for (int i = 0; i < PinhuaList.childCount; i++)
            {
                Toggle Tog = PinhuaList.GetChild(i).GetComponent<Toggle>();

                if (Tog.isOn)
                {
                    Tog.isOn = false;
                }
            }
        }
    }

    //创建拼花列表
    void CreatPinhuaList()
    {
        if (PinhuaList.childCount == 0)
        {
            StartCoroutine(GetPinhua());
        }
    }

    IEnumerator GetPinhua()
    {
        // Loads the Combination bundle folder into the cache, just as the combination and ZJBDX
        // builders do.
        FileInfo[] Textures = new DirectoryInfo(GlobalClass.GetAssetBunlde_Path() + "/Combination").GetFiles();

        foreach (FileInfo temp in Textures)
        {
            if (!TextureAssetBundles.ContainsKey(temp.Name))
            {
                WWW LoadAsset = new WWW("file://" + GlobalClass.EscapeURL(temp.FullName));
                yield return LoadAsset;

                if (string.IsNullOrEmpty(LoadAsset.error))
                {
                    TextureAssetBundles.Add(temp.Name, LoadAsset.assetBundle);
                }
            }
        }

        Dictionary<string, string> Pinhuas = new Dictionary<string, string>();

        WWW LoadTexture = null;

        // Mode type Pinhua, with images from GetPinhuaImage_Path; the scan is capped at 16 files.
        if (UserDataHelper.GetModeSumByType("Pinhua") == 0 || UserDataHelper.Permissions.Substring(2, 1) == "0")
        {
            FileInfo[] _searchFile = new DirectoryInfo(GlobalClass.GetPinhuaImage_Path()).GetFiles("*.jpg");

            for (int i = 0; i < _searchFile.Length; i++)
            {
                if (i > 15)
                {
                    break;
                }

                string Name = _searchFile[i].Name.Replace(_searchFile[i].Extension, string.Empty);
                string Path = _searchFile[i].FullName;

                if (Pinhuas.ContainsKey(Name) == false)
                {
                    Pinhuas.Add(Name, Path);
                }
            }
        }
        else
        {
            DataTable ManageMode = UserDataHelper.SelectModeByType("Pinhua");

            for (int i = 0; i < ManageMode.Rows.Count; i++)
            {
                string FirstName = ManageMode.Rows[i]["mode_name"].ToString();
                string Path = GlobalClass.GetPinhuaImage_Path() + "/" + ManageMode.Rows[i]["mode_name"].ToString() + ".jpg";

                if (!Pinhuas.ContainsKey(FirstName))
                {
                    Pinhuas.Add(FirstName, Path);
                }
            }
        }

        foreach (string StrKey in Pinhuas.Keys)
        {
            LoadTexture = new WWW("file://" + Pinhuas[StrKey]);

            yield return LoadTexture;

            if (string.IsNullOrEmpty(LoadTexture.error))
            {
                GameObject go = Instantiate(Resources.Load("DIYProcess/ListUIBase")) as GameObject;
                go.name = StrKey;

                go.GetComponent<RectTransform>().Find("Image").GetComponent<RawImage>().texture = ImageTool.ApplyTextureByTexture(LoadTexture.texture);

                go.GetComponent<RectTransform>().SetParent(PinhuaList, false);

                go.GetComponent<Toggle>().group = PinhuaList.GetComponent<ToggleGroup>();

                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

                go.GetComponent<UIEvent>().OnToggleValueChange += Pinhua_Click;
                // New entries start unticked, so nothing is picked until the user chooses.
                go.GetComponent<Toggle>().isOn = false;

                yield return null;
            }
        }

        // Once the list is built, the last request reference is dropped and
        // Resources.UnloadUnusedAssets releases assets nothing refers to any more.
        LoadTexture = null;
        Resources.UnloadUnusedAssets();
    }

    void LoadManageUIList()
    {
        // The saved list is rebuilt from scratch on each call from
        // PinhuaController.UserController.PinhuaList, using each entry's PinhuaObject name and
        // stored Image. It therefore shows saves and deletes made since the last visit.
        GlobalClass.ClearList(ManagePinhuaList);

        for (int i = 0; i < PinhuaController.UserController.PinhuaList.Count; i++)
        {
            GameObject go = Instantiate(Resources.Load("DIYProcess/ListUIBase")) as GameObject;
            go.name = PinhuaController.UserController.PinhuaList[i].PinhuaObject.name;

            go.GetComponent<RectTransform>().Find("Image").GetComponent<RawImage>().texture = PinhuaController.UserController.PinhuaList[i].Image;

            go.GetComponent<RectTransform>().SetParent(ManagePinhuaList, false);

            go.GetComponent<Toggle>().group = ManagePinhuaList.GetComponent<ToggleGroup>();

            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            go.GetComponent<UIEvent>().OnToggleValueChange += ManagePinhua_Click;
            go.GetComponent<Toggle>().isOn = false;
        }
    }

    public void UpdateManagePinhuaImage(string Name, Texture2D Tex)
    {
        // Replaces the thumbnail of the first saved entry with this name; with no match the list
        // is left as it is.
        for (int i = 0; i < ManagePinhuaList.childCount; i++)
        {
            if (ManagePinhuaList.GetChild(i).name == Name)
            {
                ManagePinhuaList.GetChild(i).Find("Image").GetComponent<RawImage>().texture = Tex;
                break;
            }
        }
    }

    public void DeletePinhua(string Name)
    {
        // Destroys the first saved entry with this name. Destroy takes effect at the end of the
        // frame, so childCount still counts the entry until then.
        for (int i = 0; i < ManagePinhuaList.childCount; i++)
        {
            if (ManagePinhuaList.GetChild(i).name == Name)
            {
                Destroy(ManagePinhuaList.GetChild(i).gameObject);
                break;
            }
        }
    }

    //选择拼花
    void Pinhua_Click(Toggle Tog)
    {
        // A stock entry builds a new pinhua through CreatPinHua, while ManagePinhua_Click opens a
        // saved one through ManagePinhuaUI. Both set IsChangeTexture and switch on the pinhua
        // camera.
        if (Tog.isOn)
        {
            PinhuaContent.SetActive(true);
            PinhuaController.UserController.IsChangeTexture = true;
            PinhuaController.UserController.CreatPinHua(Tog.name);
            PublicModeClass.UserMode.PinhuaCamera.gameObject.SetActive(true);
        }
    }

    void ManagePinhua_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            PinhuaContent.SetActive(true);
            PinhuaController.UserController.IsChangeTexture = true;
            PublicModeClass.UserMode.PinhuaCamera.gameObject.SetActive(true);
            // The toggle's name is the saved pinhua's object name, as set by LoadManageUIList.
            PinhuaController.UserController.ManagePinhuaUI(Tog.name);
        }
    }

    public void ShowPinhuaWindows(string Name)
    {
        // Records the request that IShow consumes, then turns on the panel toggle.
        IsShowPinhuaWindows = true;
        PinhuaName = Name;
        DIYProcessToggle.isOn = true;
    }

    /// <summary>
    /// True only inside Pinhua_Apply, where it stops Pinhua_Canel from clearing the pinhua about to
    /// be saved.
    /// </summary>
    bool PinhuaApply;



    //取消拼花
    public void Pinhua_Canel()
    {
        // Closes the panel, unticks both lists, hides the panel and camera, and stops texture
        // routing. The pinhua itself is cleared unless PinhuaApply is set.
        DIYProcessToggle.isOn = false;

        for (int i = 0; i < PinhuaList.childCount; i++)
        {
            Toggle Tog = PinhuaList.GetChild(i).GetComponent<Toggle>();

            if (Tog.isOn)
            {
                Tog.isOn = false;
            }
        }

        for (int i = 0; i < ManagePinhuaList.childCount; i++)
        {
            Toggle Tog = ManagePinhuaList.GetChild(i).GetComponent<Toggle>();

            if (Tog.isOn)
            {
                Tog.isOn = false;
            }
        }

        PinhuaContent.SetActive(false);

        if (PinhuaApply == false)
        {
            PinhuaController.UserController.ClearPinhua();
        }

        PublicModeClass.UserMode.PinhuaCamera.gameObject.SetActive(false);
        PinhuaController.UserController.IsChangeTexture = false;
    }

    public void Pinhua_Apply()
    {
        // Order matters. Cancel runs with the flag set so the teardown keeps the pinhua; the flag
        // is then reset so later cancels clear again; only after that is the pinhua saved.
        PinhuaApply = true;
        Pinhua_Canel();
        PinhuaApply = false;

        PinhuaController.UserController.SavePinhua();
    }

    public void Pinhua_Delete()
    {
        // Pinhua_Canel runs with PinhuaApply false, so ClearPinhua runs. The UI object is then
        // destroyed and its reference nulled before DeletePinhua, and unused assets are released
        // at the end.
        Pinhua_Canel();

        Destroy(PinhuaController.UserController.UIPinhua);

        PinhuaController.UserController.UIPinhua = null;

        PinhuaController.UserController.DeletePinhua();

        Resources.UnloadUnusedAssets();
    }

    #endregion

    #region === 模块权限检查 ===

    public void DIYModeShow(GameObject go)
    {
        // When the third character of Permissions is "0", a message box offers to open
        // GlobalClass.UpdateUrl on Ok and no list is touched. Otherwise DIYModeView.Show gets a
        // callback that picks a list by the name of go, clears it and rebuilds it. Clearing
        // matters because the create methods skip lists that already have children; names outside
        // the five cases do nothing.
        if (UserDataHelper.Permissions.Substring(2, 1) == "0")
        {
            UguiMessageBox.Show("提示", "您的账号没有该功能权限，是否获取权限？", UguiMessageButtonStyle.OkAndCanel, (UguiMessageButton Ubtn) =>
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
                switch (go.name)
                {
                    case "Convention":
                        GlobalClass.ClearList(ConventionList);
                        CreatConventionList();
                        break;
                    case "Irregular":
                        GlobalClass.ClearList(IrregularList);
                        CreatIrregularList();
                        break;
                    case "Combination":
                        GlobalClass.ClearList(CombinationList);
                        CreatCombinationList();
                        break;
                    case "ZJBDX":
                        GlobalClass.ClearList(ZJBDXList);
                        CreatZJBDXList();
                        break;
                    case "Pinhua":
                        GlobalClass.ClearList(PinhuaList);
                        CreatPinhuaList();
                        break;
                }
            });
        }
    }

    #endregion
}

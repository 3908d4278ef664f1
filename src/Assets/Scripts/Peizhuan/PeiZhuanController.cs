/*
 * Builds a browse-and-filter screen for scene listings and keeps the listed scenes in step with
 * the filters the user picks. At start it turns the scene-type XML nodes into toggle buttons,
 * sorting them into category lists by their parentid. Toggle handlers write shared filter fields
 * (FunctionSpace, SpaceStyle, ProductCate, City, House, Sort, LoadState, SceneType, IsVR), and
 * most of them then call LoadSceneList. LoadSceneList queries DataHelper, keeps rows by download
 * or favourite state, wraps each row in a SceneData and hands the list to SPage. SetType is raised
 * while the code itself flips toggles, so the handlers skip their own reloads and one explicit
 * reload runs afterwards. Text search first tries to match category names before it falls back to
 * a full-text query, and a coroutine queues downloads for every scene on a worker thread.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Data;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;

public class PeiZhuanController : MonoBehaviour
{
    /// <summary>
    /// Receives each rebuilt item list through SetItems, after its Type has been set to the load
    /// state that produced the list.
    /// </summary>
    public ScenePage SPage;
    public RectTransform FilterPanel;
    public GameObject FilterBlocker;
    /// <summary>
    /// True while the filter panel's slide tween runs. Show and Hide return early while it is set,
    /// so a second tap cannot start a competing tween.
    /// </summary>
    bool AnimPlay;
    [Header("空间分类列表")]
    public RectTransform FunctionList;
    /// <summary>
    /// The three lists ending in 2 mirror FunctionList, SpaceStyleList and ProductCateList for
    /// SceneTypePanel2. They receive only the nodes with parentid 0, 1 and 2.
    /// </summary>
    public RectTransform FunctionList2;
    public RectTransform SpaceStyleList;
    public RectTransform SpaceStyleList2;
    public RectTransform ProductCateList;
    public RectTransform ProductCateList2;
    public RectTransform StateList;
    [Header("户型分类列表")]
    public RectTransform HuXingList;
    public RectTransform HXStyleList;
    public RectTransform HXStateList;
    [Header("楼盘分类列表")]
    public RectTransform CityList;
    public RectTransform HouseList;
    public RectTransform HouseStateList;
    [Header("排序按钮列表")]
    public RectTransform ExtraList;
    public Toggle VRToggle;
    /// <summary>
    /// Passed to the query as the VR filter. Every tab switch resets it to false, and Favorites
    /// mode forces it off.
    /// </summary>
    bool IsVR;
    public TabsController Tabs;
    public GameObject SceneTypePanel1;
    public GameObject SceneTypePanel2;
    /// <summary>
    /// Each filter field holds the name of the selected toggle, which is either a node id or "all".
    /// TilteChange looks up a child with that name, so the value must match an existing child of
    /// the matching list.
    /// </summary>
    string FunctionSpace = "all";
    string SpaceStyle = "all";
    string ProductCate = "all";
    /// <summary>
    /// City and House are only read on tabs 1 and 2. There LoadSceneList folds them into
    /// ProductCate as "city-house".
    /// </summary>
    string House = "all";
    string City = "all";
    private string Sort = "New";
    /// <summary>
    /// One of "AllScene", "DownLoad", "NoDownLoad" or "Favorites". Any other value matches no case,
    /// so SPage receives an empty list.
    /// </summary>
    string LoadState = "AllScene";
    /// <summary>
    /// "0" or "1", set by ChangeSceneType. It decides which panel is shown and is forwarded to
    /// every DataHelper query.
    /// </summary>
    string SceneType = "0";
    [Header("搜索属性")]
    public InputField SelectTextBox;
    /// <summary>
    /// The last search text handled. SelectScene compares against it so that an unchanged input
    /// does not query again.
    /// </summary>
    string SelectText = string.Empty;
    public static AssetBundle SceneTemp;
    /// <summary>
    /// While true, the toggle handlers record their value but do not reload. It is raised around
    /// code that changes several toggles at once.
    /// </summary>
    bool SetType;
    public Text Title;
    /// <summary>
    /// Each dictionary maps a category display name to its node id. They are filled once in
    /// LoadSceneType, and KeywordPress scans them to turn search text into filter ids.
    /// </summary>
    Dictionary<string,string> FunctionDictionary = new Dictionary<string, string>();
    Dictionary<string,string> SpaceDictionary = new Dictionary<string, string>();
    Dictionary<string,string> ProductDictionary = new Dictionary<string, string>();
    Dictionary<string, string> HuXingDictionary = new Dictionary<string, string>();
    Dictionary<string, string> HXStyleDictionary = new Dictionary<string, string>();
    Dictionary<string, string> CityDictionary = new Dictionary<string, string>();
    Dictionary<string, string> HouseDictionary = new Dictionary<string, string>();
    /// <summary>
    /// Builds the menus and the first list, then unloads unused resources and forces a garbage
    /// collection.
    /// </summary>
    void Start()
    {
        LoadSceneType();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    /// <summary>
    /// 加载场景类型菜单
    /// </summary>
    void LoadSceneType()
    {
        //加载数据库
        if (GlobalClass.SceneTypeNodes == null)
            GlobalClass.GetSceneType();


        // One prefab is loaded and reused for every toggle. The House "all" entry is created first
        // so it becomes child 0 of HouseList, which Tabs_ValueChange selects. It starts on and
        // non-interactable, so it cannot be clicked off.
        UnityEngine.Object Prefab_Obj = Resources.Load("Peizhuan/TypeBase");
        GameObject OBJ = Instantiate(Prefab_Obj) as GameObject;
        OBJ.name = "all";
        OBJ.transform.Find("Label").GetComponent<Text>().text = "全部";
        OBJ.GetComponent<Toggle>().isOn = true;
        OBJ.GetComponent<Toggle>().interactable = false;
        OBJ.GetComponent<Toggle>().group = HouseList.GetComponent<ToggleGroup>();
        OBJ.GetComponent<UIEvent>().OnToggleValueChange += HouseChange;
        OBJ.transform.SetParent(HouseList, false);
        // First pass, one toggle per node, routed by parentid: 0 to FunctionList, 1 to
        // SpaceStyleList, 2 to ProductCateList, 5 to HuXingList, 6 to HXStyleList, 7 to CityList,
        // and anything else to HouseList. The toggle is named after the node id, and that name is
        // what the handlers copy into the filter fields. For example, id "12" with parentid "7"
        // becomes toggle "12" in CityList.
        for (int i = 0; i < GlobalClass.SceneTypeNodes.Count; i++)
        {
            XmlNode node = GlobalClass.SceneTypeNodes[i];
            GameObject Obj = Instantiate(Prefab_Obj) as GameObject;
            Obj.name = node.Attributes["id"].Value;
            Obj.transform.Find("Label").GetComponent<Text>().text = node.Attributes["name"].Value;
            Obj.GetComponent<Toggle>().isOn = false;
            Obj.GetComponent<Toggle>().interactable = true;
            //功能
            if (node.Attributes["parentid"].Value == "0")
            {
                Obj.GetComponent<Toggle>().group = FunctionList.GetComponent<ToggleGroup>();
                Obj.GetComponent<UIEvent>().OnToggleValueChange += FunctionSpaceChange;
                Obj.transform.SetParent(FunctionList, false);
                // The ContainsKey check keeps the first id when two nodes share a name, because
                // Dictionary.Add would throw on a duplicate key.
                if (!FunctionDictionary.ContainsKey(node.Attributes["name"].Value))
                {
                    FunctionDictionary.Add(node.Attributes["name"].Value, node.Attributes["id"].Value);
                }
            }
            //风格
            else if (node.Attributes["parentid"].Value == "1")
            {
                Obj.GetComponent<Toggle>().group = SpaceStyleList.GetComponent<ToggleGroup>();
                Obj.GetComponent<UIEvent>().OnToggleValueChange += SpaceStyleChange;
                Obj.transform.SetParent(SpaceStyleList, false);
                if (!SpaceDictionary.ContainsKey(node.Attributes["name"].Value))
                {
                    SpaceDictionary.Add(node.Attributes["name"].Value, node.Attributes["id"].Value);
                }
            }
            //产品
            else if (node.Attributes["parentid"].Value == "2")
            {
                Obj.GetComponent<Toggle>().group = ProductCateList.GetComponent<ToggleGroup>();
                Obj.GetComponent<UIEvent>().OnToggleValueChange += ProductCateChange;
                Obj.transform.SetParent(ProductCateList, false);
                if (!ProductDictionary.ContainsKey(node.Attributes["name"].Value))
                {
                    ProductDictionary.Add(node.Attributes["name"].Value, node.Attributes["id"].Value);
                }
            }
            else if (node.Attributes["parentid"].Value == "5")
            {
                // HuXing and HXStyle toggles reuse FunctionSpaceChange and SpaceStyleChange, so
                // tab 1 writes the same FunctionSpace and SpaceStyle fields as tab 0.
                Obj.GetComponent<Toggle>().group = HuXingList.GetComponent<ToggleGroup>();
                Obj.GetComponent<UIEvent>().OnToggleValueChange += FunctionSpaceChange;
                Obj.transform.SetParent(HuXingList, false);
                if (!HuXingDictionary.ContainsKey(node.Attributes["name"].Value))
                {
                    HuXingDictionary.Add(node.Attributes["name"].Value, node.Attributes["id"].Value);
                }
            }
            else if (node.Attributes["parentid"].Value == "6")
            {
                Obj.GetComponent<Toggle>().group = HXStyleList.GetComponent<ToggleGroup>();
                Obj.GetComponent<UIEvent>().OnToggleValueChange += SpaceStyleChange;
                Obj.transform.SetParent(HXStyleList, false);
                if (!HXStyleDictionary.ContainsKey(node.Attributes["name"].Value))
                {
                    HXStyleDictionary.Add(node.Attributes["name"].Value, node.Attributes["id"].Value);
                }
            }
            else if (node.Attributes["parentid"].Value == "7")
            {
                Obj.GetComponent<Toggle>().group = CityList.GetComponent<ToggleGroup>();
                Obj.GetComponent<UIEvent>().OnToggleValueChange += City_ValueChange;
                Obj.transform.SetParent(CityList, false);
                if (!CityDictionary.ContainsKey(node.Attributes["name"].Value))
                {
                    CityDictionary.Add(node.Attributes["name"].Value, node.Attributes["id"].Value);
                }
            }
            else
            {
                // Nodes whose parentid is none of the category values land here. City_ValueChange
                // later narrows this list to the nodes whose parentid equals the chosen city id.
                Obj.GetComponent<Toggle>().group = HouseList.GetComponent<ToggleGroup>();
                Obj.GetComponent<UIEvent>().OnToggleValueChange += HouseChange;
                Obj.transform.SetParent(HouseList, false);
                if (!HouseDictionary.ContainsKey(node.Attributes["name"].Value))
                {
                    HouseDictionary.Add(node.Attributes["name"].Value, node.Attributes["id"].Value);
                }
            }



        }
        // Second pass, separate toggle instances for SceneTypePanel2, only for parentids 0, 1 and
        // 2. The dictionaries are left alone here because the first pass already filled them.
        for (int i = 0; i < GlobalClass.SceneTypeNodes.Count; i++)
        {
            XmlNode node = GlobalClass.SceneTypeNodes[i];
            if (node.Attributes["parentid"].Value == "0" || node.Attributes["parentid"].Value == "1" || node.Attributes["parentid"].Value == "2")
            {
                GameObject Obj = Instantiate(Prefab_Obj) as GameObject;
                Obj.name = node.Attributes["id"].Value;
                Obj.transform.Find("Label").GetComponent<Text>().text = node.Attributes["name"].Value;
                Obj.GetComponent<Toggle>().isOn = false;
                Obj.GetComponent<Toggle>().interactable = true;
                //功能
                if (node.Attributes["parentid"].Value == "0")
                {
                    Obj.GetComponent<Toggle>().group = FunctionList2.GetComponent<ToggleGroup>();
                    Obj.GetComponent<UIEvent>().OnToggleValueChange += FunctionSpaceChange;
                    Obj.transform.SetParent(FunctionList2, false);
                }
                //风格
                else if (node.Attributes["parentid"].Value == "1")
                {
                    Obj.GetComponent<Toggle>().group = SpaceStyleList2.GetComponent<ToggleGroup>();
                    Obj.GetComponent<UIEvent>().OnToggleValueChange += SpaceStyleChange;
                    Obj.transform.SetParent(SpaceStyleList2, false);

                }
                //产品
                else if (node.Attributes["parentid"].Value == "2")
                {
                    Obj.GetComponent<Toggle>().group = ProductCateList2.GetComponent<ToggleGroup>();
                    Obj.GetComponent<UIEvent>().OnToggleValueChange += ProductCateChange;
                    Obj.transform.SetParent(ProductCateList2, false);
                }
            }
        }
        // Runs after every list exists, because LoadSceneList calls TilteChange, which finds the
        // selected toggles by name.
        LoadSceneList();
    }
    /// <summary>
    /// Rebuilds HouseList for the chosen city and reloads. Unlike the other handlers, it does not
    /// check SetType, so it reloads whenever a city toggle turns on.
    /// </summary>
    public void City_ValueChange(Toggle Tog)
    {
        // The selected toggle becomes non-interactable so a group always keeps one item on. A
        // toggle that turns off becomes clickable again.
        Tog.interactable = !Tog.isOn;
        if (Tog.isOn)
        {
            City = Tog.name;
            // House is reset to "all" together with the rebuilt list, because the previously
            // chosen house toggle no longer exists.
            GlobalClass.ClearList(HouseList);
            UnityEngine.Object Prefab_Obj = Resources.Load("Peizhuan/TypeBase");
            GameObject OBJ = Instantiate(Prefab_Obj) as GameObject;
            OBJ.name = "all";
            OBJ.transform.Find("Label").GetComponent<Text>().text = "全部";
            OBJ.GetComponent<Toggle>().isOn = true;
            OBJ.GetComponent<Toggle>().interactable = false;
            House = "all";
            OBJ.GetComponent<Toggle>().group = HouseList.GetComponent<ToggleGroup>();
            OBJ.GetComponent<UIEvent>().OnToggleValueChange += HouseChange;
            OBJ.transform.SetParent(HouseList, false);
            for (int i = 0; i < GlobalClass.SceneTypeNodes.Count; i++)
            {
                XmlNode node = GlobalClass.SceneTypeNodes[i];
                bool Show = false;
                string PID = node.Attributes["parentid"].Value;
                // For "all", a node is shown if its parentid is not a category parent (0, 1, 2, 5,
                // 6, 7). Otherwise a node is shown only if its parentid equals the city id. For
                // example, city "12" shows only nodes with parentid "12".
                if (Tog.name == "all")
                {
                    if (PID != "0" && PID != "1" && PID != "2" && PID != "5" && PID != "6"&&PID!="7")
                    {
                        Show = true;
                    }
                }
                else
                {
                    if (Tog.name == PID)
                    {
                        Show = true;
                    }
                }
                if (Show)
                {
                    GameObject Obj = Instantiate(Prefab_Obj) as GameObject;
                    Obj.name = node.Attributes["id"].Value;
                    Obj.transform.Find("Label").GetComponent<Text>().text = node.Attributes["name"].Value;
                    Obj.GetComponent<Toggle>().isOn = false;
                    Obj.GetComponent<Toggle>().interactable = true;
                    Obj.GetComponent<Toggle>().group = HouseList.GetComponent<ToggleGroup>();
                    Obj.GetComponent<UIEvent>().OnToggleValueChange += HouseChange;
                    Obj.transform.SetParent(HouseList, false);
                }
            }
            // Resizes the list container to fit the new number of children.
            ListSwitch.AdjustSize(HouseList);
            LoadSceneList();
        }
    }
    /// <summary>
    /// 切换场景类型
    /// </summary>
    /// <param name="Tog"></param>
    public void ChangeSceneType(Toggle Tog)
    {
        Tog.interactable = !Tog.isOn;
        if (Tog.isOn)
        {
            // The toggle name is the scene type, "0" or "1". It shows one panel, then re-reads the
            // filter fields from that panel's currently selected toggles, because the other panel
            // may have overwritten them.
            SceneType = Tog.name;
            switch (Tog.name)
            {
                //空间
                case "0":
                    SceneTypePanel1.SetActive(true);
                    SceneTypePanel2.SetActive(false);
                    // On panel 1 the lists read depend on the tab. Tab 1 reads the HuXing lists
                    // into FunctionSpace and SpaceStyle, and tab 2 has no case, so the fields keep
                    // their prior values. If no toggle in a list is on, the field also keeps its
                    // previous value.
                    switch (Tabs.Index)
                    {
                        case 0:
                            for (int i = 0; i < FunctionList.childCount; i++)
                            {
                                Toggle tog = FunctionList.GetChild(i).GetComponent<Toggle>();
                                if (tog.isOn)
                                {
                                    FunctionSpace = tog.name;
                                }
                            }

                            for (int i = 0; i < SpaceStyleList.childCount; i++)
                            {
                                Toggle tog = SpaceStyleList.GetChild(i).GetComponent<Toggle>();
                                if (tog.isOn)
                                {
                                    SpaceStyle = tog.name;
                                }
                            }
                            for (int i = 0; i < ProductCateList.childCount; i++)
                            {
                                Toggle tog = ProductCateList.GetChild(i).GetComponent<Toggle>();
                                if (tog.isOn)
                                {
                                    ProductCate = tog.name;
                                }
                            }

                            break;
                        case 1:
                            //户型
                            for (int i = 0; i < HuXingList.childCount; i++)
                            {
                                Toggle tog = HuXingList.GetChild(i).GetComponent<Toggle>();
                                if (tog.isOn)
                                {
                                    FunctionSpace = tog.name;
                                }
                            }
                            for (int i = 0; i < HXStyleList.childCount; i++)
                            {
                                Toggle tog = HXStyleList.GetChild(i).GetComponent<Toggle>();
                                if (tog.isOn)
                                {
                                    SpaceStyle = tog.name;
                                }
                            }
                            break;
                    }
                    break;
                case "1":
                    SceneTypePanel1.SetActive(false);
                    SceneTypePanel2.SetActive(true);
                    // Panel 2 reads the mirror lists for all three fields whatever the current tab
                    // is.
                    for (int i = 0; i < FunctionList2.childCount; i++)
                    {
                        Toggle tog = FunctionList2.GetChild(i).GetComponent<Toggle>();
                        if (tog.isOn)
                        {
                            FunctionSpace = tog.name;
                        }
                    }

                    for (int i = 0; i < SpaceStyleList2.childCount; i++)
                    {
                        Toggle tog = SpaceStyleList2.GetChild(i).GetComponent<Toggle>();
                        if (tog.isOn)
                        {
                            SpaceStyle = tog.name;
                        }
                    }
                    for (int i = 0; i < ProductCateList2.childCount; i++)
                    {
                        Toggle tog = ProductCateList2.GetChild(i).GetComponent<Toggle>();
                        if (tog.isOn)
                        {
                            ProductCate = tog.name;
                        }
                    }
                    break;
            }
            LoadSceneList();
        }
    }
    /// <summary>
    /// 选项卡
    /// </summary>
    public void Tabs_ValueChange()
    {
        // SetType stops each toggle reset below from triggering its own reload, so only the single
        // LoadSceneList at the end queries the data.
        SetType = true;
        switch (Tabs.Index)
        {
            // Each case resets the filter fields and turns on the first child of each list on that
            // tab. The search placeholder text follows the tab.
            case 0:
                FunctionSpace = "all";
                SpaceStyle = "all";
                ProductCate = "all";
                Sort = "New";
                LoadState = "AllScene";
                IsVR = false;
                // Only tab 0 turns the VR toggle off visually. The other tabs clear IsVR alone.
                VRToggle.isOn = false;
                StateList.GetChild(0).GetComponent<Toggle>().isOn = true;
                FunctionList.GetChild(0).GetComponent<Toggle>().isOn = true;
                SpaceStyleList.GetChild(0).GetComponent<Toggle>().isOn = true;
                ProductCateList.GetChild(0).GetComponent<Toggle>().isOn = true;
                SelectTextBox.placeholder.GetComponent<Text>().text = "请输入要搜索的单间";
                break;
            case 1:
                FunctionSpace = "all";
                SpaceStyle = "all";
                ProductCate = "all";
                // Tab 1 clears City and House, so the code LoadSceneList builds from them falls
                // back to "all".
                City = "all";
                House = "all";
                Sort = "New";
                LoadState = "AllScene";
                IsVR = false;
                HXStateList.GetChild(0).GetComponent<Toggle>().isOn = true;
                HuXingList.GetChild(0).GetComponent<Toggle>().isOn = true;
                HXStyleList.GetChild(0).GetComponent<Toggle>().isOn = true;
                SelectTextBox.placeholder.GetComponent<Text>().text = "请输入要搜索的户型";
                break;
            case 2:
                FunctionSpace = "all";
                SpaceStyle = "all";
                ProductCate = "all";
                Sort = "New";
                LoadState = "AllScene";
                IsVR = false;
                // Tab 2 does not clear City or House directly. It selects the first city toggle,
                // which goes through City_ValueChange to reset House and rebuild HouseList.
                CityList.GetChild(0).GetComponent<Toggle>().isOn = true;
                HouseList.GetChild(0).GetComponent<Toggle>().isOn = true;
                SelectTextBox.placeholder.GetComponent<Text>().text = "请输入要搜索的户型";
                break;
        }
        LoadSceneList();
        SetType = false;
    }
    #region 筛选面板
    /// <summary>
    /// 显示筛选面板
    /// </summary>
    public void ShowFilterPanel()
    {
        // Ignored while a slide is still running, so the panel never receives two tweens at once.
        if (AnimPlay)
            return;
        AnimPlay = true;
        FilterPanel.gameObject.SetActive(true);
        FilterBlocker.SetActive(true);
        // Slides the panel's anchored x to 45 minus its width over 0.3 s. For a width of 400 the
        // target is -355. Hiding slides it back to 45.
        FilterPanel.DOAnchorPosX(-FilterPanel.sizeDelta.x + 45, 0.3f).OnComplete(() =>
        {
            AnimPlay = false;
        });

    }
    /// <summary>
    /// 隐藏筛选面板
    /// </summary>
    public void HideFilterPanel()
    {
        if (AnimPlay)
            return;

        AnimPlay = true;

        FilterPanel.DOAnchorPosX(45, 0.3f).OnComplete(() =>
        {
            AnimPlay = false;
            // The blocker and panel are deactivated only in OnComplete, so the panel stays visible
            // while it slides out.
            FilterBlocker.SetActive(false);
            FilterPanel.gameObject.SetActive(false);
        });

    }
    #endregion
    /// <summary>
    /// 在搜索框输入
    /// </summary>
    /// <param name="InputText"></param>
    public void SelectScene(InputField InputText)
    {
        // Reacts only when the text differs from the last handled value. Clearing the box reloads
        // the filtered list, and any other text runs a search.
        if (InputText.text != SelectText)
        {
            SelectText = InputText.text;
            //关键词
            if(SelectText == string.Empty)
            {
                LoadSceneList();
            }
            else
            {
                SelectSceneList(SelectText);
            }
        }
    }
    /// <summary>
    /// Keyword matching wins first. If no category name is found in the text, it runs a full-text
    /// query instead. That query takes only the text, Sort and a type flag, so the category filters
    /// are not applied, but LoadState still filters the rows.
    /// </summary>
    void SelectSceneList(string text)
    {
        SelectText = text;
        if (!KeywordPress(text,Tabs.Index))
        {
            ArrayList TempList;
            TempList = new ArrayList();
            string SelectType = "0";
            // Tabs 1 and 2 search with type "1", the same flag LoadSceneList uses for those tabs.
            if (Tabs.Index == 1||Tabs.Index==2)
            {
                SelectType = "1";
            }
            DataTable DT = DataHelper.SelectSceneByText(text, Sort, SelectType);
            switch (LoadState)
            {
                case "AllScene":
                    if (SelectType == "0")
                        VRToggle.gameObject.SetActive(true);
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        AddSceneInformation(TempList, DT.Rows[i]);
                    }
                    break;
                case "DownLoad":
                    if (SelectType == "0")
                        VRToggle.gameObject.SetActive(true);
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        // DownLoad keeps rows whose scene_path file exists under the app file
                        // path, and NoDownLoad keeps the rest.
                        if (File.Exists(GlobalClass.GetApp_FilePath() + "/" + DT.Rows[i]["scene_path"].ToString()))
                        {
                            AddSceneInformation(TempList, DT.Rows[i]);
                        }
                    }
                    break;
                case "NoDownLoad":
                    if (SelectType == "0")
                        VRToggle.gameObject.SetActive(true);
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        if (!File.Exists(GlobalClass.GetApp_FilePath() + "/" + DT.Rows[i]["scene_path"].ToString()))
                        {
                            AddSceneInformation(TempList, DT.Rows[i]);
                        }
                    }
                    break;
                case "Favorites":
                    if (SelectType == "0")
                    {
                        // Favorites hides the VR toggle and turns it off under SetType, so
                        // VRChange records the change without reloading.
                        SetType = true;
                        VRToggle.isOn = false;
                        VRToggle.gameObject.SetActive(false);
                        SetType = false;
                    }
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        // Keeps only rows whose id is a key in
                        // SceneFavorites.Init.FavoritesScenes.
                        if (SceneFavorites.Init.FavoritesScenes.ContainsKey(DT.Rows[i]["id"].ToString()))
                        {
                            AddSceneInformation(TempList, DT.Rows[i]);
                        }
                    }
                    break;
            }
            SPage.Type = LoadState;
            SPage.SetItems(TempList);
        }
    }
    /// <summary>
    /// 搜索关键词
    /// </summary>
    /// <param name="InputText"></param>
    bool KeywordPress(string InputText,int Index)
    {
        bool deal = false;
        if(Index==0)
        {
            //查询
            string FunctionID = "all";
            string SpaceID = "all";
            string ProductID = "all";
            // In each dictionary, the first name contained in the input wins, in the dictionary's
            // enumeration order. Fields with no match stay "all". If every field stays "all", the
            // method returns false and the caller does a text search.
            foreach(string str in FunctionDictionary.Keys)
            {
                if(InputText.Contains(str))
                {
                    FunctionID = FunctionDictionary[str];
                    break;
                }
            }
            foreach (string str in SpaceDictionary.Keys)
            {
                if (InputText.Contains(str))
                {
                    SpaceID = SpaceDictionary[str];
                    break;
                }
            }
            foreach (string str in ProductDictionary.Keys)
            {
                if (InputText.Contains(str))
                {
                    ProductID = ProductDictionary[str];
                    break;
                }
            }
            Debug.Log(FunctionID+":"+SpaceID+":"+ProductID);
            if(!((FunctionID=="all")&&(SpaceID=="all")&&(ProductID == "all")))
            {
                //查询
                var TempList = new ArrayList();
                // This query fixes VR to false and sort to "New", skips the LoadState filter and
                // sets SPage.Type to "AllScene", whatever the current selections are. The function
                // id is passed first, so a match on function id "3" alone queries ("3", "all",
                // "all").
                DataTable DT = DataHelper.SelectSceneByTypeAndStyle(FunctionID, SpaceID, ProductID, false, "New","0",SceneType);
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    AddSceneInformation(TempList, DT.Rows[i]);
                }
                Debug.Log(DT.Rows.Count);
                SPage.Type = "AllScene";
                SPage.SetItems(TempList);
                deal = true;
            }
        }
        else if (Index == 1)
        {
            //查询
            string HuXingID = "all";
            string HXStyleID = "all";
            foreach (string str in HuXingDictionary.Keys)
            {
                if (InputText.Contains(str))
                {
                    HuXingID = HuXingDictionary[str];
                    break;
                }
            }
            foreach (string str in HXStyleDictionary.Keys)
            {
                if (InputText.Contains(str))
                {
                    HXStyleID = HXStyleDictionary[str];
                    break;
                }
            }
            if (!((HuXingID == "all") && (HXStyleID == "all")))
            {
                //查询
                var TempList = new ArrayList();
                // HuXing and HXStyle ids take the FunctionSpace and SpaceStyle positions, with
                // type "1", matching how tab 1 toggles feed LoadSceneList.
                DataTable DT = DataHelper.SelectSceneByTypeAndStyle(HuXingID, HXStyleID, "all", false, "New", "1",SceneType);
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    AddSceneInformation(TempList, DT.Rows[i]);
                }
                Debug.Log(DT.Rows.Count);
                SPage.Type = "AllScene";
                SPage.SetItems(TempList);
                deal = true;
            }
        }
        else if (Index == 2)
        {
            //查询
            string CityID = "all";
            string HouseID = "all";
            foreach (string str in CityDictionary.Keys)
            {
                if (InputText.Contains(str))
                {
                    CityID = CityDictionary[str];
                    break;
                }
            }
            foreach (string str in HouseDictionary.Keys)
            {
                if (InputText.Contains(str))
                {
                    HouseID = HouseDictionary[str];
                    break;
                }
            }
            if (!((CityID == "all") && (HouseID == "all")))
            {
                // Builds the same city-house code as LoadSceneList, leaving a side empty when it
                // is "all". City "12" alone gives "12-", house "40" alone gives "-40", and both
                // give "12-40". The code goes in the ProductCate position.
                string NewProID = string.Empty;
                if (CityID == "all")
                {
                    NewProID = "-" + HouseID;
                }
                else if (HouseID == "all")
                {
                    NewProID = CityID + "-";
                }
                else
                {
                    NewProID = CityID + "-" + HouseID;
                }
                //查询
                var TempList = new ArrayList();
                DataTable DT = DataHelper.SelectSceneByTypeAndStyle("all", "all", NewProID, false, "New", "1",SceneType);
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    AddSceneInformation(TempList, DT.Rows[i]);
                }
                Debug.Log(DT.Rows.Count);
                SPage.Type = "AllScene";
                SPage.SetItems(TempList);
                deal = true;
            }
        }
        return deal;
    }
    /// <summary>
    /// VR特性变换
    /// </summary>
    /// <param name="Tog"></param>
    public void VRChange(Toggle Tog)
    {
        // Darkens the toggle's normal colour when on and sets it to grey (100/255 per channel)
        // when off, then stores the state and reloads unless SetType is raised.
        if (Tog.isOn)
        {
            Tog.GetComponent<ColorAnim>().NormalColor = Color.black;
        }
        else
        {
            Tog.GetComponent<ColorAnim>().NormalColor = new Color(100 / 255.0f, 100 / 255.0f, 100 / 255.0f, 1.0f);
        }
        IsVR = Tog.isOn;
        if (!SetType)
        {
            LoadSceneList();
        }
    }

    /// <summary>
    /// The toggle name is used directly as the sort key passed to DataHelper.
    /// </summary>
    public void SortChange(Toggle Tog)
    {
        if (Tog.isOn)
        {
            Tog.interactable = false;
            Sort = Tog.name;
            if (!SetType)
            {
                LoadSceneList();
            }
        }
        else
        {
            Tog.interactable = true;
        }
    }
    /// <summary>
    /// 帮助
    /// </summary>
    public void Help_Click()
    {
        HelpController.HelpShow("PeizhuanHelp");
    }
    /// <summary>
    /// 标题修改
    /// </summary>
    void TilteChange()
    {
        if (SceneTypePanel1.activeSelf)
        {
            switch (Tabs.Index)
            {
                case 0:
                    string fun = FunctionList.Find(FunctionSpace + "/Label").GetComponent<Text>().text;
                    string space = SpaceStyleList.Find(SpaceStyle + "/Label").GetComponent<Text>().text;
                    string product = ProductCateList.Find(ProductCate + "/Label").GetComponent<Text>().text;
                    Title.text = fun + "-" + space + "-" + product;
                    break;
                case 1:
                    string huxing = HuXingList.Find(FunctionSpace + "/Label").GetComponent<Text>().text;
                    string style = HXStyleList.Find(SpaceStyle + "/Label").GetComponent<Text>().text;
                    Title.text = huxing + "-" + style;
                    break;
                case 2:
                    string city = CityList.Find(City + "/Label").GetComponent<Text>().text;
                    string house = HouseList.Find(House+"/Label").GetComponent<Text>().text;
                    Title.text = city + "-" + house;
                    break;
            }
        }
        else
        {
            string fun = FunctionList2.Find(FunctionSpace + "/Label").GetComponent<Text>().text;
            string space = SpaceStyleList2.Find(SpaceStyle + "/Label").GetComponent<Text>().text;
            string product = ProductCateList2.Find(ProductCate + "/Label").GetComponent<Text>().text;
            Title.text = fun + "-" + space + "-" + product;
        }
    }
    /// <summary>
    /// 功能空间列表变化
    /// </summary>
    /// <param name="Tog"></param>
    public void FunctionSpaceChange(Toggle Tog)
    {
        // Tab 0 function toggles, tab 1 HuXing toggles and panel 2 function toggles all share this
        // handler. The last one turned on sets FunctionSpace.
        if (Tog.isOn)
        {
            Tog.interactable = false;
            FunctionSpace = Tog.name;
            if (!SetType)
            {
                LoadSceneList();
            }
        }
        else
        {
            Tog.interactable = true;
        }
    }
    /// <summary>
    /// 风格列表变化
    /// </summary>
    /// <param name="Tog"></param>
    public void SpaceStyleChange(Toggle Tog)
    {
        if (Tog.isOn)
        {
            Tog.interactable = false;
            SpaceStyle = Tog.name;
            if (!SetType)
            {
                LoadSceneList();
            }
        }
        else
        {
            Tog.interactable = true;
        }
    }
    /// <summary>
    /// 产品类型变化
    /// </summary>
    /// <param name="Tog"></param>
    public void ProductCateChange(Toggle Tog)
    {
        if (Tog.isOn)
        {
            Tog.interactable = false;
            ProductCate = Tog.name;
            if (!SetType)
            {
                LoadSceneList();
            }
        }
        else
        {
            Tog.interactable = true;
        }
    }

    /// <summary>
    /// Same pattern as City_ValueChange, but it respects SetType. Rebuilding HouseList and creating
    /// its "all" toggle in code both feed this handler.
    /// </summary>
    void HouseChange(Toggle Tog)
    {
        Tog.interactable = !Tog.isOn;
        if (Tog.isOn)
        {
            House = Tog.name;
            if (!SetType)
            {
                LoadSceneList();
            }
        }
    }

    /// <summary>
    /// 加载状态切换(收藏,下载,已下载,未下载)
    /// </summary>
    /// <param name="Tog"></param>
    public void LoadStateChange(Toggle Tog)
    {
        // The toggle name becomes LoadState, so the state toggles must be named after the four
        // cases handled in LoadSceneList.
        if (Tog.isOn)
        {
            Tog.interactable = false;
            LoadState = Tog.name;
            if (!SetType)
            {
                Debug.Log(Tog.name);
                LoadSceneList();
            }
        }
        else
        {
            Tog.interactable = true;
        }
    }
    /// <summary>
    /// 加载场景列表
    /// </summary>
    void LoadSceneList()
    {
        // Updates the title first, then empties the search box and SelectText, so any reload drops
        // an active keyword or text search.
        TilteChange();
        SelectTextBox.text = string.Empty;
        SelectText = string.Empty;
        string SelectScene_Type = "0";
        //当前选项卡是户型或楼盘
        if (SceneType == "0")
        {
            // With scene type "0" on tabs 1 and 2, ProductCate is overwritten with the city-house
            // code and the query type becomes "1". For example, City "all" with House "40" gives
            // "-40". The overwritten value stays in ProductCate after the call.
            if (Tabs.Index == 1 || Tabs.Index == 2)
            {
                SelectScene_Type = "1";
                if (City == "all")
                {
                    if (House == "all")
                    {
                        ProductCate = "all";
                    }
                    else
                    {
                        ProductCate = "-" + House;
                    }
                }
                else
                {
                    if (House == "all")
                    {
                        ProductCate = City + "-";
                    }
                    else
                    {
                        ProductCate = City + "-" + House;
                    }
                }
            }
        }

        ArrayList TempList;
        TempList = new ArrayList();
        DataTable DT = DataHelper.SelectSceneByTypeAndStyle(FunctionSpace, SpaceStyle, ProductCate, IsVR, Sort, SelectScene_Type, SceneType);
        // A null table returns before SPage changes, so the previous items stay, although the
        // title and the cleared search box have already been updated.
        if (DT == null)
        {
            return;
        }


        // Same LoadState filtering as SelectSceneList. Favorites again forces VR off under
        // SetType, because VR scenes cannot be viewed in Favorites mode.
        switch (LoadState)
        {
            case "AllScene":
                if (SelectScene_Type == "0")
                    VRToggle.gameObject.SetActive(true);
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    AddSceneInformation(TempList, DT.Rows[i]);

                }
                break;
            case "DownLoad":
                if (SelectScene_Type == "0")
                    VRToggle.gameObject.SetActive(true);
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    if (File.Exists(GlobalClass.GetApp_FilePath() + "/" + DT.Rows[i]["scene_path"].ToString()))
                    {
                        AddSceneInformation(TempList, DT.Rows[i]);
                    }
                }
                break;
            case "NoDownLoad":
                if (SelectScene_Type == "0")
                    VRToggle.gameObject.SetActive(true);
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    if (!File.Exists(GlobalClass.GetApp_FilePath() + "/" + DT.Rows[i]["scene_path"].ToString()))
                    {
                        AddSceneInformation(TempList, DT.Rows[i]);
                    }
                }
                break;
            case "Favorites":
                //收藏不能查看VR类型的场景
                if (SelectScene_Type == "0")
                {
                    SetType = true;
                    VRToggle.isOn = false;
                    VRToggle.gameObject.SetActive(false);
                    SetType = false;
                }
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    if (SceneFavorites.Init.FavoritesScenes.ContainsKey(DT.Rows[i]["id"].ToString()))
                    {
                        AddSceneInformation(TempList, DT.Rows[i]);
                    }
                }
                break;
        }
        SPage.Type = LoadState;
        SPage.SetItems(TempList);

    }


    /// <summary>
    /// 添加场景信息
    /// </summary>
    /// <param name="TempList">临时列表</param>
    /// <param name="Row">一条场景条目信息</param>
    void AddSceneInformation(ArrayList TempList, DataRow Row)
    {
        // Copies the row's columns into a SceneData appended to TempList. int.Parse throws a
        // FormatException on a non-integer scene_layout, so every row needs a numeric layout.
        string SceneId = Row["id"].ToString();
        string SceneNumber = Row["scene_number"].ToString();
        string SceneImage = Row["scene_image"].ToString();
        string ScenePath = Row["scene_path"].ToString();
        string SceneIsTour = Row["scene_istour"].ToString();
        string SceneText = Row["scene_text"].ToString();
        string SceneArea = Row["scene_area"].ToString();
        int SceneLayout = int.Parse(Row["scene_layout"].ToString());
        string SceneVersion = Row["scene_version"].ToString();
        TempList.Add(new SceneData(SceneId, SceneNumber, SceneImage, ScenePath, SceneIsTour, SceneArea, SceneText, SceneLayout, SceneVersion));
    }
    public void ShowDownList()
    {
        DownSceneController.Init.ShowDownSceneList();
    }
    public void ShowJSQ()
    {
        JSQView.Show();
    }

    public void QRShow()
    {
        // The scanned result is put in the search box and searched directly, going through keyword
        // matching first like typed text.
        QRViewer.Show((string Result) =>
        {
            SelectTextBox.text = Result;
            SelectSceneList(Result);
        });
    }
    public void ASR(InputField CallBackField)
    {
        ASRController.Show(CallBackField);
    }
    /// <summary>
    /// 全部下载
    /// </summary>
    public void AllDownLoad()
    {
        StartCoroutine(AddDown());
    }

    /// <summary>
    /// Queues downloads for every scene that is missing or out of date. The waiting box is shown,
    /// one frame is yielded so it can draw, then the query and queuing run on a worker thread
    /// through WaitForThreadedTask.
    /// </summary>
    IEnumerator AddDown()
    {

        // Both paths are read on the main thread before the worker starts, so the thread body only
        // uses these local strings.
        string AppFilePath = GlobalClass.GetApp_FilePath();
        string ScenePath = GlobalClass.GetScene_Path();
        UguiWaitingBox.Show("处理中...");
        yield return null;
        yield return new WaitForThreadedTask(() =>
        {
            DataTable DT = DataHelper.GetAllScene(Sort);
            if (DT.Rows.Count > 0)
            {
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    string id = DT.Rows[i]["id"].ToString();
                    string s_n = DT.Rows[i]["scene_number"].ToString();
                    string s_v = DT.Rows[i]["scene_version"].ToString();
                    string s_l = DT.Rows[i]["scene_layout"].ToString();
                    string Path = AppFilePath + "/" + DT.Rows[i]["scene_path"].ToString();
                    // Layout "0" is queued when the file is missing or EqualsVersion reports a
                    // mismatch. Layout "1" goes through AddThreadHXDown when the file is missing
                    // or GetFileThreadDownComplete returns false. Any other layout is skipped.
                    switch (s_l)
                    {
                        case "0":
                            if (File.Exists(Path))
                            {
                                if (SceneItem.EqualsVersion(s_v, Path))
                                {

                                }
                                else
                                {
                                    DownSceneController.Init.AddThreadDown(id, s_n);
                                }
                            }
                            else
                            {
                                DownSceneController.Init.AddThreadDown(id, s_n);
                            }
                            break;
                        case "1":
                            if (File.Exists(Path))
                            {
                                if (SceneItem.GetFileThreadDownComplete(id, ScenePath))
                                {
                                }
                                else
                                {
                                    DownSceneController.Init.AddThreadHXDown(id, s_n);
                                }
                            }
                            else
                            {
                                DownSceneController.Init.AddThreadHXDown(id, s_n);
                            }
                            break;
                    }

                }
            }
        }, System.Threading.ThreadPriority.Normal);

        // Runs back on the main thread after the worker finishes. It starts the queued downloads,
        // refreshes the item states on the page, then closes the waiting box.
        DownSceneController.Init.DownLoad();
        SPage.UpdateItemState();
        UguiWaitingBox.Close();
    }
    /// <summary>
    /// 效果图
    /// </summary>
    public void DrawHome_Click()
    {
        // Clears the plan id and records the current scene name before loading DrawHome
        // additively, which keeps this scene loaded underneath.
        DrawHome.UIController.PlanId =string.Empty;
        GlobalClass.HideSceneName = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("DrawHome", LoadSceneMode.Additive);
    }
}

/*
 * Shows one scene of the library: its number, picture, favourite toggle and download state.
 * SetData fills the item and sets IsSet, so the toggle handler ignores the change SetData itself
 * makes. The state comes first from the download queue, then from the local file. For Type 0 the
 * file's version is compared; for other types the code checks that every scene in the layout is
 * present. Open reads the local file, checks the user's role, and then either builds a floor-plan
 * view or hands an asset bundle over and loads the scene additively.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 场景库列表中的一个场景
/// </summary>
public class SceneItem : MonoBehaviour
{
    public Image SceneImage;
    public Text SceneNumber;
    public Text State;
    public Toggle Favorite;
    public SceneData Data;
    ScenePage Page;
    /// <summary>
    /// True only while SetData runs.
    /// </summary>
    bool IsSet;

    /// <summary>
    /// 显示一个场景
    /// </summary>
    public void SetData(SceneData data, ScenePage page)
    {
        IsSet = true;
        Data = data;
        Page = page;
        name = data.Scene_ID;
        SceneNumber.text = data.Scene_Number;
        string ImagePath = GlobalClass.GetApp_FilePath() + "/" + data.Scene_Image;
        // With no picture file the sprite is cleared, so a reused item doesn't keep the old
        // picture.
        SceneImage.sprite = File.Exists(ImagePath) ? ImageTool.LoadSpritByPath(ImagePath, true) : null;
        // Setting isOn can fire the change handler; IsSet makes it return early, so no favourite
        // is written.
        Favorite.isOn = SceneFavorites.Init.FavoritesScenes.ContainsKey(data.Scene_ID);
        UpdateState();
        IsSet = false;
    }

    public void Clear()
    {
        SceneNumber.text = string.Empty;
        State.text = string.Empty;
        SceneImage.sprite = null;
    }

    /// <summary>
    /// 下载状态
    /// </summary>
    public void UpdateState()
    {
        // The queue state comes first, so downloading or failed shows even when a file exists;
        // states 0 and -1 go on to the file checks.
        switch (DownSceneController.Init.GetState(Data.Scene_ID))
        {
            case 2:
                State.text = "下载中";
                return;
            case 1:
                State.text = "下载失败";
                return;
        }
        string Path = GlobalClass.GetApp_FilePath() + "/" + Data.Scene_Path;
        if (!File.Exists(Path))
        {
            State.text = "未下载";
        }
        else if (Data.Type == 0 ? !EqualsVersion(Data.Version, Path) : !GetFileThreadDownComplete(Data.Scene_ID, GlobalClass.GetScene_Path()))
        {
            // Type 0 compares the file's stored version with the database; other types check that
            // every scene named in the layout is in the scene folder.
            State.text = "有更新";
        }
        else
        {
            State.text = "已下载";
        }
    }

    /// <summary>
    /// 收藏
    /// </summary>
    public void Favorite_ValueChange(Toggle Tog)
    {
        if (IsSet)
            return;
        if (Tog.isOn)
        {
            SceneFavorites.Init.AddFavorite(Data.Scene_ID);
            UguiNoticeBox.Show("收藏成功");
        }
        else
        {
            SceneFavorites.Init.DeleteFavorite(Data.Scene_ID);
            UguiNoticeBox.Show("取消收藏成功");
            // On the Favorites page, clearing the favourite also removes this item, and the page
            // fills the gap through DeleteItem.
            if (Page.Type == "Favorites")
            {
                Page.DeleteItem(gameObject);
            }
        }
    }

    /// <summary>
    /// 打开场景：单间进入房间，户型显示户型图
    /// </summary>
    public void Open()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        // The path and the scene number are read again from the database by id, not taken from
        // Data.
        DataTable datatable = DataHelper.SelectSceneBySceneId(Data.Scene_ID);
        string filePath = GlobalClass.GetApp_FilePath() + "/" + datatable.Rows[0]["scene_path"].ToString();
        string Name = datatable.Rows[0]["scene_number"].ToString();
        //检查是否是VIP，可以跳转
        if (UserDataHelper.Role != "5" || (UserDataHelper.Role == "5" && datatable.Rows[0]["scene_vip"].ToString() == "0"))
        {
            UguiWaitingBox.Show("加载场景...");
            // The local file is read through WWW as a file URL; an error leads to the "download
            // first" message below.
            using (WWW LoadFile = new WWW("file://" + GlobalClass.EscapeURL(filePath)))
            {
                yield return LoadFile;
                if (string.IsNullOrEmpty(LoadFile.error))
                {
                    // The file is parsed into MySceneFile; AbByte holds floor-plan data for Type 1
                    // and an asset bundle otherwise.
                    MySceneFile msf = PressData.ByteToStruct(LoadFile.bytes);
                    DataHelper.AddSceneClick(Data.Scene_ID);
                    SendMessageToServer.SendSceneMessage(Data.Scene_ID);
                    if (Data.Type == 1)
                    {
                        //户型图，点击热点进入房间
                        UguiWaitingBox.Close();
                        GlobalClass.GetHXLayout();
                        GameObject HX = Instantiate(Resources.Load("HX/HXBase")) as GameObject;
                        HX.transform.SetParent(Page.transform.parent, false);
                        HX.name = Data.Scene_ID;
                        HX.GetComponent<HXBase>().CreatBase(PressData.DescSerialization<HXFile>(msf.AbByte));
                    }
                    else
                    {
                        // If an earlier plan exists for this scene number, it is flagged to be
                        // loaded in the new scene.
                        string PlanName = UserDataHelper.GetLastPlanName(Name);
                        if (PlanName != string.Empty)
                        {
                            PlanController.LoadPlanName = PlanName;
                            PlanController.IsLoadPlan = true;
                        }
                        // The bundle is loaded from memory and kept in a static field for the
                        // scene that is about to load.
                        PeiZhuanController.SceneTemp = AssetBundle.LoadFromMemory(msf.AbByte);
                        GlobalClass.OpenSceneName = Name;
                        //加载新场景，保存当前场景名称，在新场景关闭该场景
                        GlobalClass.HideSceneName = SceneManager.GetActiveScene().name;
                        // Loaded additively, so this scene stays open until the new scene closes
                        // it.
                        yield return SceneManager.LoadSceneAsync(Name, LoadSceneMode.Additive);
                    }
                }
                else
                {
                    UguiWaitingBox.Close();
                    UguiMessageBox.Show("提示", "文件不存在，请先下载场景");
                }
            }
        }
        else
        {
            UguiMessageBox.Show("提示", "这个场景是VIP场景，暂未向免费用户开放使用");
        }
    }

    /// <summary>
    /// 本地场景文件的版本是否与数据库一致
    /// </summary>
    /// <param name="Version">数据库中的版本</param>
    /// <param name="FilePath">场景文件</param>
    public static bool EqualsVersion(string Version, string FilePath)
    {
        // Reads and parses the whole file just to compare its version string exactly.
        return PressData.ByteToStruct(File.ReadAllBytes(FilePath)).Version == Version;
    }

    /// <summary>
    /// 户型的所有场景文件是否都已下载
    /// </summary>
    /// <param name="Id">户型场景的Id</param>
    /// <param name="ScenePath">场景文件夹</param>
    public static bool GetFileThreadDownComplete(string Id, string ScenePath)
    {
        GlobalClass.GetHXLayout();
        if (!GlobalClass.HXLayout.Contains(Id))
        {
            // An id with no layout entry counts as complete.
            return true;
        }
        foreach (XmlNode node in ((XmlNode)GlobalClass.HXLayout[Id]).ChildNodes)
        {
            DataTable DT = DataHelper.SelectSceneBySceneNumber(node.Attributes["scene"].Value);
            // Only the file name of scene_path is looked for inside ScenePath; a scene number with
            // no database row counts as not downloaded.
            if (DT.Rows.Count == 0 || !File.Exists(ScenePath + "/" + Path.GetFileName(DT.Rows[0]["scene_path"].ToString())))
            {
                return false;
            }
        }
        return true;
    }
}

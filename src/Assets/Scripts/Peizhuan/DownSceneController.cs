/*
 * Holds a download queue that other threads add to and that one coroutine on the main thread works
 * through. Each entry names one or more scene numbers. For each number, the download URL and the
 * target path come from the database, and the file is written under the app folder. After each
 * entry the download list is redrawn and the scene page refreshes its states. DownLoad must be
 * called after adding entries to start the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 下载场景模块：下载队列和下载列表
/// </summary>
public class DownSceneController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last instance that woke, and reached statically by scene items.
    /// </summary>
    public static DownSceneController Init;
    [Header("下载列表窗口")]
    public GameObject DownListWindow;
    public RectTransform DownList;
    [Header("场景列表")]
    public ScenePage SPage;
    List<DownScene> DownScenes = new List<DownScene>();
    /// <summary>
    /// True while IDownLoad runs, so DownLoad never starts a second coroutine.
    /// </summary>
    bool IsDown;

    void Awake()
    {
        Init = this;
    }

    /// <summary>
    /// 加入下载队列(可在线程中调用)
    /// </summary>
    public void AddThreadDown(string id, string SceneNumber)
    {
        lock (DownScenes)
        {
            // An entry that is still downloading is left alone; a finished or failed one is
            // replaced so that it downloads again.
            if (GetState(id) != 2)
            {
                DownScenes.RemoveAll(d => d.Id == id);
                DownScenes.Add(new DownScene(id, SceneNumber, 2));
            }
        }
    }

    /// <summary>
    /// 加入户型下载队列，户型中的场景来自layout.xml(可在线程中调用)
    /// </summary>
    public void AddThreadHXDown(string id, string SceneNumber)
    {
        ArrayList Numbers = new ArrayList();
        GlobalClass.GetHXLayout();
        // When the id has no layout entry, an empty list of numbers is passed.
        if (GlobalClass.HXLayout.Contains(id))
        {
            foreach (XmlNode node in ((XmlNode)GlobalClass.HXLayout[id]).ChildNodes)
            {
                Numbers.Add(node.Attributes["scene"].Value);
            }
        }
        lock (DownScenes)
        {
            if (GetState(id) != 2)
            {
                DownScenes.RemoveAll(d => d.Id == id);
                DownScenes.Add(new DownScene(id, SceneNumber, 2, Numbers));
            }
        }
    }

    /// <summary>
    /// 下载状态，0:下载成功,1:下载失败,2:下载中，不在列表中为-1
    /// </summary>
    public int GetState(string id)
    {
        lock (DownScenes)
        {
            foreach (DownScene ds in DownScenes)
            {
                if (ds.Id == id)
                {
                    return ds.State;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 开始下载队列
    /// </summary>
    public void DownLoad()
    {
        UpdateDownList();
        if (!IsDown)
        {
            StartCoroutine(IDownLoad());
        }
    }

    IEnumerator IDownLoad()
    {
        IsDown = true;
        int index;
        // This check outside the lock only decides whether to keep looping; the index is found
        // again under the lock, because other threads may change the list in between.
        while ((index = DownScenes.FindIndex(d => d.State == 2)) >= 0)
        {
            DownScene ds;
            lock (DownScenes)
            {
                index = DownScenes.FindIndex(d => d.State == 2);
                ds = DownScenes[index];
            }
            // Any missing database row or failed request marks the whole entry as failed (1), but
            // the remaining files are still tried.
            int State = 0;
            foreach (string Number in ds.SceneNumbers)
            {
                DataTable DT = DataHelper.SelectSceneBySceneNumber(Number);
                if (DT == null || DT.Rows.Count == 0)
                {
                    State = 1;
                    continue;
                }
                using (WWW LoadFile = new WWW(DT.Rows[0]["scene_url"].ToString()))
                {
                    yield return LoadFile;
                    if (string.IsNullOrEmpty(LoadFile.error))
                    {
                        string FilePath = GlobalClass.GetApp_FilePath() + "/" + DT.Rows[0]["scene_path"].ToString();
                        GlobalClass.GetPath(Path.GetDirectoryName(FilePath));
                        File.WriteAllBytes(FilePath, LoadFile.bytes);
                    }
                    else
                    {
                        Debug.Log(LoadFile.error);
                        State = 1;
                    }
                }
            }
            lock (DownScenes)
            {
                ds.State = State;
                //下载时队列可能在线程中改变，按Id找回
                DownScenes[DownScenes.FindIndex(d => d.Id == ds.Id)] = ds;
            }
            // The list is redrawn once per entry, not once per file.
            UpdateDownList();
            SPage.UpdateItemState();
        }
        IsDown = false;
    }

    /// <summary>
    /// 显示下载列表
    /// </summary>
    public void ShowDownSceneList()
    {
        DownListWindow.SetActive(true);
        UpdateDownList();
    }

    public void HideDownSceneList()
    {
        DownListWindow.SetActive(false);
    }

    void UpdateDownList()
    {
        // Cleared first so the list shows exactly the current queue.
        GlobalClass.ClearList(DownList);
        UnityEngine.Object Prefab_Obj = Resources.Load("Peizhuan/DownItem");
        lock (DownScenes)
        {
            foreach (DownScene ds in DownScenes)
            {
                GameObject Obj = Instantiate(Prefab_Obj) as GameObject;
                Obj.name = ds.Id;
                Obj.transform.Find("Number").GetComponent<Text>().text = ds.Number;
                // Any state other than 0 or 1 shows as still downloading.
                Obj.transform.Find("State").GetComponent<Text>().text = ds.State == 0 ? "下载成功" : ds.State == 1 ? "下载失败" : "下载中";
                Obj.transform.SetParent(DownList, false);
            }
        }
    }
}

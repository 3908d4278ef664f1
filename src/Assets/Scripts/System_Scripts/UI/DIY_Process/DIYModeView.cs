/*
 * Shows every .jpg template from five template folders as a toggle, ticked when the user database
 * already holds that name. Save inserts each ticked name with its type and deletes each unticked
 * one, then closes the window and calls back. Modes maps each image name to the type of its
 * folder, which tells InsertMode what kind of template each ticked name is.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 模板管理：选择DIY中显示的模板，保存到用户数据库的modelist
/// </summary>
public class DIYModeView : MonoBehaviour
{
    public RectTransform List;
    UnityAction CallBack;
    //模板名称对应的类型
    Dictionary<string, string> Modes = new Dictionary<string, string>();

    public static void Show(UnityAction CallBack)
    {
        GameObject go = Instantiate(Resources.Load("DIYModeView")) as GameObject;
        go.GetComponent<DIYModeView>().CallBack = CallBack;
    }

    void Start()
    {
        AddModes("Convention", GlobalClass.GetConventionImage_Path());
        AddModes("Irregular", GlobalClass.GetIrregularImage_Path());
        AddModes("Combination-huapian", GlobalClass.GetHuapianImage_Path());
        AddModes("Combination-zjbdx", GlobalClass.GetZjbdxImage_Path());
        AddModes("Pinhua", GlobalClass.GetPinhuaImage_Path());
    }

    //列出一类模板，已选择的打勾
    void AddModes(string Type, string ImagePath)
    {
        foreach (FileInfo file in new DirectoryInfo(ImagePath).GetFiles("*.jpg"))
        {
            // If a name appears in two folders, the later folder's type overwrites the earlier one
            // in Modes.
            string Name = Path.GetFileNameWithoutExtension(file.Name);
            GameObject go = Instantiate(Resources.Load("DIYProcess/ListUIBase")) as GameObject;
            go.name = Name;
            go.transform.SetParent(List, false);
            // Thumbnails are read from disk synchronously and have no mipmaps.
            go.transform.Find("Image").GetComponent<RawImage>().texture = ImageTool.LoadTexture2DByPath(file.FullName, false);
            // The starting tick comes from the user database, so Save only needs to write the
            // current state of every toggle.
            go.GetComponent<Toggle>().isOn = UserDataHelper.ExistsModeByName(Name);
            Modes[Name] = Type;
        }
    }

    public void Save()
    {
        for (int i = 0; i < List.childCount; i++)
        {
            Toggle Tog = List.GetChild(i).GetComponent<Toggle>();
            if (Tog.isOn)
            {
                UserDataHelper.InsertMode(Tog.name, Modes[Tog.name]);
            }
            else
            {
                UserDataHelper.DeleteModeByName(Tog.name);
            }
        }
        // Destroy is deferred to the end of the frame, so the callback still runs from this
        // component.
        Close();
        CallBack();
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}

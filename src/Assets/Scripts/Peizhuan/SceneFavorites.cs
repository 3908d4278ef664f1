/*
 * Keeps the favourite scene ids in a dictionary that mirrors an XML file in the user folder. Each
 * favourite is a child of the root note with an id attribute. Awake creates the file if it is
 * missing and loads the ids. Adding or deleting changes the dictionary first, then loads the file,
 * edits it and saves it. The dictionary values are always null, and only the keys are read.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// 收藏的场景，保存在用户文件夹的SceneCollection.xml
/// </summary>
public class SceneFavorites : MonoBehaviour
{
    public static SceneFavorites Init;
    public Dictionary<string, string> FavoritesScenes;

    void Awake()
    {
        Init = this;
        LoadFavorites();
    }

    private string GetXmlPath()
    {
        return GlobalClass.GetUser_FilePath() + "/SceneCollection.xml";
    }

    private void LoadFavorites()
    {
        string path = GetXmlPath();
        if (!File.Exists(path))
        {
            // A missing file starts out as an empty note root, so the Load below succeeds.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><note></note>");
        }
        XmlDocument Doc = new XmlDocument();
        Doc.Load(path);
        FavoritesScenes = new Dictionary<string, string>();
        foreach (XmlNode xn in Doc.SelectSingleNode("note").ChildNodes)
        {
            // Duplicate ids in the file end up as one key.
            if (!FavoritesScenes.ContainsKey(xn.Attributes["id"].Value))
            {
                FavoritesScenes.Add(xn.Attributes["id"].Value, null);
            }
        }
    }

    public void AddFavorite(string Id)
    {
        // An id that is already a favourite leaves the file untouched.
        if (FavoritesScenes.ContainsKey(Id))
            return;
        FavoritesScenes.Add(Id, null);
        string path = GetXmlPath();
        XmlDocument xml = new XmlDocument();
        xml.Load(path);
        // Loading reads every child of note whatever its name, so only the id attribute matters.
        XmlElement ele = xml.CreateElement("xml");
        ele.SetAttribute("id", Id);
        xml.SelectSingleNode("note").AppendChild(ele);
        xml.Save(path);
    }

    public void DeleteFavorite(string Id)
    {
        // Remove returns false for an unknown id, so the file is rewritten only when something was
        // removed.
        if (!FavoritesScenes.Remove(Id))
            return;
        string path = GetXmlPath();
        XmlDocument xml = new XmlDocument();
        xml.Load(path);
        XmlNode root = xml.SelectSingleNode("note");
        foreach (XmlNode xn in root.ChildNodes)
        {
            if (xn.Attributes["id"].Value == Id)
            {
                root.RemoveChild(xn);
                // Only the first node with a matching id is removed; the break also stops the loop
                // once ChildNodes has changed.
                break;
            }
        }
        xml.Save(path);
    }
}

/*
 * Builds a two-level category menu from GlobalClass.ProductMenuNodes. Initialize clears both
 * lists, creates a toggle for each node whose parentid matches the root, and turns the first one
 * on. Turning a menu toggle on fills the navigation list with its children and raises MenuClick.
 * Navigation toggles set SelectNavigationId and raise NavigationClick, and clearing the last one
 * falls back to MenuClick with an empty navigation id.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 产品目录的菜单和导航栏：菜单是根目录下的一级分类，导航栏是选中菜单的下级分类
/// </summary>
public class NavigationMenu : MonoBehaviour
{
    [Serializable]
    public class NavigationEvent : UnityEvent<NavigationMenu> { }

    [Header("菜单列表")]
    public RectTransform MenuList;
    [Header("导航栏列表")]
    public RectTransform NavigationList;
    [Header("点击菜单")]
    public NavigationEvent MenuClick = new NavigationEvent();
    [Header("点击导航栏")]
    public NavigationEvent NavigationClick = new NavigationEvent();

    public string SelectMenuId { get; private set; }
    public string SelectNavigationId { get; private set; }

    /// <summary>
    /// 创建根目录下的菜单，并选中第一个
    /// </summary>
    public void Initialize(XmlNodeList MenuNodes, string RootId)
    {
        // The navigation list is cleared as well, because its items belong to the previous menu
        // selection.
        GlobalClass.ClearList(NavigationList);
        GlobalClass.ClearList(MenuList);
        CreatList(MenuList, RootId, Menu_ValueChange);
        if (MenuList.childCount > 0)
        {
            // Turning the first toggle on runs Menu_ValueChange, which fills the navigation list.
            MenuList.GetChild(0).GetComponent<Toggle>().isOn = true;
        }
    }

    void CreatList(RectTransform List, string ParentId, UIEvent.ToggleValueChangeEventHandler ValueChange)
    {
        UnityEngine.Object MenuBase = Resources.Load("MenuBase");
        foreach (XmlNode node in GlobalClass.ProductMenuNodes)
        {
            // If a node lacks the parentid, tid or title attribute, the indexer returns null and
            // reading Value throws.
            if (node.Attributes["parentid"].Value == ParentId)
            {
                GameObject mb = Instantiate(MenuBase) as GameObject;
                // The toggle's name holds the category id, which the handlers read back as
                // Tog.name.
                mb.name = node.Attributes["tid"].Value;
                mb.transform.Find("Text").GetComponent<Text>().text = node.Attributes["title"].Value;
                mb.transform.SetParent(List, false);
                mb.GetComponent<Toggle>().group = List.GetComponent<ToggleGroup>();
                mb.GetComponent<UIEvent>().OnToggleValueChange += ValueChange;
            }
        }
    }

    void Menu_ValueChange(Toggle Tog)
    {
        Tog.interactable = !Tog.isOn;
        if (Tog.isOn)
        {
            SelectMenuId = Tog.name;
            // Picking a new menu resets the navigation choice, since the old sub-category no
            // longer applies.
            SelectNavigationId = string.Empty;
            //导航栏显示下级分类
            GlobalClass.ClearList(NavigationList);
            CreatList(NavigationList, Tog.name, Navigation_ValueChange);
            MenuClick.Invoke(this);
        }
    }

    void Navigation_ValueChange(Toggle Tog)
    {
        if (Tog.isOn)
        {
            SelectNavigationId = Tog.name;
            NavigationClick.Invoke(this);
        }
        else if (!NavigationList.GetComponent<ToggleGroup>().AnyTogglesOn())
        {
            //取消导航栏选中，显示整个菜单
            SelectNavigationId = string.Empty;
            MenuClick.Invoke(this);
        }
    }
}

using System;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 产品目录的菜单和导航栏
/// </summary>
public class NavigationMenu : MonoBehaviour
{
    [Serializable]
    public class NavigationEvent : UnityEvent<NavigationMenu> { }

    [Header("点击菜单")]
    public NavigationEvent MenuClick = new NavigationEvent();
    [Header("点击导航栏")]
    public NavigationEvent NavigationClick = new NavigationEvent();

    public string SelectMenuId { get; private set; }
    public string SelectNavigationId { get; private set; }

    public void Initialize(XmlNodeList MenuNodes, string RootId)
    {
    }
}

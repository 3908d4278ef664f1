/*
 * Turns a set of Toggles into tabs. Each toggle's change is meant to call Tab_ValueChange, which
 * sets Index to that toggle's position in Tabs. The Index setter records the previous tab in
 * ProIndex, switches the matching toggle on and raises ValueChange once for each real change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 选项卡：一组Toggle，记录当前和上一个选项卡，切换时触发事件
/// </summary>
public class TabsController : MonoBehaviour
{
    [Serializable]
    public class TabsEvent : UnityEvent<TabsController> { }

    public Toggle[] Tabs;
    public TabsEvent ValueChange = new TabsEvent();
    int index;
    int proIndex;

    /// <summary>
    /// 当前选项卡，设置时切换选项卡
    /// </summary>
    public int Index
    {
        get { return index; }
        set
        {
            // Setting isOn below calls Tab_ValueChange again, and this same-index check ends that
            // re-entry so no second event fires.
            if (value == index)
                return;
            proIndex = index;
            index = value;
            Tabs[index].isOn = true;
            ValueChange.Invoke(this);
        }
    }

    /// <summary>
    /// 上一个选项卡
    /// </summary>
    public int ProIndex
    {
        get { return proIndex; }
    }

    public void Tab_ValueChange(Toggle Tog)
    {
        // A toggle turning off is ignored, because the one turning on sets the index.
        if (Tog.isOn)
        {
            Index = Array.IndexOf(Tabs, Tog);
        }
    }
}

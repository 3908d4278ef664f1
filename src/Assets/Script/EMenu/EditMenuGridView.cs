using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 用户产品分类的列表：改名和删除交给EditProduct确认
/// </summary>
public class EditMenuGridView : MonoBehaviour
{
    public delegate bool DeleteItemEventHandler(string Id);
    public delegate bool ChangeItemEventHandler(ProductMenuData Data);
    public event DeleteItemEventHandler DeleteItem;
    public event ChangeItemEventHandler ChangeItem;

    public List<ProductMenuData> Items
    {
        set { }
    }

    public void AddItem(ProductMenuData Data)
    {
    }

    public void ClearGridView()
    {
    }
}

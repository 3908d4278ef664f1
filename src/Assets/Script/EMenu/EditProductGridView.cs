using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 用户产品的列表：编辑和删除交给EditProduct
/// </summary>
public class EditProductGridView : MonoBehaviour
{
    public delegate bool DeleteItemEventHandler(string Id);
    public delegate void EditItemEventHandler(string Id);
    public event DeleteItemEventHandler DeleteItem;
    public event EditItemEventHandler EditItem;

    public List<EditProductData> Items
    {
        set { }
    }

    public void AddItem(EditProductData Data)
    {
    }

    public void UpdateItem(EditProductData Data)
    {
    }

    public void ClearGridView()
    {
    }
}

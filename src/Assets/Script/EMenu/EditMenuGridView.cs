/*
 * Builds the list of the user's product categories from a prefab, one row per category named by
 * its Id. Renaming and deleting do not change data here; they call the ChangeItem and DeleteItem
 * handlers and update the row only when a handler returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用户产品分类的列表：改名和删除交给EditProduct确认
/// </summary>
public class EditMenuGridView : MonoBehaviour
{
    public delegate bool DeleteItemEventHandler(string Id);
    public delegate bool ChangeItemEventHandler(ProductMenuData Data);
    public event DeleteItemEventHandler DeleteItem;
    public event ChangeItemEventHandler ChangeItem;
    [Header("分类预制体")]
    public GameObject Item;

    public List<ProductMenuData> Items
    {
        set
        {
            // Assigning a new list replaces every row.
            ClearGridView();
            for (int i = 0; i < value.Count; i++)
            {
                AddItem(value[i]);
            }
        }
    }

    public void AddItem(ProductMenuData Data)
    {
        // This per-row copy is replaced after a successful rename, so later renames and deletes
        // use the newest data.
        ProductMenuData ItemData = Data;
        GameObject Obj = Instantiate(Item) as GameObject;
        Obj.name = Data.Id;
        Obj.transform.SetParent(transform, false);
        InputField NameField = Obj.transform.Find("Name").GetComponent<InputField>();
        NameField.text = Data.Name;
        Obj.transform.Find("Type").GetComponent<Text>().text = EditProduct.GetTextType(Data.Type);
        //改名
        NameField.onEndEdit.AddListener((Name) =>
        {
            // Leaving the field with the name unchanged does nothing.
            if (Name == ItemData.Name)
            {
                return;
            }
            ProductMenuData NewData = new ProductMenuData(ItemData.Id, Name, ItemData.ParentId, ItemData.Type);
            // An empty name is refused without calling the handler. A refusal puts the last
            // accepted name back and shows a message.
            if (Name != string.Empty && ChangeItem(NewData))
            {
                ItemData = NewData;
            }
            else
            {
                NameField.text = ItemData.Name;
                UguiMessageBox.Show("提示", "分类名称修改失败");
            }
        });
        //删除
        Obj.transform.Find("DeleteBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The handler is called only after the user confirms with Ok. The row is removed only
            // if the handler reports success.
            UguiMessageBox.Show("提示", "删除分类将同时删除分类中的产品，确定删除吗？", UguiMessageButtonStyle.OkAndCanel, (Btn) =>
            {
                if (Btn == UguiMessageButton.Ok)
                {
                    if (DeleteItem(ItemData.Id))
                    {
                        Destroy(Obj);
                    }
                    else
                    {
                        UguiMessageBox.Show("提示", "删除失败");
                    }
                }
            });
        });
    }

    public void ClearGridView()
    {
        GlobalClass.ClearList(GetComponent<RectTransform>());
    }
}

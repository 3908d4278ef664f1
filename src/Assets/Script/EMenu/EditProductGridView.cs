/*
 * Builds the list of the user's products from a prefab, one row per product named by its Id, with
 * name, size and thumbnail. The edit button passes the Id to EditItem. Deleting asks for
 * confirmation, then calls DeleteItem and removes the row only on success.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用户产品的列表(缩略图、编号、尺寸)：编辑和删除交给EditProduct
/// </summary>
public class EditProductGridView : MonoBehaviour
{
    public delegate bool DeleteItemEventHandler(string Id);
    public delegate void EditItemEventHandler(string Id);
    public event DeleteItemEventHandler DeleteItem;
    public event EditItemEventHandler EditItem;
    [Header("产品预制体")]
    public GameObject Item;

    public List<EditProductData> Items
    {
        set
        {
            ClearGridView();
            for (int i = 0; i < value.Count; i++)
            {
                AddItem(value[i]);
            }
        }
    }

    public void AddItem(EditProductData Data)
    {
        GameObject Obj = Instantiate(Item) as GameObject;
        Obj.transform.SetParent(transform, false);
        SetItem(Obj, Data);
        // Copied so the button handlers keep this row's Id.
        string Id = Data.Id;
        Obj.transform.Find("EditBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            EditItem(Id);
        });
        Obj.transform.Find("DeleteBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            UguiMessageBox.Show("提示", "确定删除该产品吗？", UguiMessageButtonStyle.OkAndCanel, (Btn) =>
            {
                if (Btn == UguiMessageButton.Ok)
                {
                    if (DeleteItem(Id))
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

    public void UpdateItem(EditProductData Data)
    {
        // Finds the row by the Id name that SetItem gave it, so the Id must belong to a listed
        // row.
        SetItem(transform.Find(Data.Id).gameObject, Data);
    }

    void SetItem(GameObject Obj, EditProductData Data)
    {
        Obj.name = Data.Id;
        Obj.transform.Find("Name").GetComponent<Text>().text = Data.Name;
        Obj.transform.Find("Size").GetComponent<Text>().text = Data.Size;
        // The thumbnail file is looked up under the user product folder by the data's MinImage
        // name.
        Obj.transform.Find("Image").GetComponent<Image>().sprite = ImageTool.LoadSpritByPath(GlobalClass.GetUserProduct_Path() + "/" + Data.MinImage);
    }

    public void ClearGridView()
    {
        GlobalClass.ClearList(GetComponent<RectTransform>());
    }
}

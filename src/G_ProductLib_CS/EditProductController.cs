/*
 * Instantiates the product library editor prefab, names it, and gives the close callback to its
 * EditProduct component.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 打开编辑产品库窗口，关闭时回调
/// </summary>
public class EditProductController
{
    public static void Show(UnityAction CallBack)
    {
        GameObject Edit = Object.Instantiate(Resources.Load("EditProduct/EditProduct")) as GameObject;
        Edit.name = "EditProduct";
        Edit.GetComponent<EditProduct>().CallBack = CallBack;
    }
}

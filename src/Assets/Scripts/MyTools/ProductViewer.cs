/*
 * Opens a product picker where the user ticks up to MaxCount products and gets them back in the
 * order they were picked. Show instantiates the prefab and stores the limit and the callback.
 * Start then adds one toggle per entry in GlobalClass.Products and loads its thumbnail. Toggle
 * changes go to Product_Click, which keeps Items within the limit, and Ok closes the window before
 * passing Items to the callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 选择多个产品(组合、不规则模板的各个位置)
/// </summary>
public class ProductViewer : MonoBehaviour
{
    public RectTransform List;
    int MaxCount;
    UnityAction<ArrayList> CallBack;
    //按选择的顺序
    ArrayList Items = new ArrayList();

    public static void Show(int MaxCount, UnityAction<ArrayList> CallBack)
    {
        ProductViewer Viewer = (Instantiate(Resources.Load("ProductViewer")) as GameObject).GetComponent<ProductViewer>();
        Viewer.MaxCount = MaxCount;
        Viewer.CallBack = CallBack;
    }

    IEnumerator Start()
    {
        foreach (ProductData data in GlobalClass.Products.Values)
        {
            GameObject go = Instantiate(Resources.Load("DIYProcess/ListUIBase")) as GameObject;
            go.name = data.Id;
            go.transform.SetParent(List, false);
            go.GetComponent<UIEvent>().OnToggleValueChange += Product_Click;
            WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(data.MinPath));
            // Each thumbnail load is awaited before the next item is created, so the items appear
            // one after another.
            yield return LoadTexture;
            if (string.IsNullOrEmpty(LoadTexture.error))
            {
                go.transform.Find("Image").GetComponent<RawImage>().texture = LoadTexture.texture;
            }
        }
    }

    void Product_Click(Toggle Tog)
    {
        ProductData data = GlobalClass.Products[Tog.name];
        if (!Tog.isOn)
        {
            Items.Remove(data);
        }
        else if (Items.Count < MaxCount)
        {
            Items.Add(data);
        }
        else
        {
            // When the limit is reached, the new tick is undone and a notice shows the maximum.
            Tog.isOn = false;
            UguiNoticeBox.Show("最多选择" + MaxCount + "款产品");
        }
    }

    public void Ok()
    {
        Close();
        // Destroy is deferred to the end of the frame, so the callback still receives this
        // component's Items.
        CallBack(Items);
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}

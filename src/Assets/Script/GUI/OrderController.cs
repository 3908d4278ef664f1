/*
 * Fills the order window for a saved plan. SetOrderInformation loads the plan folder's scene
 * picture and reads paving.xml in a coroutine, adding one row per distinct known product with its
 * thumbnail. The window opens only after that finishes. Each row's PriceChange recomputes the
 * total, and ShowPaving and Close hand off to the paving view and the plan window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 订单：保存方案后填写订单，列出方案用到的产品(单价、数量、备注)和合计，查看铺贴包
/// </summary>
public class OrderController : MonoBehaviour
{
    public static OrderController Init;
    public GameObject Windows;
    public RawImage SceneImage;
    public Text PlanText;
    public RectTransform ProductList;
    public Text TotalText;
    public OrderPaving Paving;
    string PlanPath;
    List<OrderProduct> Products = new List<OrderProduct>();

    void Awake()
    {
        Init = this;
    }

    public void SetOrderInformation(string PlanName, string SceneNumber, string PlanPath)
    {
        this.PlanPath = PlanPath;
        PlanText.text = SceneNumber + "  " + PlanName;
        SceneImage.texture = ImageTool.LoadTexture2DByPath(PlanPath + "/SceneImage.jpg", false);
        // The window becomes visible at the end of LoadProducts, not here.
        StartCoroutine(LoadProducts(PlanPath + "/paving.xml"));
    }

    /// <summary>
    /// 方案用到的每个产品一行
    /// </summary>
    IEnumerator LoadProducts(string xmlpath)
    {
        // Rows and totals from a plan opened earlier are cleared first.
        GlobalClass.ClearList(ProductList);
        Products.Clear();
        WWW LoadXml = new WWW("file://" + GlobalClass.EscapeURL(xmlpath));
        yield return LoadXml;
        if (string.IsNullOrEmpty(LoadXml.error))
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(LoadXml.text);
            foreach (XmlNode item in xmldoc.SelectSingleNode("note").ChildNodes)
            {
                // Each child of "note" lists product ids joined by '$'.
                foreach (string id in item.Attributes["productnames"].Value.Split(new string[] { "$" }, StringSplitOptions.None))
                {
                    // Ids unknown to GlobalClass.Products are skipped. A product already listed is
                    // found by its row name and is not added again.
                    if (GlobalClass.Products.ContainsKey(id) && ProductList.Find(id) == null)
                    {
                        ProductData data = GlobalClass.Products[id];
                        GameObject line = Instantiate(Resources.Load("Order/ProductBase")) as GameObject;
                        line.name = data.Id;
                        line.transform.SetParent(ProductList, false);
                        line.transform.Find("ProductName").GetComponent<Text>().text = data.Name;
                        OrderProduct product = line.GetComponent<OrderProduct>();
                        // Any price or quantity change on a row recomputes the total.
                        product.PriceChange += UpdateTotal;
                        Products.Add(product);
                        WWW LoadTexture = new WWW("file://" + GlobalClass.EscapeURL(data.MinPath));
                        // Thumbnails load one at a time, so the window waits for all of them.
                        yield return LoadTexture;
                        if (string.IsNullOrEmpty(LoadTexture.error))
                        {
                            line.transform.Find("ProductImage").GetComponent<Image>().sprite = ImageTool.LoadSpritSelfZoomByPath(LoadTexture.texture, 80, 80, true, true, false);
                        }
                    }
                }
            }
        }
        else
        {
            // If the plan file fails to load, the window still opens with no rows and a total of
            // 0.00.
            Debug.Log(LoadXml.error);
        }
        UpdateTotal();
        Windows.SetActive(true);
    }

    /// <summary>
    /// 合计：单价×数量
    /// </summary>
    void UpdateTotal()
    {
        double Total = 0;
        for (int i = 0; i < Products.Count; i++)
        {
            Total += Products[i].Price * Products[i].Sum;
        }
        // Example: 12.5 × 3 + 4 × 2 shows "45.50".
        TotalText.text = Total.ToString("0.00");
    }

    /// <summary>
    /// 查看铺贴包
    /// </summary>
    public void ShowPaving()
    {
        Paving.LoadPaving(PlanPath);
    }

    /// <summary>
    /// 关闭订单，回到场景
    /// </summary>
    public void Close()
    {
        Windows.SetActive(false);
        PlanController.UserPlan.WindowsUI.SetActive(true);
    }
}

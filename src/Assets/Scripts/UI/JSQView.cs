/*
 * Estimates how many tiles cover a floor area. Show spawns the calculator window, Calculate checks
 * the inputs and writes the result, and Close destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 计算器：根据铺贴面积和瓷砖尺寸计算需要的瓷砖数量
/// </summary>
public class JSQView : MonoBehaviour
{
    [Header("面积(平方米)")]
    public InputField AreaInput;
    [Header("瓷砖尺寸(毫米)")]
    public InputField WidthInput;
    public InputField HeightInput;
    public Text Result;

    public static void Show()
    {
        GameObject JSQ = Instantiate(Resources.Load("JSQ/JSQView")) as GameObject;
        JSQ.name = "JSQView";
    }

    public void Calculate()
    {
        float Area, Width, Height;
        // Any field that fails to parse or is zero or negative shows the prompt instead of a
        // count.
        if (!float.TryParse(AreaInput.text, out Area) || !float.TryParse(WidthInput.text, out Width) || !float.TryParse(HeightInput.text, out Height) || Area <= 0 || Width <= 0 || Height <= 0)
        {
            Result.text = "请输入面积和瓷砖尺寸";
            return;
        }
        // Dividing the tile area in mm² by 1,000,000 gives m², and the count rounds up. For
        // example, 10 m² with 600x600 tiles is 10 / 0.36 = 27.8, which becomes 28.
        Result.text = "需要瓷砖" + Mathf.CeilToInt(Area / (Width * Height / 1000000f)) + "片";
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}

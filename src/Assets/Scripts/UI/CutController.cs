/*
 * Cuts a product image to a smaller size and lays the cut on every floor in the room. GetProduct
 * shows the product and fills the size fields with its full size, and CutSize_EndEdit resets
 * invalid entries to that size. SetFoorTex crops from the bottom-left corner, passes the crop to
 * TextureController and applies it to each floor-tagged child of the room. DisMemory drops the
 * references so the image can be unloaded.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 切割：把选中的产品切割后铺到地面
/// </summary>
public class CutController : MonoBehaviour
{
    public static CutController UserCut;
    [Header("切割窗口中的产品图")]
    public RawImage ProductImage;
    [Header("切割后的尺寸(毫米)")]
    public InputField CutWidthInput;
    public InputField CutHeightInput;
    [System.NonSerialized]
    public bool IsCut;
    Texture2D ProductTexture;

    void Awake()
    {
        UserCut = this;
    }

    /// <summary>
    /// 在切割窗口显示选中的产品
    /// </summary>
    public void GetProduct(Texture2D Tex)
    {
        ProductTexture = Tex;
        ProductImage.texture = Tex;
        if (Tex != null)
        {
            CutWidthInput.text = Tex.width.ToString();
            CutHeightInput.text = Tex.height.ToString();
        }
    }

    /// <summary>
    /// 切割尺寸不能超出产品，否则恢复为产品尺寸
    /// </summary>
    public void CutSize_EndEdit(InputField TextBox)
    {
        if (ProductTexture != null)
        {
            // Each field is checked against its own axis. For example, on an 800-wide product,
            // entering 900, 0 or text in the width field resets it to 800.
            int Max = TextBox == CutWidthInput ? ProductTexture.width : ProductTexture.height;
            int Size;
            if (!int.TryParse(TextBox.text, out Size) || Size <= 0 || Size > Max)
            {
                TextBox.text = Max.ToString();
            }
        }
    }

    /// <summary>
    /// 取消切割：释放图片
    /// </summary>
    public void DisMemory()
    {
        ProductImage.texture = null;
        ProductTexture = null;
        // Both references are cleared first, so UnloadUnusedAssets can free the texture if nothing
        // else holds it.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 确定切割：从产品左下角切出设定的尺寸，铺到房间的地面
    /// </summary>
    public void SetFoorTex()
    {
        if (ProductTexture != null)
        {
            // Parse relies on CutSize_EndEdit having left a whole number within the product size;
            // any other text throws.
            int Width = int.Parse(CutWidthInput.text);
            int Height = int.Parse(CutHeightInput.text);
            Texture2D CutTexture = new Texture2D(Width, Height, TextureFormat.RGB24, false);
            // GetPixels(0, 0, w, h) starts at the bottom-left, so a 300x300 cut from an 800x800
            // product keeps its lower-left corner. The source must be readable.
            CutTexture.SetPixels(ProductTexture.GetPixels(0, 0, Width, Height));
            CutTexture.Apply();
            CutTexture.name = ProductTexture.name;
            TextureController.UserTexture.SetCutTexture(CutTexture, Width, Height);
            Transform Room = ModeStaticClass.ModeClass.transform.parent;
            for (int i = 0; i < Room.childCount; i++)
            {
                if (Room.GetChild(i).tag == "floor")
                {
                    TextureController.UserTexture.GroupSetTex(Room.GetChild(i).gameObject);
                }
            }
        }
    }
}

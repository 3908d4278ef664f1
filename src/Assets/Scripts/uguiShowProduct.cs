/*
 * Shows one shared product viewer with a caption. GetBox creates ShowProductCanvas from Resources
 * or reuses the open one. Show either takes a ready Sprite or downloads the image from a URL in a
 * coroutine, and Close destroys the viewer and clears the static reference.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 产品大图显示(带说明文字)
/// </summary>
public class uguiShowProduct : MonoBehaviour
{
    public static GameObject ShowBox;
    public Image ProductImage;
    public Text Message;

    public static void Show(Sprite Image, string Message)
    {
        GetBox().SetProduct(Image, Message);
    }

    public static void Show(string Url, string Message)
    {
        uguiShowProduct Box = GetBox();
        Box.Message.text = Message;
        // The caption appears at once, while the image changes only after the download finishes,
        // so the previous sprite shows until then.
        Box.StartCoroutine(Box.ILoadImage(Url));
    }

    static uguiShowProduct GetBox()
    {
        if (ShowBox == null)
        {
            ShowBox = Instantiate(Resources.Load("ShowProductCanvas")) as GameObject;
            ShowBox.name = "ShowProductCanvas";
        }
        return ShowBox.GetComponent<uguiShowProduct>();
    }

    void SetProduct(Sprite Image, string Text)
    {
        ProductImage.sprite = Image;
        Message.text = Text;
    }

    IEnumerator ILoadImage(string Url)
    {
        using (WWW LoadImage = new WWW(Url))
        {
            yield return LoadImage;
            // On a download error, the sprite is left as it was and no message is shown.
            if (string.IsNullOrEmpty(LoadImage.error))
            {
                ProductImage.sprite = ImageTool.CreatSprite(LoadImage.texture);
            }
        }
    }

    public void Close()
    {
        Destroy(ShowBox);
        ShowBox = null;
    }
}

/*
 * Produces a picture of a QR code with a caption. Creat instantiates the CreateImageView prefab
 * from Resources, fills in its image and text, and starts IRender on it. IRender renders the Card
 * through RenderCamera into a temporary RenderTexture of the card's size and reads it back as a
 * Texture2D. It then destroys the temporary texture and the whole view, and hands the texture to
 * the callback. The result therefore arrives asynchronously, never inside the Creat call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 生成带说明文字的二维码图片：二维码和文字放在卡片上，由相机渲染成图片
/// </summary>
public class CreateImageView : MonoBehaviour
{
    public Camera RenderCamera;
    [Header("卡片(图片的尺寸)")]
    public RectTransform Card;
    public RawImage QRImage;
    public Text Message;

    public static void Creat(Texture2D QRTexture, string Text, UnityAction<Texture2D> CallBack)
    {
        GameObject View = Instantiate(Resources.Load("Product/CreateImageView")) as GameObject;
        CreateImageView Creater = View.GetComponent<CreateImageView>();
        Creater.QRImage.texture = QRTexture;
        Creater.Message.text = Text;
        Creater.StartCoroutine(Creater.IRender(CallBack));
    }

    IEnumerator IRender(UnityAction<Texture2D> CallBack)
    {
        // Waiting for the end of the frame lets the texture and text set in Creat take part in a
        // frame before the camera renders them.
        yield return new WaitForEndOfFrame();
        // Sizes are floored to whole pixels, so a width of 512.7 becomes 512.
        int Width = Mathf.FloorToInt(Card.sizeDelta.x);
        int Height = Mathf.FloorToInt(Card.sizeDelta.y);
        RenderTexture RT = new RenderTexture(Width, Height, 24);
        RenderCamera.targetTexture = RT;
        RenderCamera.Render();
        Texture2D Tex = ImageTool.ReadRenderTexture(RT);
        // The camera is detached before the RenderTexture is destroyed, so it is not left
        // targeting a destroyed texture.
        RenderCamera.targetTexture = null;
        Destroy(RT);
        Destroy(gameObject);
        CallBack(Tex);
    }
}

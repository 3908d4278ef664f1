/*
 * Builds a scene share card away from the scene and returns its rendered image. CreatSceneShare
 * instantiates the prefab at 1000 on each axis, makes the QR code from Number, fills the text
 * fields and stores the callback. Start waits until the end of the first frame, when PrintCamera
 * has rendered into its target texture, reads that texture back, calls back and destroys the card.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 生成场景分享卡片：场景二维码和文字，由相机渲染成图片
/// </summary>
public class CreatPrint : MonoBehaviour
{
    public RawImage QRImage;
    public Text NameText;
    public Text NumberText;
    public Text StyleText;
    public Text TypeText;
    public Camera PrintCamera;
    UnityAction<Texture2D> CallBack;

    public static void CreatSceneShare(string Name, string Number, string Style, string Type, UnityAction<Texture2D> CallBack)
    {
        GameObject go = Instantiate(Resources.Load("CreatPrint")) as GameObject;
        go.name = "CreatPrint";
        go.transform.position = Vector3.one * 1000;
        CreatPrint Print = go.GetComponent<CreatPrint>();
        Print.QRImage.texture = QRTool.CreatQRTextureForString(Number, 1);
        Print.NameText.text = Name;
        Print.NumberText.text = Number;
        Print.StyleText.text = Style;
        Print.TypeText.text = Type;
        Print.CallBack = CallBack;
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        CallBack(ImageTool.ReadRenderTexture(PrintCamera.targetTexture));
        Destroy(gameObject);
    }
}

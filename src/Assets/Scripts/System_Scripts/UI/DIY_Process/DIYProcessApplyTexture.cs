/*
 * Renders a texture into a new one by laying out UI images in front of a prefab camera and reading
 * back that camera's render target. The static entry points instantiate the prefab and call a
 * Creat method right away. That method fills Area with mirrored copies of the source, or with the
 * source plus a cut-line overlay. It then creates a render target sized for the result and points
 * the camera at it. Start then launches the read-back coroutine, which passes the captured texture
 * to the callback and destroys the instance, and destroying the instance releases the render
 * target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using DG.Tweening;
using System;
using System.Linq.Expressions;
using UnityEngine.Events;

public class DIYProcessApplyTexture : MonoBehaviour /* *处理贴图类 */
{
    /// <summary>
    /// Receiver for the captured texture; set by either Creat method and invoked once at the end of
    /// IGetRTexture.
    /// </summary>
    private UnityAction<Texture2D> CallBack;
    /// <summary>
    /// Parent for every generated image and overlay; the copies are placed by anchoredPosition
    /// relative to its centre.
    /// </summary>
    public RectTransform Area;

    /// <summary>
    /// Render target of this instance's camera; created by a Creat method, read back in
    /// IGetRTexture and destroyed in OnDestroy.
    /// </summary>
    RenderTexture rt;

    #region 拼花接口与响应
    /// <summary>
    /// 调用此方法来处理拼花贴图后的贴图;
    /// </summary>
    /// <param name="Tex">原图片</param>
    /// <param name="Size">原图尺寸</param>
    /// <param name="type">拼花的类型</param>
    /// <param name="horizontal">横值</param>
    /// <param name="vertical">竖值</param>
    /// <param name="_CallBack">回调函数</param>
    public static void ShowAlignment(Texture2D Tex, Vector2 Size, AlignmentController.AlignmentType type, 
        float horizontal,float vertical, UnityEngine.Events.UnityAction<Texture2D> _CallBack)
    {
        // Each call builds its own instance, so every request has its own camera, render target
        // and callback.
        GameObject go = Instantiate(Resources.Load("DIYProcessApplyTexture")) as GameObject;
        go.name = "DIYProcessApplyTexture";
        go.transform.position = Vector3.one * 1000;
        // This runs before the instance's Start, so rt and CallBack are already set when the
        // read-back coroutine uses them.
        go.GetComponent<DIYProcessApplyTexture>().CreatAlignment(Tex, Size, type, horizontal,vertical, _CallBack);
    }
    private void CreatAlignment(Texture2D Tex, Vector2 Size, AlignmentController.AlignmentType type,
        float horizontal, float vertical, UnityAction<Texture2D> _CallBack) //创建拼花
    {
        CallBack = _CallBack;
        switch (type)
        {
            // Two copies stacked vertically: the target is horizontal times the source width by
            // twice vertical times its height, e.g. a 200x100 source with horizontal 1 and
            // vertical 1 gives a 200x200 target (sizes are floored).
            case AlignmentController.AlignmentType.Horizontal:
                {
                    //Y上下拼 x不变
                    Vector2 newSize = new Vector2((Tex.width) * horizontal, (Tex.height) * 2 * vertical); //新纹理尺寸

                    //创建一个RenderTexture，并且将相机的targetTexture设置为该RenderTexture
                     rt = new RenderTexture(Mathf.FloorToInt(newSize.x), Mathf.FloorToInt(newSize.y), 0, RenderTextureFormat.ARGB32);
                     GetComponent<Camera>().targetTexture = rt;

                    for (int i = 0; i < 2; i++)
                    {
                        GameObject RIGo = new GameObject(i + "");
                        Texture texture = Tex;
                        RawImage RI = RIGo.AddComponent<RawImage>();
                        RI.texture = texture;
                        RIGo.transform.SetParent(Area, false);
                        // With newSize built as above, both ratios come out at 1, so each copy is
                        // drawn at horizontal·width by vertical·height and fills half the target,
                        // 200x100 each in the example.
                        float scalemod = Mathf.Max(texture.width * horizontal / newSize.x, texture.height * vertical / (newSize.y * 0.5f));
                        Vector2 Len = new Vector2(texture.width * horizontal / scalemod, texture.height * vertical / scalemod);
                        RIGo.GetComponent<RectTransform>().sizeDelta = Len;
                        if (i == 0)
                        {
                            // The upper copy samples v from -vertical up to 0; the lower copy's
                            // negative height samples the same span in reverse, so the two meet as
                            // mirror images across the middle seam.
                            RI.uvRect = new Rect(0, 0 - vertical, 1, vertical);
                            // Offsets of half the copy height from Area's centre put this copy
                            // just above the seam and the next one just below it.
                            RIGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Len.y * 0.5f);
                        }
                        else
                        {
                            RIGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Len.y * 0.5f);
                            RI.uvRect = new Rect(0, 0, 1, -vertical);
                        }
                    }
                    break;
                }
            // Side by side: the target is twice horizontal times the width by vertical times the
            // height, e.g. a 200x100 source with horizontal 1.5 and vertical 1 gives 600x100.
            case AlignmentController.AlignmentType.Vertical:
                {
                    //左右拼 y不变
                    Vector2 newSize = new Vector2((Tex.width * 2) * horizontal, (Tex.height) * vertical); //新纹理尺寸

                    //创建一个RenderTexture，并且将相机的targetTexture设置为该RenderTexture
                     rt = new RenderTexture(Mathf.FloorToInt(newSize.x), Mathf.FloorToInt(newSize.y), 0, RenderTextureFormat.ARGB32);
                     GetComponent<Camera>().targetTexture = rt;

                    for (int i = 0; i < 2; i++)
                    {
                        GameObject RIGo = new GameObject(i + "");
                        Texture texture = Tex;
                        RawImage RI = RIGo.AddComponent<RawImage>();
                        RI.texture = texture;
                        RIGo.transform.SetParent(Area, false);
                        float scalemod = Mathf.Max(texture.width * horizontal / (newSize.x * 0.5f), texture.height * vertical / newSize.y);
                        Vector2 Len = new Vector2(texture.width * horizontal / scalemod, texture.height * vertical / scalemod);
                        RIGo.GetComponent<RectTransform>().sizeDelta = Len;
                        if (i == 0)
                        {
                            // The left copy samples u from 0 to horizontal and the right copy
                            // samples it backwards from horizontal to 0, so the right half mirrors
                            // the left.
                            RI.uvRect = new Rect(0, 0, horizontal, 1);
                            RIGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(-Len.x * 0.5f, 0);
                        }
                        else
                        {
                            RIGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(Len.x * 0.5f, 0);
                            RI.uvRect = new Rect(horizontal, 0, -horizontal, 1);
                        }
                    }
                    break;
                }
            // Four quadrants, each at the scaled source size, so the target is twice the scaled
            // size on both axes.
            case AlignmentController.AlignmentType.All:
                {
                    //十字拼 
                    Vector2 newSize = new Vector2((Tex.width * 2) * horizontal, (Tex.height * 2) * vertical);

                    //创建一个RenderTexture，并且将相机的targetTexture设置为该RenderTexture
                     rt = new RenderTexture(Mathf.FloorToInt(newSize.x), Mathf.FloorToInt(newSize.y), 0, RenderTextureFormat.ARGB32);
                     GetComponent<Camera>().targetTexture = rt;

                    for (int i = 0; i < 4; i++)
                    {
                        GameObject RIGo = new GameObject(i + "");
                        Texture texture = Tex;
                        RawImage RI = RIGo.AddComponent<RawImage>();
                        RI.texture = texture;
                        RIGo.transform.SetParent(Area, false);
                        float scalemod = Mathf.Max(texture.width * horizontal / (newSize.x*0.5f), texture.height*vertical / (newSize.y * 0.5f));
                        Vector2 Len = new Vector2(texture.width*horizontal / scalemod, texture.height*vertical / scalemod);
                        RIGo.GetComponent<RectTransform>().sizeDelta = Len;

                        // Quadrants run top-left, top-right, bottom-right, bottom-left; top-right
                        // flips u, bottom-left flips v and bottom-right flips both, so every
                        // shared edge is a mirror seam.
                        switch (i)
                        {
                            case 0: 
                                {
                                    RIGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(-Len.x * 0.5f, Len.y * 0.5f);
                                    RI.uvRect = new Rect(0, 0 - vertical, horizontal, vertical);
                                    break;
                                }
                            case 1:
                                {
                                    RIGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(Len.x * 0.5f, Len.y * 0.5f);
                                    RI.uvRect = new Rect(horizontal, 0-vertical, -horizontal, vertical);
                                    break;
                                }
                            case 2:
                                {
                                    RIGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(Len.x * 0.5f, -Len.y * 0.5f);
                                    RI.uvRect = new Rect(horizontal, 0, -horizontal, -vertical);
                                    break;
                                }
                            case 3:
                                {
                                    RIGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(-Len.x * 0.5f, -Len.y * 0.5f);
                                    RI.uvRect = new Rect(0, 0, horizontal, -vertical);
                                    break;
                                }
                        }
                    }
                    break;
                }
        }
    }
    #endregion

    #region 纸方接口与响应
    /// <summary>
    /// 调用此方法来处理纸方操作后的贴图;
    /// </summary>
    /// <param name="Tex"></param>
    /// <param name="Type"></param>
    /// <param name="Direction"></param>
    /// <param name="CellSize"></param>
    /// <param name="ZFWidth"></param>
    /// <param name="ZFColor"></param> 
    /// <param name="_CallBack"></param>
    public static void ShowCut(Texture2D Tex, ZFType.Type Type, ZFType.Direction Direction, 
        Vector2Int CellSize, int ZFWidth, Color ZFColor, UnityAction<Texture2D> _CallBack)
    {
        GameObject go = Instantiate(Resources.Load("DIYProcessApplyTexture")) as GameObject;
        go.name = "DIYProcessApplyTexture";
        go.transform.position = Vector3.one*1000;
        go.GetComponent<DIYProcessApplyTexture>().CreatCut(Tex ,Type , Direction, CellSize, ZFWidth, ZFColor, _CallBack);
    }
    private void CreatCut(Texture2D Tex, ZFType.Type Type, ZFType.Direction Direction, 
        Vector2Int CellSize, int ZFWidth, Color ZFColor, UnityAction<Texture2D> _callback) //创建纸方
    {
        CallBack = _callback;
        GameObject go = null;

        // The source is drawn at its own pixel size and the target matches it, so the output keeps
        // the input dimensions.
        GameObject RIGO = new GameObject("RawImage");
        RIGO.transform.SetParent(Area, false);
        RIGO.AddComponent<RawImage>().texture = Tex;

        //创建一个RenderTexture，并且将相机的targetTexture设置为该RenderTexture
         rt = new RenderTexture(Tex.width, Tex.height, 0, RenderTextureFormat.ARGB32);
         GetComponent<Camera>().targetTexture = rt;
        RIGO.GetComponent<RectTransform>().sizeDelta =new Vector2(Tex.width, Tex.height);

        // The overlay prefab is chosen by Type and added after the RawImage, making it a later
        // sibling that draws on top of the picture.
        switch (Type)
        {
            case ZFType.Type.ZF:
                go = Instantiate(Resources.Load("DIYProcess/ZFBase")) as GameObject;
                go.name = "ZF";
                break;
            case ZFType.Type.Chamfer:
                go = Instantiate(Resources.Load("DIYProcess/ChamferBase")) as GameObject;
                go.name = "Chamfer";
                // Chamfer and slotting overlays ignore the requested colour and always use white.
                ZFColor = Color.white;
                break;
            case ZFType.Type.Slotting:
                go = Instantiate(Resources.Load("DIYProcess/SlottingBase")) as GameObject;
                go.name = "Slotting";
                ZFColor = Color.white;
                break;
        }
        go.transform.SetParent(Area, false);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(Tex.width, Tex.height);
        // The prefab's ZFType component receives the line settings: Column comes from CellSize.x,
        // Row from CellSize.y, and the line size is square, ZFWidth on both axes.
        ZFType ZFLines = go.GetComponent<ZFType>();
        ZFLines.TextureSize = new Vector2(Tex.width, Tex.height);
        ZFLines.CutType = Direction;
        ZFLines.ZFSize = new Vector2(ZFWidth , ZFWidth);
        ZFLines.Row = CellSize.y;
        ZFLines.Column = CellSize.x;
        ZFLines.ZFColor = ZFColor;
    }
    #endregion
    private void Start()
    {
        // Begins the read-back; the Creat call made right after Instantiate has already set up rt
        // and the callback.
        StartCoroutine("IGetRTexture");
    }
    private void OnDestroy()
    {
        // Releases the render target when the instance is destroyed, which IGetRTexture does after
        // handing over the result.
        Destroy(rt);
    }
    IEnumerator IGetRTexture()
    {
        // The two end-of-frame waits let the camera render at least one full frame into rt after
        // the images were arranged, before rt is read back.
        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        // ReadPixels copies from the active render target, so rt is made active for the read and
        // cleared again afterwards.
        RenderTexture.active = rt;
        Texture2D tex=null;
        //获取rt内的像素
        int height = rt.height;
        int width = rt.width;
        // RGB24 keeps colour only, so any transparency in rt is dropped; no mipmaps are created.
        tex =
            new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        RenderTexture.active = null;
        tex.filterMode = FilterMode.Trilinear;
        // Apply uploads the read pixels so the texture is ready to use when the callback receives
        // it.
        tex.Apply();

        // The new texture goes to the callback; this object keeps no reference to it and does not
        // destroy it.
        CallBack.Invoke(tex);

        // Destroying the instance triggers OnDestroy, which releases rt.
        Destroy(gameObject);
    }
}

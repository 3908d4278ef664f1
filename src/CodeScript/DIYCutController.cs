/*
 * Loads a user image from the camera or album and passes it through TransFormController. It then
 * previews the image fitted into Area and lets the user pick a cut size and joint (ZF) settings.
 * SetTexture resets the cut to the whole image, and CreatCutArea puts a draggable transparent
 * overlay over the preview at the cut size, repeated over rows and columns when single cut is off.
 * ApplyCutTexture maps the overlay back to source pixels, copies that region and reads the
 * type/direction toggles and width slider. It adds joints through DIYProcessApplyTexture.ShowCut
 * when all three are set, then sends the result to UserProduct (Save) or TextureController
 * (Apply). OriginalTexture, CutWidth/CutHeight and CutArea are shared between these steps, and
 * CreatCutArea must run before applying because ApplyCutTexture reads CutArea.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DIYCutController : MonoBehaviour
{

    /// <summary>
    /// Last cropped texture. It is only assigned when a real crop happens, not when the whole image
    /// is used.
    /// </summary>
    public Texture2D CutTexture;
    /// <summary>
    /// Cached canvas scale factor; 0 means it has not been fetched yet.
    /// </summary>
    private float m_PrevScaleFactor;
    public Color[] ZFColor;

    [Header("产品切割区")]
    public RectTransform Area;
    public RawImage ProductImage;

    [Header("产品信息")]
    public Text OriginalSizeText;
    public InputField CutWidthInputField;
    public InputField CutHeightInputField;
    public Toggle SingleCutToggle;
    /// <summary>
    /// Cut size in source pixels. It stays 0 until SetTexture runs, and CreatCutArea does nothing
    /// while either value is 0.
    /// </summary>
    private int CutWidth;
    private int CutHeight;

    [Header("砖缝参数")]
    public Slider ZFWidthSlider;
    public RectTransform ZFTypeList;
    public RectTransform ZFDirectionList;
    private float ZFWidth;
    /// <summary>
    /// Index into ZFColor. It stays 0 until a color toggle is turned on.
    /// </summary>
    private int ZFColorIndex;

    private RectTransform CutArea;
    [System.NonSerialized]
    public bool IsChangeTexture;
    /// <summary>
    /// The unscaled source image. All pixel math uses its size, and WidthEditEnd and HeightEditEnd
    /// do nothing while it is null.
    /// </summary>
    private Texture2D OriginalTexture;

    /// <summary>
    /// Fetched lazily. An exception falls back to 1, and a fetched 0 is fetched again on the next
    /// read.
    /// </summary>
    private float PrevScaleFactor
    {
        get
        {
            if (m_PrevScaleFactor == 0)
            {
                try
                {
                    m_PrevScaleFactor = UICanvesScaler.GetUICanvesScaler(transform).PrevScaleFactor;
                }
                catch
                {
                    m_PrevScaleFactor = 1;
                }
            }
            return m_PrevScaleFactor;
        }
    }
    public static DIYCutController Init;
    void Awake()
    {
        // Only the first instance registers itself.
        if (Init == null)
            Init = this;
    }
    public void OpenCamera()
    {
        // Needs '1' at index 1 of Permissions. Otherwise the upgrade prompt is shown, and OK opens
        // GlobalClass.UpdateUrl.
        if (UserDataHelper.Permissions.Substring(1, 1) == "1")
        {
            ImageViewer.GetImageForCamera((Tex) =>
            {
                if (Tex != null)
                {
                    SuccessLoadImage(Tex);
                }
                else
                {
                    UguiMessageBox.Show("提示", "操作失败");
                }
            });
        }
        else
        {
            UguiMessageBox.Show("提示", "您的账号没有该功能权限，是否获取权限？", UguiMessageButtonStyle.OkAndCanel, (Ubtn) =>
            {
                if (Ubtn == UguiMessageButton.Ok)
                {
                    Application.OpenURL(GlobalClass.UpdateUrl);
                }
            });
        }
    }

    public void OpenAlbum(GameObject go)
    {
        // Uses the same permission check and prompt as OpenCamera, but takes the image from the
        // album.
        if (UserDataHelper.Permissions.Substring(1, 1) == "1")
        {
            ImageViewer.GetImageForPhoto((Tex) =>
            {
                if (Tex != null)
                {
                    SuccessLoadImage(Tex);
                }
                else
                {
                    UguiMessageBox.Show("提示", "操作失败");
                }
            }, go);
        }
        else
        {
            UguiMessageBox.Show("提示", "您的账号没有该功能权限，是否获取权限？", UguiMessageButtonStyle.OkAndCanel, (Ubtn) =>
            {
                if (Ubtn == UguiMessageButton.Ok)
                {
                    Application.OpenURL(GlobalClass.UpdateUrl);
                }
            });
        }
    }

    private void SuccessLoadImage(Texture2D Tex)
    {
        TransFormController.Show(Tex, (ResultTexture) =>
        {
            // The name is "Default" followed by 14 digits: year, month, day, hour, minute, second.
            ResultTexture.name = "Default" + DateTime.Now.ToString("yyyyMMddHHmmss");
            SetTexture(ResultTexture);
        });
    }

    public void SetTexture(Texture2D Tex)
    {
        OriginalTexture = Tex; //将用户图片指定给显示图片UI组件
        // Fit-inside scale: a 2000x1000 image in a 500x400 Area gives max(4, 2.5) = 4, so the
        // preview is 500x250.
        float scale_height = Mathf.Max(Tex.width / Area.sizeDelta.x, Tex.height / Area.sizeDelta.y);
        Vector2 size = new Vector2(Tex.width / scale_height, Tex.height / scale_height);
        OriginalSizeText.text = Tex.width.ToString() + "X" + Tex.height.ToString();
        ProductImage.GetComponent<RectTransform>().sizeDelta = size;
        // The preview pixels are resampled to preview size times the canvas factor, so 500x250 at
        // factor 2 becomes 1000x500.
        ProductImage.texture = ImageTool.ZoomTextureByTexture(Tex, Mathf.FloorToInt(size.x * PrevScaleFactor), Mathf.FloorToInt(size.y * PrevScaleFactor), false, true);
        ProductImage.gameObject.SetActive(true);
        //将用户图片尺寸作为填充值
        CutWidthInputField.text = OriginalTexture.width.ToString();
        CutHeightInputField.text = OriginalTexture.height.ToString();
        CutWidth = OriginalTexture.width;
        CutHeight = OriginalTexture.height;
        CreatCutArea();
    }
    public void ZFWidth_ChangeValue(Text numberText)
    {
        ZFWidth = ZFWidthSlider.value;
        // Shown rounded to a whole number.
        numberText.text = ZFWidth.ToString("0");
    }
    public void ZFColor_ChangeValue(Toggle Tog)
    {
        if (Tog.isOn)
        {
            // The toggle's name is the ZFColor index. An existing overlay is recolored without
            // being rebuilt.
            ZFColorIndex = int.Parse(Tog.name);
            ZFType ZF = ProductImage.GetComponentInChildren<ZFType>();
            if (ZF != null)
                ZF.ZFColor = ZFColor[ZFColorIndex];
        }
    }

    public void SingleCut_ChangeValue(Toggle Tog)
    {
        CreatCutArea();
    }
    //设置切口X轴尺寸
    public void WidthEditEnd()
    {
        if (OriginalTexture == null)
            return;
        // Empty, "0", wider than the image, or below 1 resets the field to the full width. A
        // fraction is floored, so "350.7" becomes 350.
        if (CutWidthInputField.text == string.Empty || CutWidthInputField.text == "0"
            || float.Parse(CutWidthInputField.text) > OriginalTexture.width || float.Parse(CutWidthInputField.text) < 1)
        {
            CutWidthInputField.text = OriginalTexture.width.ToString();
        }
        CutWidth = Mathf.FloorToInt(float.Parse(CutWidthInputField.text));
        CreatCutArea();
    }
    //设置切口Y轴尺寸
    public void HeightEditEnd()
    {
        if (OriginalTexture == null)
            return;
        // Same rule as WidthEditEnd, but against the image height.
        if (CutHeightInputField.text == string.Empty || CutHeightInputField.text == "0"
            || float.Parse(CutHeightInputField.text) > OriginalTexture.height || float.Parse(CutHeightInputField.text) < 1)
        {
            CutHeightInputField.text = OriginalTexture.height.ToString();
        }
        CutHeight = Mathf.FloorToInt(float.Parse(CutHeightInputField.text));
        CreatCutArea();
    }


    public void CreatCutArea()
    {
        if (CutWidth != 0 && CutHeight != 0)
        {
            int Row = 1;
            int Column = 1;
            if (!SingleCutToggle.isOn)//选择切片尺寸
            {
                // Integer division: a 2000x1000 image with a 600x400 cut gives Column 3 and Row 2,
                // so the grid covers 1800x800 source pixels.
                Row = OriginalTexture.height / CutHeight;
                Column = OriginalTexture.width / CutWidth;
            }
            RectTransform PreviewSize = ProductImage.GetComponent<RectTransform>();
            // Removes the previous overlay and any other children of the preview before the new
            // one is added.
            GlobalClass.ClearList(PreviewSize);
            // Converts grid pixels to preview units. With the 500x250 preview above, the ratio is
            // 0.25, so the overlay is 450x200.
            Vector2 TextureSize = new Vector2(Column * CutWidth * (PreviewSize.sizeDelta.x / OriginalTexture.width), (Row * CutHeight) * (PreviewSize.sizeDelta.y / OriginalTexture.height));
            GameObject ds = Instantiate(Resources.Load("DIYProcess/ZFBase")) as GameObject; //生成砖缝容球
            ds.GetComponent<ZFType>().Row = Row;
            ds.GetComponent<ZFType>().Column = Column;
            ds.GetComponent<ZFType>().TextureSize = TextureSize; //重设砖缝容器尺寸 为贴图显示UI组件尺寸
            ds.GetComponent<ZFType>().ZFSize = Vector2.one * 2;//初始砖缝尺寸为2,宽窄方向皆可用
            ds.GetComponent<ZFType>().ZFColor = ZFColor[ZFColorIndex];//砖缝颜色
            ds.name = "CutArea";
            ds.transform.SetParent(PreviewSize, false);
            ds.GetComponent<RectTransform>().sizeDelta = TextureSize;
            // The overlay borrows the input field's sprite but is fully transparent. WindowsDrag
            // is added so the user can move it.
            ds.AddComponent<Image>().sprite = CutWidthInputField.GetComponent<Image>().sprite;
            ds.GetComponent<Image>().color = Color.clear;
            ds.AddComponent<WindowsDrag>();
            CutArea = ds.GetComponent<RectTransform>();
        }
    }
    public void Apply()
    {
        ApplyCutTexture(false);
    }
    /// <summary>
    /// 应用切割：保存切割图片
    /// </summary>
    private void ApplyCutTexture(bool Save)
    {
        if (OriginalTexture != null)
        {
            Texture2D NormalRenderTexture = OriginalTexture;//切割原图
            float AreaWidth = CutArea.sizeDelta.x;//切割大小
            float AreaHeight = CutArea.sizeDelta.y;
            Vector2 CutPosition = CutArea.anchoredPosition;//切割位置
            RectTransform PreviewSize = ProductImage.GetComponent<RectTransform>();//预览大小
            Bounds PreviewBouds = new Bounds(PreviewSize.rect.center, PreviewSize.rect.size);//预览大小
            Vector2 PreviewSizee = PreviewBouds.size;
            //由于预览大小和实际大小不一定同等比例，同时存在因适配而存在的偏移量，因此计算切割框覆盖到的像素区域需要重新计算
            Texture2D CutNormalRenderTexture;
            int Row = 1;
            int Column = 1;
            if (!SingleCutToggle.isOn)//选择切片尺寸
            {
                Row = OriginalTexture.height / CutHeight;
                Column = OriginalTexture.width / CutWidth;
            }
            // An overlay the same size as the preview means the whole image is used as is, and
            // CutTexture is left unchanged.
            if (!Mathf.Approximately(AreaWidth, PreviewBouds.size.x) || !Mathf.Approximately(AreaHeight, PreviewBouds.size.y))//需要切割
            {
                // The preview keeps the image's aspect ratio from SetTexture, so the width ratio
                // serves both axes.
                float ScaleRatio = OriginalTexture.width / PreviewSizee.x;
                int size_x = CutWidth * Column;//切割横向长度
                int size_y = CutHeight * Row;//切割纵向长度
                // Turns the overlay's anchored position into its lower-left corner measured from
                // the preview's lower-left. Example: a 500x250 preview, a 450x200 overlay at
                // (10,-5) and ratio 4 give ((10-225+250), (-5-100+125)) x 4 = (140, 80).
                Vector2 NewPosition = (CutPosition - CutArea.sizeDelta * 0.5f + (Vector2)PreviewBouds.size * 0.5f) * ScaleRatio;//计算切割框对应图像切割后左下角坐标
                int pos_x = Mathf.FloorToInt(NewPosition.x);//强制转换为整型
                int pos_y = Mathf.FloorToInt(NewPosition.y);
                // Shifts the crop back inside the image first, then clamps it at 0.
                // Column*CutWidth never exceeds the width (likewise for height), so the final
                // region always fits.
                if (pos_x + size_x > OriginalTexture.width)//防止溢出（超出切割长度）
                {
                    pos_x = OriginalTexture.width - size_x;
                }
                if (pos_y + size_y > OriginalTexture.height)//防止溢出（超出切割长度）
                {
                    pos_y = OriginalTexture.height - size_y;
                }
                if (pos_x < 0)//防止溢出（超出原图）
                {
                    pos_x = 0;
                }
                if (pos_y < 0)//防止溢出（超出原图）
                {
                    pos_y = 0;
                }
                CutNormalRenderTexture = new Texture2D(size_x, size_y, TextureFormat.RGB24, false);
                CutNormalRenderTexture.filterMode = FilterMode.Trilinear;

                Color[] CutPixel = NormalRenderTexture.GetPixels(pos_x, pos_y, size_x, size_y);
                CutNormalRenderTexture.SetPixels(CutPixel);   //获取切割区域全部像素
                CutNormalRenderTexture.Apply();//重设贴图像素为切割像素
                CutTexture = CutNormalRenderTexture;//保存该图片
            }
            else
            {
                CutNormalRenderTexture = NormalRenderTexture;
            }

            // If several type toggles are on, the last one in child order wins. Unknown names
            // leave None.
            ZFType.Type SingleType = ZFType.Type.None;//填充砖缝类型
            for (int i = 0; i < ZFTypeList.childCount; i++)
            {
                Toggle ZFtype = ZFTypeList.GetChild(i).GetComponent<Toggle>();
                if (ZFtype != null && ZFtype.isOn)
                {
                    switch (ZFtype.name)
                    {
                        case "Chamfer"://砖边
                            SingleType = ZFType.Type.Chamfer;
                            break;
                        case "Slotting"://推槽
                            SingleType = ZFType.Type.Slotting;
                            break;
                        case "ZF"://砖缝
                            SingleType = ZFType.Type.ZF;
                            break;
                    }
                }
            }

            ZFType.Direction SingleDirection = ZFType.Direction.None;//砖缝填充方向
            for (int i = 0; i < ZFDirectionList.childCount; i++)
            {
                Toggle ZFDirection = ZFDirectionList.GetChild(i).GetComponent<Toggle>();
                if (ZFDirection != null && ZFDirection.isOn)
                {
                    switch (ZFDirection.name)
                    {
                        case "Horizontal"://水平
                            SingleDirection = ZFType.Direction.Horizontal;
                            break;
                        case "Vertical"://垂直
                            SingleDirection = ZFType.Direction.Vertical;
                            break;
                        case "All"://交叉
                            SingleDirection = ZFType.Direction.All;
                            break;
                    }
                }
            }

            int ZFWidth = Mathf.FloorToInt(ZFWidthSlider.value);//砖缝尺寸
            // Joints are added only when type, direction and width are all set; otherwise the crop
            // is used directly. The grid is passed as (Column, Row).
            if (SingleType != ZFType.Type.None && SingleDirection != ZFType.Direction.None && ZFWidth > 0)//添加砖缝
            {
                DIYProcessApplyTexture.ShowCut(CutNormalRenderTexture, SingleType, SingleDirection, new Vector2Int(Column, Row), ZFWidth, ZFColor[ZFColorIndex], (ResultTexture) =>
                {
                    if (Save)
                    {
                        UserProduct.Init.Show(ResultTexture);
                    }
                    else
                    {
                        // Records a summary string, for example type ZF, width 2, direction All,
                        // color 1 gives "ZF2All1". The result takes the original image's name
                        // before it is handed to TextureController.
                        ConventionController.UserConvention.ZFInformation = SingleType.ToString() + ZFWidthSlider.value.ToString() + SingleDirection.ToString() + ZFColorIndex.ToString();
                        ResultTexture.name = OriginalTexture.name;
                        TextureController.UserTexture.SetCutTexture(ResultTexture, ResultTexture.width, ResultTexture.height);
                        ResultTexture = null;
                        Resources.UnloadUnusedAssets();
                        UguiNoticeBox.Show("图片加载成功，现在可以直接铺贴");
                    }
                    Resources.UnloadUnusedAssets();//释放内存
                    // Either way, the DIY panel is closed after the result is handed off.
                    DIYProcess.Init.DIYProcessToggle.isOn = false;//关闭选项
                });
            }
            else//不添加砖缝
            {
                if (Save)
                {
                    UserProduct.Init.Show(CutNormalRenderTexture);
                }
                else
                {
                    // Unused settings still go into the string, for example "None3Horizontal0"
                    // when no type is chosen.
                    ConventionController.UserConvention.ZFInformation = SingleType.ToString() + ZFWidthSlider.value.ToString() + SingleDirection.ToString() + ZFColorIndex.ToString();
                    CutNormalRenderTexture.name = OriginalTexture.name;
                    TextureController.UserTexture.SetCutTexture(CutNormalRenderTexture, CutNormalRenderTexture.width, CutNormalRenderTexture.height);
                    CutNormalRenderTexture = null;
                    Resources.UnloadUnusedAssets();
                    UguiNoticeBox.Show("图片加载成功，现在可以直接铺贴");
                }
                Resources.UnloadUnusedAssets();//释放内存
                DIYProcess.Init.DIYProcessToggle.isOn = false;//关闭选项
            }
        }
    }

    /// <summary>
    /// Same flow as Apply, but the result goes to UserProduct.
    /// </summary>
    public void Save()
    {
        ApplyCutTexture(true);
    }
}

/*
 * Lets the user load a product image from the camera or album and preview it as mirrored tiles in
 * Area: two cells stacked (Horizontal), two side by side (Vertical), or four (All). CreatTypeUI
 * builds the cells and sets CellSize, which UpdateAreaChild and AreaDrag then rely on. The
 * sliders, dragging and the size fields all adjust the fraction of each cell that is shown, and
 * the fields report the resulting output size in pixels. Rotation rebuilds OriginalTexture and the
 * preview. Save and Apply send the texture, size, type and slider fractions to
 * DIYProcessApplyTexture.ShowAlignment and then clear all state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Threading;
using UnityEngine.EventSystems;

//对齐控制器
public class AlignmentController : MonoBehaviour {

    /// <summary>
    /// Shows the loaded image as a sprite built from OriginalTexture, which is limited to 150 by
    /// 150; its sprite texture is also what the preview cells draw.
    /// </summary>
    [Header("产品区")]
    public Image ProductImage;

    /// <summary>
    /// Parent of the generated preview cells, with cells placed around its center; its sizeDelta
    /// limits how large each cell can be.
    /// </summary>
    [Header("显示区域")]
    public RectTransform Area;
    /// <summary>
    /// The slider values are the fraction of a cell's width (horizontal) or height (vertical) that
    /// is shown; drag and text input clamp them to 0.1–1.
    /// </summary>
    public Slider HorizontalSlider;
    public Slider VerticalSlider;

    [Header("类型")]
    public RectTransform TypePanel;
    /// <summary>
    /// None is the starting type, and it leaves the preview empty until a toggle picks a layout.
    /// </summary>
    private AlignmentType _type = AlignmentType.None;
    public AlignmentType Type {
        get { return _type; }
        // Every assignment rebuilds the preview, even when the value has not changed, and this
        // resets the sliders to 1.
        set {
            _type = value;
            CreatTypeUI();
        }
    }

    [Header("尺寸")]
    public InputField WidthField;
    public InputField HeightField;

    /// <summary>
    /// Full-resolution texture from SetTexture; the size fields, rotation and Save/Apply read it,
    /// and Clear sets it to null.
    /// </summary>
    private Texture2D OriginalTexture;
    public bool IsChangeTexture = false;

    /// <summary>
    /// Display size of one uncropped cell, as last computed by CreatTypeUI; it is zero until a
    /// layout has been built.
    /// </summary>
    private Vector2 CellSize;

    public Texture2D ApplyTexture;
    /// <summary>
    /// Converts pointer drag deltas in AreaDrag before they are divided by CellSize.
    /// </summary>
    public UICanvesScaler UICS;

    public static AlignmentController Init;

    void Awake() {
        // Only the first instance registers itself, so a later instance never replaces Init.
        if (Init == null) {
            Init = this;
        }
    }

    /// <summary>
    /// Hides the preview and empties the fields, but keeps OriginalTexture and the sprite; Clear
    /// nulls those first. Every child of TypePanel must have a Toggle, otherwise this throws.
    /// </summary>
    public void Reset() {
        ProductImage.gameObject.SetActive(false);
        GlobalClass.ClearList(Area);
        HorizontalSlider.gameObject.SetActive(false);
        VerticalSlider.gameObject.SetActive(false);

        for (int i = 0; i < TypePanel.childCount; i++) {
            // Turning a toggle off raises Type_ValueChange, which makes it interactable again but
            // leaves Type unchanged.
            TypePanel.GetChild(i).GetComponent<Toggle>().isOn = false;
        }

        WidthField.text = HeightField.text = string.Empty;
        IsChangeTexture = false;
    }

    #region 初始化获取图片

    public void OpenCamera() {
        // Continues only when the second character of the permissions string is "1"; a string
        // shorter than two characters makes Substring throw.
        if (UserDataHelper.Permissions.Substring(1, 1) == "1") {
            ImageViewer.GetImageForCamera((Texture2D Tex) => {
                if (Tex != null) {
                    SuccessLoadImage(Tex);
                } else {
                    UguiMessageBox.Show("提示", "操作失败");
                }
            });
        } else {
            // When that permission is missing, asks the user; OK opens GlobalClass.UpdateUrl and
            // Cancel does nothing.
            UguiMessageBox.Show("提示", "您的账号没有该功能权限，是否获取权限？", UguiMessageButtonStyle.OkAndCanel, (UguiMessageButton Ubtn) => {
                switch (Ubtn) {
                    case UguiMessageButton.OK:
                        Application.OpenURL(GlobalClass.UpdateUrl);
                        break;
                    case UguiMessageButton.Cancel:
                        break;
                    default:
                        break;
                }
            });
        }
    }

    public void OpenAlbum(GameObject go) {
        if (UserDataHelper.Permissions.Substring(1, 1) == "1") {
            // Same flow as OpenCamera, but passes go on to the album picker.
            ImageViewer.GetImageForPhoto((Texture2D Tex) => {
                if (Tex != null) {
                    SuccessLoadImage(Tex);
                } else {
                    UguiMessageBox.Show("提示", "操作失败");
                }
            }, go);
        } else {
            UguiMessageBox.Show("提示", "您的账号没有该功能权限，是否获取权限？", UguiMessageButtonStyle.OkAndCanel, (UguiMessageButton Ubtn) => {
                switch (Ubtn) {
                    case UguiMessageButton.OK:
                        Application.OpenURL(GlobalClass.UpdateUrl);
                        break;
                    case UguiMessageButton.Cancel:
                        break;
                    default:
                        break;
                }
            });
        }
    }

    private void SuccessLoadImage(Texture2D Tex) {
        // The picked image first goes through TransFormController, and only its result is used.
        // The name gets a 14-digit local timestamp, and Save/Apply later copy that name into
        // SelectTextureName.
        TransFormController.Show(Tex, (Texture2D ResultTexture) => {
            ResultTexture.name = "Default" + DateTime.Now.ToString("yyyyMMddHHmmss");
            SetTexture(ResultTexture);
        });
    }

    /// <summary>
    /// Entry point for both new and rotated images: it replaces OriginalTexture and the preview
    /// sprite, then rebuilds the cells for the current Type.
    /// </summary>
    public void SetTexture(Texture2D Tex) {
        Debug.Log("set");
        Tex.wrapMode = TextureWrapMode.Repeat;
        OriginalTexture = Tex;
        ProductImage.sprite = ImageTool.LoadSpritSelfZoomByPath(Tex, 150, 150, true, true, false);
        ProductImage.gameObject.SetActive(true);
        CreatTypeUI();
    }

    #endregion

    #region 对齐类型

    /// <summary>
    /// The checked toggle is made non-interactable, so the user cannot uncheck the active layout by
    /// clicking it. Only the names Horizontal, Vertical and All change Type.
    /// </summary>
    public void Type_ValueChange(Toggle Tog) {
        Tog.interactable = !Tog.isOn;

        if (Tog.isOn) {
            switch (Tog.name) {
                case "Horizontal":
                    Type = AlignmentType.Horizontal;
                    break;
                case "Vertical":
                    Type = AlignmentType.Vertical;
                    break;
                case "All":
                    Type = AlignmentType.All;
                    break;
            }
        }
    }

    /// <summary>
    /// The sliders are always hidden first, and only the branch for the chosen type shows them
    /// again. If there is no sprite, it returns with Area empty.
    /// </summary>
    private void CreatTypeUI() {
        GlobalClass.ClearList(Area);
        HorizontalSlider.gameObject.SetActive(false);
        VerticalSlider.gameObject.SetActive(false);

        if (ProductImage.sprite == null) {
            return;
        }

        //计算区域大小
        Vector2 AreaSize = Area.sizeDelta;

        //解禁输入框
        WidthField.readOnly = HeightField.readOnly = false;

        //根据类型创建UI
        switch (_type) {
            // Horizontal stacks two cells above and below the center line, and the lower one is
            // flipped vertically.
            case AlignmentType.Horizontal:

                for (int i = 0; i < 2; i++) {
                    GameObject g = new GameObject(i.ToString());

                    Texture tex = ProductImage.sprite.texture;

                    g.AddComponent<RawImage>().texture = tex;
                    g.transform.SetParent(Area, false);

                    // Fits one cell into half of Area in each direction. Example: a 300x150
                    // texture in a 400x400 Area gives Scale = max(300/200, 150/200) = 1.5, so
                    // newSize is 200x100.
                    float Scale = Mathf.Max(tex.width / (AreaSize.x * 0.5f), tex.height / (AreaSize.y * 0.5f));
                    Vector2 newSize = new Vector2(tex.width / Scale, tex.height / Scale);

                    // Every cell has the same size, so keeping the value from the last pass is
                    // enough.
                    CellSize = newSize;

                    g.GetComponent<RectTransform>().sizeDelta = newSize;

                    if (i == 0) {
                        // Each cell is offset by half its height, so the two cells meet at the
                        // center. In the example they sit at y = +50 and y = -50.
                        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, newSize.y * 0.5f);
                    } else {
                        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -newSize.y * 0.5f);
                        g.GetComponent<RawImage>().uvRect = new Rect(0, 0, 1, -1);
                    }
                }

                // The output width stays at the original width and is locked; the height is two
                // originals. For a 300x150 original the fields show 300 and 300.
                WidthField.text = OriginalTexture.width.ToString();
                WidthField.readOnly = true;
                HeightField.text = (OriginalTexture.height * 2).ToString();

                // A fresh layout starts fully shown, with fraction 1.
                VerticalSlider.value = 1f;
                VerticalSlider.gameObject.SetActive(true);

                break;

            // Vertical places two cells left and right of the center, and the right one is
            // mirrored horizontally.
            case AlignmentType.Vertical:

                for (int i = 0; i < 2; i++) {
                    GameObject g = new GameObject(i.ToString());

                    Texture tex = ProductImage.sprite.texture;

                    g.AddComponent<RawImage>().texture = tex;
                    g.transform.SetParent(Area, false);

                    float Scale = Mathf.Max(tex.width / (AreaSize.x * 0.5f), tex.height / (AreaSize.y * 0.5f));
                    Vector2 newSize = new Vector2(tex.width / Scale, tex.height / Scale);

                    CellSize = newSize;

                    g.GetComponent<RectTransform>().sizeDelta = newSize;

                    if (i == 0) {
                        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(-newSize.x * 0.5f, 0);
                    } else {
                        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(newSize.x * 0.5f, 0);
                        g.GetComponent<RawImage>().uvRect = new Rect(0, 0, -1, 1);
                    }
                }

                // The output width is doubled and the height is locked to the original height.
                WidthField.text = (OriginalTexture.width * 2).ToString();
                HeightField.text = OriginalTexture.height.ToString();
                HeightField.readOnly = true;

                HorizontalSlider.value = 1f;
                HorizontalSlider.gameObject.SetActive(true);

                break;

            case AlignmentType.All:

                // The four cells go clockwise from the top-left: 0 is normal, 1 is mirrored in x,
                // 2 in both x and y, and 3 in y.
                for (int i = 0; i < 4; i++) {
                    GameObject g = new GameObject(i.ToString());

                    Texture tex = ProductImage.sprite.texture;

                    g.AddComponent<RawImage>().texture = tex;
                    g.transform.SetParent(Area, false);

                    float Scale = Mathf.Max(tex.width / (AreaSize.x * 0.5f), tex.height / (AreaSize.y * 0.5f));
                    Vector2 newSize = new Vector2(tex.width / Scale, tex.height / Scale);

                    CellSize = newSize;

                    g.GetComponent<RectTransform>().sizeDelta = newSize;

                    switch (i) {
                        case 0:
                            g.GetComponent<RectTransform>().anchoredPosition = new Vector2(-newSize.x * 0.5f, newSize.y * 0.5f);
                            break;
                        case 1:
                            g.GetComponent<RectTransform>().anchoredPosition = new Vector2(newSize.x * 0.5f, newSize.y * 0.5f);
                            g.GetComponent<RawImage>().uvRect = new Rect(0, 0, -1, 1);
                            break;
                        case 2:
                            g.GetComponent<RectTransform>().anchoredPosition = new Vector2(newSize.x * 0.5f, -newSize.y * 0.5f);
                            g.GetComponent<RawImage>().uvRect = new Rect(0, 0, -1, -1);
                            break;
                        case 3:
                            g.GetComponent<RectTransform>().anchoredPosition = new Vector2(-newSize.x * 0.5f, -newSize.y * 0.5f);
                            g.GetComponent<RawImage>().uvRect = new Rect(0, 0, 1, -1);
                            break;
                    }
                }

                // Both output sizes are doubled, and both fields stay editable.
                WidthField.text = (OriginalTexture.width * 2).ToString();
                HeightField.text = (OriginalTexture.height * 2).ToString();

                HorizontalSlider.value = VerticalSlider.value = 1f;

                VerticalSlider.value = 1f;
                HorizontalSlider.gameObject.SetActive(true);
                VerticalSlider.gameObject.SetActive(true);

                break;

            default:
                break;
        }
    }

    #endregion

    #region 图像旋转

    /// <summary>
    /// The button's name picks the direction. Without a texture, and for any other name, nothing
    /// happens.
    /// </summary>
    public void RotateTexture(GameObject Btn) {
        if (OriginalTexture == null)
            return;

        switch (Btn.name) {
            case "RightRotation":
                StartCoroutine(RotationTexture(OriginalTexture, 1));
                break;
            case "LeftRotation":
                StartCoroutine(RotationTexture(OriginalTexture, -1));
                break;
        }
    }

    IEnumerator RotationTexture(Texture2D Texture, int Direction) {
        // Shows the waiting box and yields one frame before the heavy work, so the box can be
        // drawn.
        UguiWaitingBox.Show("处理中...");

        yield return null;

        int width = Texture.width;
        int height = Texture.height;

        // Width and height are swapped in the new texture; it keeps the source format and has no
        // mipmaps.
        Texture2D NewTexture2d = new Texture2D(height, width, Texture.format, false);
        NewTexture2d.name = Texture.name;

        // The pixels are read on the main thread. Only the index remapping is handed to
        // WaitForThreadedTask, and SetPixels/Apply run after the yield returns.
        Color[] colors = Texture.GetPixels();
        Color[] ncolors = new Color[width * height];

        if (Direction == 1) {//右旋

            int nwidth = height;
            int nheight = width;

            yield return new WaitForThreadedTask(() => {
                for (int x = 0; x < nwidth; x++) {
                    for (int y = 0; y < nheight; y++) {
                        // The new pixel (x, y) takes source row x, column width-1-y. Example with
                        // a 4x2 source: new (0,0) takes row 0, column 3.
                        ncolors[x + y * nwidth] = colors[(x * width) + nheight - 1 - y];
                    }
                }
            }, System.Threading.ThreadPriority.Normal);

            NewTexture2d.SetPixels(ncolors);
            NewTexture2d.Apply();

        } else {//左旋

            int nwidth = height;
            int nheight = width;

            yield return new WaitForThreadedTask(() => {
                for (int x = 0; x < nwidth; x++) {
                    for (int y = 0; y < nheight; y++) {
                        // The new pixel (x, y) takes source row height-1-x, column y. Example with
                        // a 4x2 source: new (0,0) takes row 1, column 0.
                        ncolors[x + y * nwidth] = colors[(height - 1 - x) * width + y];
                    }
                }
            }, System.Threading.ThreadPriority.Normal);

            NewTexture2d.SetPixels(ncolors);
            NewTexture2d.Apply();
        }

        // Rebuilding through SetTexture resets the crop fractions to 1 and uses the rotated
        // dimensions in the size fields.
        SetTexture(NewTexture2d);

        UguiWaitingBox.Close();
    }

    #endregion

    #region 保存|应用

    /// <summary>
    /// Runs only when both fields have text. float.Parse throws on text that is not a number. On
    /// top of what Apply does, the callback also shows the result through UserProduct.
    /// </summary>
    public void Save() {
        if (WidthField.text != string.Empty && HeightField.text != string.Empty) {
            float Width = float.Parse(WidthField.text);
            float Height = float.Parse(HeightField.text);

            DIYProcessApplyTexture.ShowAlignment(OriginalTexture, new Vector2(Width, Height), Type, HorizontalSlider.value, VerticalSlider.value, (Texture2D Tex) => {

                UserProduct.Init.Show(Tex);

                // Must run before Clear, which sets OriginalTexture to null.
                TextureController.UserTexture.SelectTextureName = OriginalTexture.name;
                TextureController.UserTexture.SetSelectTexture(Tex, Tex.width, Tex.height);
                
                Resources.UnloadUnusedAssets();

                //返回选择DIY精加工菜单
                DIYProcess.Init.DIYProcessToggle.isOn = false;

                //清空自身
                Clear();
            });
        }
    }

    /// <summary>
    /// Same as Save, except that the result is not shown through UserProduct.
    /// </summary>
    public void Apply() {
        if (WidthField.text != string.Empty && HeightField.text != string.Empty) {
            float Width = float.Parse(WidthField.text);
            float Height = float.Parse(HeightField.text);

            DIYProcessApplyTexture.ShowAlignment(OriginalTexture, new Vector2(Width, Height), Type, HorizontalSlider.value, VerticalSlider.value, (Texture2D Tex) => {

                TextureController.UserTexture.SelectTextureName = OriginalTexture.name;
                TextureController.UserTexture.SetSelectTexture(Tex, Tex.width, Tex.height);

                Resources.UnloadUnusedAssets();

                //返回选择DIY精加工菜单
                DIYProcess.Init.DIYProcessToggle.isOn = false;

                //清空自身
                Clear();
            });
        }
    }

    /// <summary>
    /// Setting the sprite to null makes CreatTypeUI return early. With OriginalTexture null,
    /// rotation and text input are ignored until a new image is loaded.
    /// </summary>
    private void Clear() {
        OriginalTexture = null;
        ProductImage.sprite = null;

        GlobalClass.ClearList(Area);
        Reset();
        Resources.UnloadUnusedAssets();
    }

    #endregion

    #region 拖拽

    public void AreaDrag(BaseEventData data) {
        if (Area.childCount == 0)
            return;

        // The converted drag delta is divided by CellSize to get a fraction of the cell. Example:
        // a CellSize of 200x100 and a converted delta of (20, -10) give (0.1, -0.1).
        Vector2 MoveDistance = UICS.PointToScreenPoint(((PointerEventData)data).delta);
        Vector2 Size = new Vector2(MoveDistance.x / CellSize.x, MoveDistance.y / CellSize.y);

        // Cell 0's current uvRect size is the present fraction, and the drag is added to it. Right
        // after a rebuild that size is 1, because the cell still has its default uvRect.
        VerticalSlider.value = Mathf.Clamp(Area.GetChild(0).GetComponent<RawImage>().uvRect.height + Size.y, 0.1f, 1f);
        HorizontalSlider.value = Mathf.Clamp(Area.GetChild(0).GetComponent<RawImage>().uvRect.width + Size.x, 0.1f, 1f);

        // Called directly, so the cells are updated even if slider events are not wired up.
        UpdateAreaChild();
    }

    #endregion

    #region 更新区域

    /// <summary>
    /// Crops every cell to the slider fractions and keeps them meeting at the center of Area. The
    /// size fields are recomputed as the doubled original size times the fraction, rounded by
    /// ToString("0").
    /// </summary>
    private void UpdateAreaChild() {
        if (Area.childCount == 0)
            return;

        WidthField.readOnly = HeightField.readOnly = false;

        //跟新区域节点
        switch (Type) {
            case AlignmentType.Horizontal:

                for (int i = 0; i < Area.childCount; i++) {
                    RectTransform Trans = Area.GetChild(i).GetComponent<RectTransform>();
                    RawImage Img = Area.GetChild(i).GetComponent<RawImage>();

                    float NewHeight = VerticalSlider.value;

                    switch (i) {
                        case 0:
                            // Cell 0 samples v from -h to 0 and cell 1 samples from 0 down to -h.
                            // Both read the same band, with cell 1 upside down, so the two meet on
                            // the same texture row.
                            Img.uvRect = new Rect(0, 0 - NewHeight, 1, NewHeight);
                            // Example: a CellSize of 200x100 with h = 0.5 gives each cell 200x50,
                            // centered at y = ±25.
                            Trans.sizeDelta = new Vector2(CellSize.x, CellSize.y * NewHeight);
                            Trans.anchoredPosition = new Vector2(0, Trans.sizeDelta.y * 0.5f);
                            break;
                        case 1:
                            Img.uvRect = new Rect(0, 0, 1, -NewHeight);
                            Trans.sizeDelta = new Vector2(CellSize.x, CellSize.y * NewHeight);
                            Trans.anchoredPosition = new Vector2(0, -Trans.sizeDelta.y * 0.5f);
                            break;
                    }
                }

                WidthField.text = OriginalTexture.width.ToString();
                WidthField.readOnly = true;
                // Example: a 150-pixel-high original with h = 0.5 gives round(150 * 2 * 0.5) =
                // 150.
                HeightField.text = ((OriginalTexture.height * 2f) * VerticalSlider.value).ToString("0");

                break;

            case AlignmentType.Vertical:

                for (int i = 0; i < Area.childCount; i++) {
                    RectTransform Trans = Area.GetChild(i).GetComponent<RectTransform>();
                    RawImage Img = Area.GetChild(i).GetComponent<RawImage>();

                    float NewWidth = HorizontalSlider.value;

                    switch (i) {
                        case 0:
                            // Cell 0 shows u from 0 to w and cell 1 shows u from w back to 0. They
                            // touch at column w, mirrored.
                            Img.uvRect = new Rect(0, 0, NewWidth, 1);
                            Trans.sizeDelta = new Vector2(CellSize.x * NewWidth, CellSize.y);
                            Trans.anchoredPosition = new Vector2(-Trans.sizeDelta.x * 0.5f, 0);
                            break;
                        case 1:
                            Img.uvRect = new Rect(NewWidth, 0, -NewWidth, 1);
                            Trans.sizeDelta = new Vector2(CellSize.x * NewWidth, CellSize.y);
                            Trans.anchoredPosition = new Vector2(Trans.sizeDelta.x * 0.5f, 0);
                            break;
                    }
                }

                WidthField.text = ((OriginalTexture.width * 2f) * HorizontalSlider.value).ToString("0");
                HeightField.text = OriginalTexture.height.ToString();
                HeightField.readOnly = true;

                break;

            case AlignmentType.All:

                for (int i = 0; i < Area.childCount; i++) {
                    RectTransform Trans = Area.GetChild(i).GetComponent<RectTransform>();
                    RawImage Img = Area.GetChild(i).GetComponent<RawImage>();

                    float NewWidth = HorizontalSlider.value;
                    float NewHeight = VerticalSlider.value;

                    switch (i) {
                        case 0:
                            // Combines both crops. The u and v ranges of each quadrant mirror
                            // those of its neighbors, so all four cells meet at the center along
                            // matching rows and columns.
                            Img.uvRect = new Rect(0, 0 - NewHeight, NewWidth, NewHeight);
                            Trans.sizeDelta = new Vector2(CellSize.x * NewWidth, CellSize.y * NewHeight);
                            Trans.anchoredPosition = new Vector2(-Trans.sizeDelta.x * 0.5f, Trans.sizeDelta.y * 0.5f);
                            break;
                        case 1:
                            Img.uvRect = new Rect(NewWidth, 0 - NewHeight, -NewWidth, NewHeight);
                            Trans.sizeDelta = new Vector2(CellSize.x * NewWidth, CellSize.y * NewHeight);
                            Trans.anchoredPosition = new Vector2(Trans.sizeDelta.x * 0.5f, Trans.sizeDelta.y * 0.5f);
                            break;
                        case 2:
                            Img.uvRect = new Rect(NewWidth, 0, -NewWidth, -NewHeight);
                            Trans.sizeDelta = new Vector2(CellSize.x * NewWidth, CellSize.y * NewHeight);
                            Trans.anchoredPosition = new Vector2(Trans.sizeDelta.x * 0.5f, -Trans.sizeDelta.y * 0.5f);
                            break;
                        case 3:
                            Img.uvRect = new Rect(0, 0, NewWidth, -NewHeight);
                            Trans.sizeDelta = new Vector2(CellSize.x * NewWidth, CellSize.y * NewHeight);
                            Trans.anchoredPosition = new Vector2(-Trans.sizeDelta.x * 0.5f, -Trans.sizeDelta.y * 0.5f);
                            break;
                    }
                }

                // Both dimensions are derived from the fractions, so typing into either field
                // moves only its own slider.
                WidthField.text = ((OriginalTexture.width * 2f) * HorizontalSlider.value).ToString("0");
                HeightField.text = ((OriginalTexture.height * 2f) * VerticalSlider.value).ToString("0");

                break;

            default:
                break;
        }
    }

    #endregion

    #region 输入框值改变

    /// <summary>
    /// This is the inverse of the field formulas: slider = (typed value / 2) / original size,
    /// clamped to 0.1–1. Example: typing 450 for a 300-wide original gives 225 / 300 = 0.75.
    /// Non-numeric text makes float.Parse throw.
    /// </summary>
    public void InputFieldEndEdit(InputField field) {
        if (OriginalTexture == null || field.text == string.Empty)
            return;

        switch (field.name) {
            case "WidthInputField":
                float ProportionWidth = float.Parse(field.text) * 0.5f;
                // Values above twice the original width clamp to 1, and the field text is not
                // rewritten here.
                HorizontalSlider.value = Mathf.Clamp((ProportionWidth) / OriginalTexture.width, 0.1f, 1f);

                Debug.Log("widthInputfield：" + ProportionWidth + ":" + (ProportionWidth / OriginalTexture.width));

                break;
            case "HeightInputField":
                float ProportionHeight = float.Parse(field.text) * 0.5f;
                // Only a field named HeightInputField reaches this branch; fields with any other
                // name are ignored.
                VerticalSlider.value = Mathf.Clamp(ProportionHeight / OriginalTexture.height, 0.1f, 1f);
                break;
        }
    }

    #endregion

    /// <summary>
    /// The slider argument is unused; every change recomputes all cells from both slider values.
    /// </summary>
    public void Slider_ValueChange(Slider slider) {
        UpdateAreaChild();
    }

    /// <summary>
    /// None matches no branch in CreatTypeUI or UpdateAreaChild, so no cells are built for it.
    /// </summary>
    public enum AlignmentType {
        Horizontal,
        Vertical,
        All,
        None
    }
}

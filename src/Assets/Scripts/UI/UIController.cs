/*
 * Drives the editing scene's on-screen UI. It sets up the left and bottom bars when the scene
 * starts, then answers toggle and button events by animating panels with DOTween and passing the
 * user's choice to singleton controllers such as TextureController.UserTexture,
 * CutController.UserCut and DragMode.ModeBase. ShowWindows and ShowWindowsToggle track the single
 * bottom window that is open, so the next bottom toggle can retract it. IsSelect tracks the active
 * right-side tool, and SetValue mutes the settings handlers while the settings panel is filled
 * from the model. Awake publishes the instance in UIObject, and Start's coroutine records the
 * panel sizes that the later collapse and expand animations restore.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{

    /// <summary>
    /// Duration in seconds of most DOTween slide and resize animations in this class. A few calls
    /// use a fixed 0.3 instead, so changing this value does not retime those.
    /// </summary>
    public float AnimSpeed = 0.3f;
    public RectTransform Left;
    public RectTransform Bottom;
    public RectTransform BottomList;
    public GameObject BottomMiddle;

    public RectTransform ProductPanel;
    public RectTransform ProductButtonPanel;
    public RectTransform Product;
    public RectTransform Style;
    public GameObject StyleToggle;

    /// <summary>
    /// Expanded size of the left bar, recorded at the end of InitializeUI. ControllerButton_Click
    /// animates back to it, so it is still zero until that coroutine has passed its one-frame wait.
    /// </summary>
    Vector2 LeftSize;
    /// <summary>
    /// Expanded size of the product panel, read in InitializeUI before anything resizes it.
    /// ProductShow restores it after collapsing the panel.
    /// </summary>
    Vector2 ProductPanelSize;

    public RectTransform ConventionPanel;

    [Header("花片")]
    public GameObject HPPanel;


    [Header("切割UI")]
    public RectTransform Cut;
    public RectTransform CutWindows;
    [Header("二维码UI")]
    public RectTransform QRWindows;
    public RawImage QRImage;
    public GameObject VRGameObject;
    /// <summary>
    /// Static handle to this component. Awake sets it only when it is still null, so the first
    /// instance to wake keeps it.
    /// </summary>
    public static UIController UIObject;
    /// <summary>
    /// Bottom window that is currently shown, or null. BottomButtonValueChange slides it off-screen
    /// before another one opens, and ControllerButton_Click hides or reshows it when the whole UI
    /// collapses or expands.
    /// </summary>
    RectTransform ShowWindows;
    /// <summary>
    /// Bottom toggle that opened ShowWindows. It is kept so that BottomButtonValueChange(null) can
    /// switch that toggle off from code.
    /// </summary>
    Toggle ShowWindowsToggle;
    public Button ChexiaoBtn;
    public Button HuanyuanBtn;

    public GameObject SetCreatWindows;
    public Toggle QuanjingBtn;
    /// <summary>
    /// Right-side tool toggle that is on right now. It is set and cleared in RightButton_Click and
    /// switched off or back on by QuanJing_ValueChange. NonSerialized keeps it out of the
    /// inspector, so it always starts as null.
    /// </summary>
    [System.NonSerialized]
    public Toggle IsSelect;

    public Image Logo;
    public GameObject UIWindow;
    public GameObject ShareBtn;
    public GameObject VRButton;
    public GameObject JiaJu;
    /// <summary>
    /// Registers the singleton before any Start runs and hides the floating controller while this
    /// scene is in use. BackSceneKu shows the floating controller again when the scene is left.
    /// </summary>
    void Awake()
    {
        if (UIObject == null)
        {
            UIObject = this.GetComponent<UIController>();
        }
        FloatingController.Hide();
    }
    /// <summary>
    /// Returns how far up a bottom window must sit so it fits on a short screen. A window needs 315
    /// units below the screen's middle (120 plus 195). When half the scaled height is at least
    /// that, the window stays at 0; otherwise the shortfall is returned.
    /// </summary>
    public static float GetPanelPosY()
    {
        // With a scaled height of 500: 250 - 315 = -65, so the method returns 65. With 800: 400 -
        // 315 = 85, which is not negative, so it returns 0.
        float height = (UICanvesScaler.GetScaleHeight() / 2) - 120 - 195;
        if (height >= 0)
        {
            return 0;
        }
        else
        {
            return -height;
        }
    }
    /// <summary>
    /// Guard flag. It is true while code writes model values into the settings controls, so the
    /// handlers those writes trigger return early and do not push the same values back into the
    /// model.
    /// </summary>
    private bool SetValue;
    void Start()
    {
        StartCoroutine(InitializeUI());
    }
    /// <summary>
    /// Runs as a coroutine so it can wait one frame, after which the layout group has computed the
    /// button list's height and the left bar can be sized to fit it.
    /// </summary>
    IEnumerator InitializeUI()
    {
        if (ModeStaticClass.ModeClass.LocationObject != null)
        {
            ModeStaticClass.ModeClass.LocationObject.SetActive(false);
        }

        // Outside panoramic mode the panorama toggle is hidden entirely. In panoramic mode,
        // turning it on here runs QuanJing_ValueChange, which enables camera orbiting.
        if (ModeStaticClass.ModeClass.IsPanoramic)
        {
            QuanjingBtn.isOn = true;
        }
        else
        {
            QuanjingBtn.gameObject.SetActive(false);
        }

        // The furniture toggle is only offered when both objects it switches between exist.
        // ShowJiaJu checks the same condition.
        if (ModeStaticClass.ModeClass.JiaJu == null || ModeStaticClass.ModeClass.ImageList == null)
        {
            JiaJu.SetActive(false);
        }
        else
        {
            JiaJu.SetActive(true);
        }
        // The BreakUp button is only shown when the model has at least one group.
        Left.Find("ScrollView/Viewport/ButtonList/BreakUp").gameObject.SetActive(ModeStaticClass.ModeClass.Group.Count > 0);
        RejectController.Init.InitializeReject();
        // Undo and restore both start disabled. CheXiao and Huanyuan enable them alternately, so
        // only one step back or forward is ever offered.
        ChexiaoBtn.interactable = false;
        HuanyuanBtn.interactable = false;
        // Must be read before ProductShow can shrink the panel, or the saved "open" size would be
        // wrong.
        ProductPanelSize = ProductPanel.sizeDelta;
        if (PeiZhuanController.SceneTemp != null)
        {
            PeiZhuanController.SceneTemp.Unload(false);
        }
        StyleToggle.SetActive(ModeStaticClass.ModeClass.IsPSB);

        // The QR image encodes the open scene's name. SaveQRCode and PrintQR also key their share
        // image on this name.
        QRImage.texture = QRTool.CreatQRTextureForString(GlobalClass.OpenSceneName, 1);

        // A brand-specific logo replaces the default one only when the file exists, loaded at
        // 110×40.
        string LogoPath = GlobalClass.GetBrand_FilePath() + "/DIYLogo.png";
        if (File.Exists(LogoPath))
        {
            Logo.sprite = ImageTool.LoadSpritByPath(LogoPath, 110, 40, true);
        }

        // The left bar may take the screen height minus 180. The VR button is placed 60 above that
        // before the wait so it does not sit unpositioned for a frame.
        float LeftHeight = UICanvesScaler.GetScaleHeight() - 180;
        VRButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, LeftHeight + 60);
        // Waits one frame so the GridLayoutGroup's preferredHeight below reflects the buttons that
        // were just enabled or disabled.
        yield return null;
        float ListHeight = Left.Find("ScrollView/Viewport/ButtonList").GetComponent<GridLayoutGroup>().preferredHeight;
        // If all buttons fit, the bar shrinks to the list plus 30 and the "More" pager is hidden.
        // Example: screen 1080 gives 900 available; a 600-tall list gives a 630 bar and puts the
        // VR button at 690. Otherwise the bar keeps the full height and "More" is shown.
        if (LeftHeight > ListHeight)
        {
            LeftHeight = ListHeight + 30;
            Left.Find("More").gameObject.SetActive(false);
            Left.sizeDelta = new Vector2(60, LeftHeight);
        }
        else
        {
            Left.Find("More").gameObject.SetActive(true);
            Left.sizeDelta = new Vector2(60, LeftHeight);
        }
        // Moves the VR button again, because LeftHeight may have shrunk to the list height.
        VRButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, LeftHeight + 60);
        LeftSize = Left.sizeDelta;
        // The bottom bar is sized to its button list plus 10 of padding, the same target
        // ControllerButton_Click uses when expanding.
        Bottom.sizeDelta = new Vector2(BottomList.sizeDelta.x + 10, 60);
    }
    /// <summary>
    /// Pages the left button list by one visible height per click. The last page snaps so the
    /// list's end lines up with the bottom of the view.
    /// </summary>
    public void LeftMore_Click(RectTransform List)
    {
        // Stops any scroll inertia first, so the ScrollRect does not keep moving the list while
        // the tween runs.
        Left.Find("ScrollView").GetComponent<ScrollRect>().velocity = Vector2.zero;
        float VisibilityHeight = Left.sizeDelta.y - 30;
        // Example with a visible height of 600 at position 0: a 2000-tall list has 1400 left
        // beyond this page, more than 600, so it moves to 600. A 1000-tall list has 400 left, so
        // it snaps to 1000 - 600 = 400.
        if (List.sizeDelta.y - VisibilityHeight - List.anchoredPosition.y > VisibilityHeight)
        {
            List.DOAnchorPosY(List.anchoredPosition.y + VisibilityHeight, 0.3f, true);
        }
        else
        {
            List.DOAnchorPosY(List.sizeDelta.y - VisibilityHeight, 0.3f, true);
        }
    }
    /// <summary>
    /// Turning panorama on releases the active right-side tool and lets the orbit camera move.
    /// Turning it off re-enables that tool and freezes the camera. The visual swap between "Mark"
    /// and "BackGround" is done by hand. The method does nothing outside panoramic mode.
    /// </summary>
    public void QuanJing_ValueChange(Toggle Tog)
    {
        if (ModeStaticClass.ModeClass.IsPanoramic)
        {
            if (Tog.isOn)
            {
                if (IsSelect != null)
                {
                    IsSelect.isOn = false;
                }
                ModeStaticClass.ModeClass.CameraOrbitController.IsMove = true;
                Tog.targetGraphic = Tog.transform.Find("Mark").GetComponent<Graphic>();
                QuanjingBtn.transform.Find("Mark").gameObject.SetActive(true);
                QuanjingBtn.transform.Find("BackGround").gameObject.SetActive(false);
            }
            else
            {
                if (IsSelect != null)
                {
                    IsSelect.isOn = true;
                }

                ModeStaticClass.ModeClass.CameraOrbitController.IsMove = false;
                Tog.targetGraphic = Tog.transform.Find("BackGround").GetComponent<Graphic>();
                QuanjingBtn.transform.Find("BackGround").gameObject.SetActive(true);
                QuanjingBtn.transform.Find("Mark").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Switches the texture controller's PM between ProductModel.Creat (on) and ProductModel.Paving
    /// (off). ParsingURL checks PM == Paving to decide what to show after a product loads.
    /// </summary>
    public void ChangeModel_Value(Toggle Tog)
    {
        if (Tog.isOn)
        {
            TextureController.UserTexture.PM = ProductModel.Creat;
            Tog.targetGraphic = Tog.transform.Find("Mark").GetComponent<Graphic>();
            Tog.transform.Find("Mark").gameObject.SetActive(true);
            Tog.transform.Find("BackGround").gameObject.SetActive(false);
        }
        else
        {
            TextureController.UserTexture.PM = ProductModel.Paving;
            Tog.targetGraphic = Tog.transform.Find("BackGround").GetComponent<Graphic>();
            Tog.transform.Find("BackGround").gameObject.SetActive(true);
            Tog.transform.Find("Mark").gameObject.SetActive(false);
        }
    }
    public void ButtonListBlocker_Click()
    {
        UguiNoticeBox.Show("当前产品不允许使用这个功能");
    }

    /// <summary>
    /// Opens the settings panel for the current DragMode.ModeBase and does nothing when there is
    /// none. Any open bottom window is closed first through BottomButtonValueChange(null), and
    /// panorama is turned off.
    /// </summary>
    public void ShowSetCreatWindows()
    {
        if (DragMode.ModeBase != null)
        {
            BottomButtonValueChange(null);
            QuanjingBtn.isOn = false;
            SetCreatWindows.SetActive(true);
            // The controls are filled only after the slide-in finishes. SetValue wraps the writes
            // because setting isOn, value and text raises their change events, which would
            // otherwise call SetZhuanFeng, SetModeWidth and the other handlers.
            SetCreatWindows.transform.Find("ProductSet").GetComponent<RectTransform>().DOLocalMoveY(0, AnimSpeed, true).OnComplete(() =>
            {
                SetValue = true;
                Texture2D pzTexture = DragMode.ModeBase.transform.Find("Zhuan").GetComponent<MeshRenderer>().material.mainTexture as Texture2D;
                // Shows the model's current tile texture as the panel thumbnail. A new Sprite is
                // created on every open, and ColoseSetCreatWindows releases it.
                SetCreatWindows.transform.Find("ProductSet/ProductImage").GetComponent<Image>().sprite = Sprite.Create(pzTexture, new Rect(0, 0, pzTexture.width, pzTexture.height), new Vector2(0, 0));
                SetCreatWindows.transform.Find("ProductSet/IsZhuanFeng").GetComponent<Toggle>().isOn = DragMode.ModeBase.IsZhuanFeng;
                SetCreatWindows.transform.Find("ProductSet/IsLockUV").GetComponent<Toggle>().isOn = DragMode.ModeBase.IsLockUV;
                // The sliders use DefaultScale.x for width and DefaultScale.z for height. The
                // input fields mirror the same two components.
                SetCreatWindows.transform.Find("ProductSet/WidthSlider").GetComponent<Slider>().value = DragMode.ModeBase.DefaultScale.x;
                SetCreatWindows.transform.Find("ProductSet/HeightSlider").GetComponent<Slider>().value = DragMode.ModeBase.DefaultScale.z;
                SetCreatWindows.transform.Find("ProductSet/WidthInputField").GetComponent<InputField>().text = DragMode.ModeBase.DefaultScale.x.ToString();
                SetCreatWindows.transform.Find("ProductSet/HeightInputField").GetComponent<InputField>().text = DragMode.ModeBase.DefaultScale.z.ToString();
                SetCreatWindows.transform.Find("ProductSet/IsLockPosition").GetComponent<Toggle>().isOn = DragMode.ModeBase.IsLockPosition;
                SetValue = false;
            });
        }
    }
    /// <summary>
    /// Slides the settings panel up to y 700 and then deactivates it. The thumbnail sprite is
    /// cleared before UnloadUnusedAssets so the sprite created in ShowSetCreatWindows is no longer
    /// referenced by the Image.
    /// </summary>
    public void ColoseSetCreatWindows()
    {
        SetCreatWindows.transform.Find("ProductSet").GetComponent<RectTransform>().DOLocalMoveY(700, AnimSpeed, true).OnComplete(() =>
        {
            SetCreatWindows.transform.Find("ProductSet/ProductImage").GetComponent<Image>().sprite = null;
            SetCreatWindows.SetActive(false);
            Resources.UnloadUnusedAssets();
        });
    }
    /// <summary>
    /// 删掉当前创建
    /// </summary>
    public void DeleteCreatBase()
    {
        // Only an Ok answer destroys the model object and closes the panel. Cancel leaves both
        // unchanged.
        UguiMessageBox.Show("提示", "是否要删除该产品？", UguiMessageButtonStyle.OkAndCanel, (UguiMessageButton Ubtn) =>
        {
            if (Ubtn == UguiMessageButton.Ok)
            {
                Destroy(DragMode.ModeBase.gameObject);
                ColoseSetCreatWindows();
            }
        });
    }

    /// <summary>
    /// Copies the toggle to the model's IsZhuanFeng, and writes only when the value actually
    /// differs.
    /// </summary>
    public void SetZhuanFeng(Toggle Tog)
    {
        if (SetValue)
        {
            return;
        }
        if (DragMode.ModeBase.IsZhuanFeng != Tog.isOn)
        {
            DragMode.ModeBase.IsZhuanFeng = Tog.isOn;
        }
    }
    /// <summary>
    /// 设置模型的宽度
    /// </summary>
    public void SetModeWidth(Slider WidthSlider)
    {
        if (SetValue)
        {
            return;
        }
        if (DragMode.ModeBase != null)
        {
            // The slider is the source of truth here, and the input field text is updated to
            // match.
            DragMode.ModeBase.SetWidth(WidthSlider.value);
            SetCreatWindows.transform.Find("ProductSet/WidthInputField").GetComponent<InputField>().text = WidthSlider.value.ToString();
        }
    }
    /// <summary>
    /// 通过文本框设置宽度
    /// </summary>
    public void SetModeWidthInputFiled(InputField TextBox)
    {
        if (SetValue)
        {
            return;
        }
        if (DragMode.ModeBase != null)
        {
            Slider WidthSlider = SetCreatWindows.transform.Find("ProductSet/WidthSlider").GetComponent<Slider>();
            float width;
            if (!float.TryParse(TextBox.text, out width))
            {
                TextBox.text = WidthSlider.value.ToString();
                return;
            }
            if (width > WidthSlider.maxValue)
            {
                TextBox.text = WidthSlider.maxValue.ToString();
                width = WidthSlider.maxValue;
            }
            if (width < WidthSlider.minValue)
            {
                TextBox.text = WidthSlider.minValue.ToString();
                width = WidthSlider.minValue;
            }
            DragMode.ModeBase.SetWidth(width);
            // Moves the slider to the accepted width so both controls show the same value.
            WidthSlider.value = width;
        }
    }
    /// <summary>
    /// 设置模型的高度
    /// </summary>
    public void SetModeHeight(Slider HeightSlider)
    {
        if (SetValue)
        {
            return;
        }
        if (DragMode.ModeBase != null)
        {
            DragMode.ModeBase.SetHeight(HeightSlider.value);
            SetCreatWindows.transform.Find("ProductSet/HeightInputField").GetComponent<InputField>().text = HeightSlider.value.ToString();
        }
    }
    /// <summary>
    /// 通过文本框设置高度
    /// </summary>
    public void SetModeHeightInputFiled(InputField TextBox)
    {
        if (SetValue)
        {
            return;
        }
        if (DragMode.ModeBase != null)
        {
            Slider HeightSlider = SetCreatWindows.transform.Find("ProductSet/HeightSlider").GetComponent<Slider>();
            float height;
            if (!float.TryParse(TextBox.text, out height))
            {
                TextBox.text = HeightSlider.value.ToString();
                return;
            }
            if (height > HeightSlider.maxValue)
            {
                TextBox.text = HeightSlider.maxValue.ToString();
                height = HeightSlider.maxValue;
            }
            if (height < HeightSlider.minValue)
            {
                TextBox.text = HeightSlider.minValue.ToString();
                height = HeightSlider.minValue;
            }
            DragMode.ModeBase.SetHeight(height);
            HeightSlider.value = height;
        }
    }
    /// <summary>
    /// 恢复铺贴尺寸
    /// </summary>
    public void ResetWidth()
    {
        if (DragMode.ModeBase != null)
        {
            SetValue = true;
            float width = DragMode.ModeBase.ResetWidth();
            Slider WidthSlider = SetCreatWindows.transform.Find("ProductSet/WidthSlider").GetComponent<Slider>();
            SetCreatWindows.transform.Find("ProductSet/WidthInputField").GetComponent<InputField>().text = width.ToString();
            WidthSlider.value = width;
            SetValue = false;
        }
    }
    /// <summary>
    /// 恢复铺贴尺寸
    /// </summary>
    public void ResetHeight()
    {
        if (DragMode.ModeBase != null)
        {
            SetValue = true;
            float height = DragMode.ModeBase.ResetHeight();
            Slider HeightSlider = SetCreatWindows.transform.Find("ProductSet/HeightSlider").GetComponent<Slider>();
            SetCreatWindows.transform.Find("ProductSet/HeightInputField").GetComponent<InputField>().text = height.ToString();
            HeightSlider.value = height;
            SetValue = false;
        }
    }
    /// <summary>
    /// Applies the lock-UV toggle to the model, only when a model exists and the value differs.
    /// </summary>
    public void SetLockUV(Toggle Tog)
    {
        if (SetValue)
        {
            return;
        }
        if (DragMode.ModeBase != null && DragMode.ModeBase.IsLockUV != Tog.isOn)
        {
            DragMode.ModeBase.IsLockUV = Tog.isOn;
        }
    }
    /// <summary>
    /// Applies the lock-position toggle to the model under the same conditions as SetLockUV.
    /// </summary>
    public void SetModeLockPosition(Toggle Tog)
    {
        if (SetValue)
        {
            return;
        }
        if (DragMode.ModeBase != null && DragMode.ModeBase.IsLockPosition != Tog.isOn)
        {
            DragMode.ModeBase.IsLockPosition = Tog.isOn;
        }
    }
    /// <summary>
    /// Collapses or expands the whole UI: the left bar height and the bottom bar width. The toggle
    /// is disabled until the animation ends so a second click cannot start opposing tweens.
    /// </summary>
    public void ControllerButton_Click(Toggle Tog)
    {
        Tog.interactable = false;
        if (Tog.isOn)
        {
            Tog.transform.Find("Background").gameObject.SetActive(false);
            Tog.transform.Find("CheckMark").gameObject.SetActive(true);
            Tog.targetGraphic = Tog.transform.Find("CheckMark").GetComponent<Graphic>();
            Left.DOSizeDelta(LeftSize, AnimSpeed);
            // After expanding, the middle bottom section returns and the previously open bottom
            // window is reshown, but only when its anchored x is 0.
            Bottom.DOSizeDelta(new Vector2(BottomList.sizeDelta.x + 10, 60), AnimSpeed).OnComplete(() =>
              {
                  BottomMiddle.SetActive(true);
                  Tog.interactable = true;
                  if (ShowWindows != null)
                  {
                      if (ShowWindows.anchoredPosition.x == 0)
                      {
                          ShowWindows.gameObject.SetActive(true);
                      }
                  }
              });

        }
        else
        {
            // When collapsing, the middle section and the open bottom window are hidden at once,
            // before the bars shrink.
            BottomMiddle.SetActive(false);
            Tog.transform.Find("Background").gameObject.SetActive(true);
            Tog.transform.Find("CheckMark").gameObject.SetActive(false);
            Tog.targetGraphic = Tog.transform.Find("Background").GetComponent<Graphic>();
            if (ShowWindows != null)
            {
                if (ShowWindows.anchoredPosition.x == 0 && ShowWindows.gameObject.activeSelf)
                {
                    ShowWindows.gameObject.SetActive(false);
                }
            }

            // The left bar keeps its width and goes to height 0. The bottom bar keeps its height
            // and goes to width 0.
            Left.DOSizeDelta(new Vector2(Left.sizeDelta.x, 0), AnimSpeed);
            Bottom.DOSizeDelta(new Vector2(0, Bottom.sizeDelta.y), AnimSpeed).OnComplete(() =>
            {
                Tog.interactable = true;
            });
        }
    }

    /// <summary>
    /// Opens and closes the product panel in two chained steps, each waiting for the previous
    /// tween. Opening widens the button strip to 220 and then grows the panel to its saved size.
    /// Closing reverses the order, and the toggle is re-enabled only at the end of the chain.
    /// </summary>
    public void ProductShow(Toggle Tog)
    {
        Tog.interactable = false;
        if (Tog.isOn)
        {
            Tog.transform.Find("Background").gameObject.SetActive(false);
            Tog.transform.Find("CheckMark").gameObject.SetActive(true);
            ProductButtonPanel.DOSizeDelta(new Vector2(220, 50), AnimSpeed, true).OnComplete(() =>
            {
                ProductPanel.DOSizeDelta(ProductPanelSize, AnimSpeed).OnComplete(() =>
                {
                    Tog.interactable = true;
                });
            });
        }
        else
        {
            Tog.transform.Find("Background").gameObject.SetActive(true);
            Tog.transform.Find("CheckMark").gameObject.SetActive(false);
            // The closed height is the negative scaled screen height.
            ProductPanel.DOSizeDelta(new Vector2(ProductPanelSize.x, -UICanvesScaler.GetScaleHeight()), AnimSpeed).OnComplete(() =>
            {
                ProductButtonPanel.DOSizeDelta(new Vector2(0, 50), AnimSpeed, true).OnComplete(() =>
                {
                    Tog.interactable = true;
                });
            });
        }

    }
    /// <summary>
    /// 切换按钮
    /// </summary>
    public void ChangeProductAndStyle(Toggle Tog)
    {
        if (Tog.isOn)
        {
            Tog.interactable = false;
            switch (Tog.name)
            {
                case "Product":
                    Product.gameObject.SetActive(true);
                    Product.DOLocalMoveX(0, AnimSpeed);
                    Style.DOLocalMoveX(270, AnimSpeed).OnComplete(() =>
                    {
                        Style.gameObject.SetActive(false);
                    });
                    break;
                case "Style":
                    Style.gameObject.SetActive(true);
                    Style.DOLocalMoveX(0, AnimSpeed);
                    Product.DOLocalMoveX(-270, AnimSpeed).OnComplete(() =>
                    {
                        Product.gameObject.SetActive(false);
                        // Styles are loaded only after the Product list has finished sliding out.
                        PSBLoadProduct.Init.LoadStyle();
                    });
                    break;
            }
        }
        else
        {
            Tog.interactable = true;
        }
    }
    public void Help_Click()
    {
        HelpController.HelpShow("DIYHelp");
    }
    /// <summary>
    /// Shows either ImageList (on) or JiaJu (off), never both. It does nothing if either object is
    /// missing, the same case in which InitializeUI hides this toggle.
    /// </summary>
    public void ShowJiaJu(Toggle Tog)
    {
        if (ModeStaticClass.ModeClass.JiaJu != null && ModeStaticClass.ModeClass.ImageList != null)
        {
            if (Tog.isOn)
            {
                Tog.transform.Find("BackGround").gameObject.SetActive(false);
                Tog.transform.Find("Mark").gameObject.SetActive(true);
                ModeStaticClass.ModeClass.ImageList.SetActive(true);
                ModeStaticClass.ModeClass.JiaJu.SetActive(false);
            }
            else
            {
                Tog.transform.Find("BackGround").gameObject.SetActive(true);
                Tog.transform.Find("Mark").gameObject.SetActive(false);
                ModeStaticClass.ModeClass.ImageList.SetActive(false);
                ModeStaticClass.ModeClass.JiaJu.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Central handler for the bottom toolbar. Every call first turns panorama off and slides the
    /// current window up to y 700. A null toggle only switches off the remembered toolbar toggle.
    /// Otherwise the toggle's name picks which window or mode to open or close.
    /// </summary>
    public void BottomButtonValueChange(Toggle Tog)
    {
        QuanjingBtn.isOn = false;
        if (ShowWindows != null)
        {
            // Only windows resting below y 100 count as open.
            if (ShowWindows.anchoredPosition.y < 100)
            {
                // The window is copied to a local so the completion callback still deactivates
                // this window after ShowWindows is reassigned further down.
                RectTransform tempWindows = ShowWindows;
                tempWindows.DOAnchorPos(new Vector2(0, 700), AnimSpeed).OnComplete(() =>
                {
                    tempWindows.gameObject.SetActive(false);
                });
            }
        }

        if (Tog == null)
        {
            if (ShowWindowsToggle != null)
            {
                ShowWindowsToggle.isOn = false;
            }
            return;
        }


        if (Tog.isOn)
        {
            ColoseSetCreatWindows();
            ShowWindowsToggle = Tog;
            // An active toolbar toggle is made non-interactable, so it is turned off by another
            // toggle, by CloseQRCode or from code.
            Tog.interactable = false;
            switch (Tog.name)
            {
                case "RejectButton":

                    ShowWindows = RejectController.Init.ShowWindow();
                    break;
                case "CutButton":
                    CutWindows.gameObject.SetActive(true);
                    // Cut and QR windows slide to GetPanelPosY so they are not clipped on short
                    // screens. The cut tool is switched on and given the currently selected
                    // texture.
                    CutWindows.DOAnchorPos(new Vector2(0, GetPanelPosY()), AnimSpeed);
                    ShowWindows = CutWindows;
                    CutController.UserCut.IsCut = true;
                    CutController.UserCut.GetProduct(TextureController.UserTexture.SelectTexture);
                    break;
                case "ZFButton":
                    // The reject and ZF windows are shown by their own controllers, which return
                    // the window to track. Neither name has a case in the off branch, so only the
                    // retract at the top of this method hides them.
                    ShowWindows = ZFController.Init.Show();
                    break;
                case "Process":
                    DIYProcess.Init.Show();
                    break;
                case "QRCode":
                    QRWindows.gameObject.SetActive(true);
                    QRWindows.DOAnchorPos(new Vector2(0, GetPanelPosY()), AnimSpeed);
                    ShowWindows = QRWindows;
                    break;
                case "HP":
                    HPPanel.SetActive(true);
                    break;
                case "Convention":
                    // Selecting Convention also switches the texture controller's paving method to
                    // Convention before the panel's list is built.
                    TextureController.UserTexture.PavingType = PavingMethod.Convention;
                    ConventionPanel.gameObject.SetActive(true);
                    ConventionController.UserConvention.CreatConventionList();
                    break;
            }
        }
        else
        {
            Tog.interactable = true;
            switch (Tog.name)
            {
                case "CutButton":
                    CutController.UserCut.IsCut = false;
                    break;
                case "Process":
                    DIYProcess.Init.Hide();
                    break;
                case "QRCode":
                    QRWindows.DOAnchorPos(new Vector2(0, 700), AnimSpeed).OnComplete(() =>
                    {
                        QRWindows.gameObject.SetActive(false);
                    });
                    break;
                case "HP":
                    HPPanel.SetActive(false);
                    break;
                case "Convention":
                    ConventionPanel.gameObject.SetActive(false);
                    break;
            }
        }
    }
    /// <summary>
    /// 取消二维码界面
    /// </summary>
    public void CloseQRCode(Toggle QRToggle)
    {
        QRToggle.interactable = true;
        QRToggle.isOn = false;
    }
    /// <summary>
    /// 保存二维码
    /// </summary>
    public void SaveQRCode()
    {
        if (GlobalClass.OpenSceneName != null)
        {
            string ScenenNumber = GlobalClass.OpenSceneName;
            string[] SceneStyleAndType = DataHelper.GetSceneStyleAndType(ScenenNumber);
            string style = SceneStyleAndType[0];
            string type = SceneStyleAndType[1];
            CreatPrint.CreatSceneShare(ScenenNumber, ScenenNumber, style, type, (Texture2D texture) =>
            {
                byte[] bytes = texture.EncodeToJPG(100);
                if (ImageViewer.SaveImage(bytes, ScenenNumber))
                {
                    UguiNoticeBox.Show("二维码保存成功");
                }
                else
                {
                    UguiMessageBox.Show("提示", "二维码保存失败");
                }
            });
        }
    }
    /// <summary>
    /// 打印二维码
    /// </summary>
    public void PrintQR()
    {
        if (GlobalClass.OpenSceneName != null)
        {
            string ScenenNumber = GlobalClass.OpenSceneName;
            string[] SceneStyleAndType = DataHelper.GetSceneStyleAndType(ScenenNumber);
            string style = SceneStyleAndType[0];
            string type = SceneStyleAndType[1];
            CreatPrint.CreatSceneShare(ScenenNumber, ScenenNumber, style, type, (Texture2D texture) =>
            {
                BlueToothPrintController.Show(ImageTool.ZoomTextureByTexture(texture, 384, 384));
            });
        }
    }
    /// <summary>
    /// Shows or hides the scene's location object. InitializeUI always starts it hidden, and
    /// nothing happens if the scene has none.
    /// </summary>
    public void Location(Toggle Tog)
    {
        if (ModeStaticClass.ModeClass.LocationObject != null)
        {
            if (Tog.isOn)
            {
                Tog.transform.Find("Background").gameObject.SetActive(false);
                Tog.transform.Find("Checkmark").gameObject.SetActive(true);
                ModeStaticClass.ModeClass.LocationObject.SetActive(true);
            }
            else
            {
                Tog.transform.Find("Background").gameObject.SetActive(true);
                Tog.transform.Find("Checkmark").gameObject.SetActive(false);
                ModeStaticClass.ModeClass.LocationObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 扫描二维码
    /// </summary>
    public void QRShow()
    {
        // Scanned text is processed in a coroutine because loading a local product image yields on
        // the request.
        QRViewer.Show((string Result) =>
        {
            StartCoroutine(ParsingURL(Result));
        });
    }

    /// <summary>
    /// Ignores any text that does not contain the app's network URL. Without an "id" parameter the
    /// text is opened as an external link. With an id, a known product loads its local image from
    /// PavPath. An unknown one asks the server for an image URL and downloads it.
    /// </summary>
    IEnumerator ParsingURL(string ResultText)
    {
        // Waits one frame before parsing.
        yield return null;
        if (ResultText.Contains(GlobalClass.NetworkUrl))
        {
            string product_id = GlobalClass.GetUrlParameter(ResultText, "id");
            if (product_id != string.Empty)
            {
                string ImagePath = string.Empty;
                if (GlobalClass.Products.ContainsKey(product_id))
                {
                    ImagePath = "file://" + GlobalClass.EscapeURL(GlobalClass.Products[product_id].PavPath);
                }

                if (ImagePath == string.Empty)
                {
                    // Two-step download: the first request returns, as plain text, the URL of the
                    // image that the second request fetches.
                    UguiWaitingBox.Show("下载中...", new WWW(ResultText + "&type=peizhuanbao"), (WWW WWWResult) =>
                    {
                        if (string.IsNullOrEmpty(WWWResult.error))
                        {
                            ImagePath = WWWResult.text;
                            UguiWaitingBox.Show("下载中...", new WWW(ImagePath), (WWW Result) =>
                            {
                                UguiWaitingBox.Close();
                                if (string.IsNullOrEmpty(Result.error))
                                {
                                    int Width = Result.texture.width;
                                    int Height = Result.texture.height;
                                    TextureController.UserTexture.SelectTextureName = product_id;
                                    // The loaded product becomes the selected texture under its
                                    // id.
                                    TextureController.UserTexture.SetSelectTexture(ImageTool.ApplyTextureByTexture(Result.textureNonReadable), Width, Height);
                                    // For irregular paving in paving mode, the process view opens
                                    // only for products typed "public" and nothing else is shown.
                                    // All other combinations get the ready-to-pave notice.
                                    if (TextureController.UserTexture.PavingType == PavingMethod.Irregular && TextureController.UserTexture.PM == ProductModel.Paving)
                                    {
                                        if (LoadProduct.LoadProductObject.ProductType == "public")
                                        {
                                            DIYProcess.Init.Show();
                                        }
                                    }
                                    else
                                    {
                                        UguiNoticeBox.Show("产品加载完毕，您可以直接点击铺贴位置进行铺贴！");
                                    }
                                }
                                else
                                {
                                    UguiMessageBox.Show("提示", "产品加载失败");
                                }
                            });
                        }
                        else
                        {
                            UguiMessageBox.Show("提示", "下载失败，文件可能不存在");
                        }
                    });
                }
                else
                {
                    using (WWW LoadTexture = new WWW(ImagePath))
                    {
                        yield return LoadTexture;
                        UguiWaitingBox.Close();
                        if (string.IsNullOrEmpty(LoadTexture.error))
                        {
                            int Width = LoadTexture.texture.width;
                            int Height = LoadTexture.texture.height;
                            TextureController.UserTexture.SelectTextureName = product_id;
                            // Only this local branch reports the chosen product id to the server.
                            SendMessageToServer.SendProductMessage(product_id);
                            TextureController.UserTexture.SetSelectTexture(ImageTool.ApplyTextureByTexture(LoadTexture.textureNonReadable), Width, Height);
                            if (TextureController.UserTexture.PavingType == PavingMethod.Irregular && TextureController.UserTexture.PM == ProductModel.Paving)
                            {
                                if (LoadProduct.LoadProductObject.ProductType == "public")
                                {
                                    DIYProcess.Init.Show();
                                }
                            }
                            else
                            {
                                UguiMessageBox.Show("提示", "产品加载完毕，您可以直接点击铺贴位置进行铺贴！", UguiMessageButtonStyle.Ok);
                            }
                        }
                        else
                        {
                            UguiMessageBox.Show("提示", "产品加载失败");
                        }
                    }
                }
            }
            else
            {
                Application.OpenURL(ResultText);
            }
        }
    }

    /// <summary>
    /// 取消切割
    /// </summary>
    public void CutCanel()
    {
        CutWindows.DOAnchorPos(new Vector2(0, 700), AnimSpeed).OnComplete(() =>
        {
            CutWindows.gameObject.SetActive(false);
        });
        Cut.GetComponent<Toggle>().isOn = false;
        CutController.UserCut.DisMemory();
    }
    /// <summary>
    /// 确定切割
    /// </summary>
    public void CutApply()
    {
        CutController.UserCut.SetFoorTex();
        CutCanel();
    }
    public void CloseVRWindow(Toggle Tog)
    {
        Tog.isOn = false;
    }
    /// <summary>
    /// 铺贴模式切换
    /// </summary>
    public void BreakUp(Toggle Tog)
    {
        TextureController.UserTexture.BreakUp = Tog.isOn;
    }
    /// <summary>
    /// 清理壁纸列表
    /// </summary>
    /// <param name="List">壁纸列表</param>
    void ClearList(RectTransform List)
    {
        for (int i = 0; i < List.childCount; i++)
        {
            Destroy(List.GetChild(i).gameObject);
        }
        List.DetachChildren();
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Keeps only one right-side tool toggle on, tracked in IsSelect. Switching one on turns off
    /// the previous one and panorama, then sets IsRotate or IsMove by the toggle's name. Switching
    /// one off clears that flag and IsSelect if it pointed at this toggle.
    /// </summary>
    public void RightButton_Click(Toggle Tog)
    {
        if (Tog.isOn)
        {
            if (IsSelect != null && IsSelect != Tog)
            {
                IsSelect.isOn = false;
            }
            IsSelect = Tog;
            QuanjingBtn.isOn = false;
            Tog.transform.Find("Checkmark").gameObject.SetActive(true);
            Tog.transform.Find("Background").gameObject.SetActive(false);
            switch (Tog.name)
            {
                case "RotateButton":
                    TextureController.UserTexture.IsRotate = true;
                    break;
                case "MoveButton":
                    TextureController.UserTexture.IsMove = true;
                    break;
            }
        }
        else
        {
            if (IsSelect != null && IsSelect == Tog)
            {
                IsSelect = null;
            }
            Tog.transform.Find("Background").gameObject.SetActive(true);
            Tog.transform.Find("Checkmark").gameObject.SetActive(false);
            switch (Tog.name)
            {
                case "RotateButton":
                    TextureController.UserTexture.IsRotate = false;
                    break;
                case "MoveButton":
                    TextureController.UserTexture.IsMove = false;
                    break;
            }
        }
    }
    /// <summary>
    /// If the hidden library scene is still loaded, it becomes active, the current scene is
    /// unloaded, and every root object is reactivated together with the floating controller.
    /// Otherwise the "PeiShi" scene is loaded from scratch.
    /// </summary>
    public void BackSceneKu()
    {
        Scene SceneKu = SceneManager.GetSceneByName(GlobalClass.HideSceneName);

        if (SceneKu.IsValid())
        {
            Scene NowScene = SceneManager.GetActiveScene();
            SceneManager.SetActiveScene(SceneKu);
            SceneManager.UnloadScene(NowScene);
            GameObject[] Objects = SceneKu.GetRootGameObjects();
            for (int i = 0; i < Objects.Length; i++)
            {
                Objects[i].SetActive(true);
            }
            FloatingController.Show();
            Resources.UnloadUnusedAssets();
        }
        else
        {
            SceneManager.LoadScene("PeiShi");
        }
    }
    /// <summary>
    /// Undoes the last paving. Only restore stays available, and Huanyuan flips the two buttons
    /// back.
    /// </summary>
    public void CheXiao()
    {
        TextureController.UserTexture.UndoModePaving();
        ChexiaoBtn.interactable = false;
        HuanyuanBtn.interactable = true;
    }
    public void Huanyuan()
    {
        TextureController.UserTexture.ReductionModePaving();
        ChexiaoBtn.interactable = true;
        HuanyuanBtn.interactable = false;
    }
    /// <summary>
    /// Shows the selected texture with a caption built from name, category and size. Empty fields
    /// are left out, and each present one is followed by eight spaces. Nothing appears unless the
    /// product is in GlobalClass.Products and a texture is selected.
    /// </summary>
    public void ShowProductImage()
    {
        string SelectName = TextureController.UserTexture.SelectTextureName;
        if (GlobalClass.Products.ContainsKey(SelectName))
        {
            ProductData SelectProduct = GlobalClass.Products[SelectName];
            string bigPath = "file://"+GlobalClass.EscapeURL(SelectProduct.BigPath);
            string name = SelectProduct.Name;
            string size = SelectProduct.Size;
            string color = SelectProduct.ColorName;
            string price = SelectProduct.Price;
            string ptitle = SelectProduct.Ptitle;
            string nsb;
            if (!string.IsNullOrEmpty(name))
            {
                nsb = "品名：" + name + "        ";
            }
            else
            {
                nsb = string.Empty;
            }
            if (!string.IsNullOrEmpty(ptitle))
            {
                nsb = nsb + "类别：" + ptitle + "        ";
            }
            if (!string.IsNullOrEmpty(size))
            {
                nsb = nsb + "尺寸：" + size + "        ";
            }
            if (TextureController.UserTexture.SelectTexture!=null)
            {
                uguiShowProduct.Show(Sprite.Create(TextureController.UserTexture.SelectTexture, new Rect(0, 0, TextureController.UserTexture.SelectTexture.width, TextureController.UserTexture.SelectTexture.height), new Vector2(0, 0)), nsb);
            }
        }
    }

    public void ShowJSQ()
    {
        JSQView.Show();
    }
    /// <summary>
    /// The Bodaxian view opens only once a product texture is selected. Otherwise a message box
    /// asks the user to pick one.
    /// </summary>
    public void Bodaxian()
    {
        if (TextureController.UserTexture.SelectTexture!=null)
        {
            BodaxianController.Init.Show();
        }
        else
        {
            UguiMessageBox.Show("提示", "请先选择一款产品");
        }
    }
}
public enum DragScale
{
    Width,
    Height,
}

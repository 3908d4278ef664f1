/*
 * Keeps the grout choice made in the grout window (width, colour index and an optional chamfer
 * line id) and writes it into tile materials. Show slides the window in and builds the chamfer
 * toggles from GlobalClass data. The slider and toggles update the fields. Apply records a
 * ZhuanFeng under the selected surface's name and sets that surface's material. The SetZhuanFeng
 * overloads reapply a stored record or hand the current choice back through ref parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 砖缝设置：宽度、颜色、凸凹线条，应用到材质
/// </summary>
public class ZFController : MonoBehaviour
{
    public static ZFController Init;
    [Header("砖缝颜色")]
    public Color[] ZhuanfengColor;
    [Header("砖缝窗口")]
    public RectTransform Windows;
    public Slider WidthSlider;
    [Header("凸凹线条列表")]
    public RectTransform ChamferList;
    [System.NonSerialized]
    public float ZFWidth = 2;
    [System.NonSerialized]
    public int ZFColorIndex = 0;
    [System.NonSerialized]
    public string ChamferId = string.Empty;

    void Awake()
    {
        Init = this;
    }

    public RectTransform Show()
    {
        Windows.gameObject.SetActive(true);
        Windows.DOAnchorPos(new Vector2(0, UIController.GetPanelPosY()), UIController.UIObject.AnimSpeed);
        WidthSlider.value = ZFWidth;
        // The toggles are built on the first Show only; later calls reuse them.
        if (ChamferList.childCount == 0)
        {
            GlobalClass.LoadChamferZFData();
            foreach (ChamferZFData data in GlobalClass.ChamferZFList)
            {
                GameObject Chamfer = Instantiate(Resources.Load("Prefabs/DIYProductXiLieBase")) as GameObject;
                Chamfer.name = data.Id;
                Chamfer.transform.Find("Label").GetComponent<Text>().text = data.Title;
                Chamfer.GetComponent<Toggle>().group = ChamferList.GetComponent<ToggleGroup>();
                Chamfer.transform.SetParent(ChamferList, false);
                Chamfer.GetComponent<ToggleValueChange>().ValueChange += Chamfer_Click;
            }
        }
        return Windows;
    }

    public void Width_ValueChange(Slider slider)
    {
        ZFWidth = slider.value;
    }

    public void Color_ValueChange(Toggle Tog)
    {
        if (Tog.isOn)
        {
            // Colour toggles are named by their index into ZhuanfengColor, so a name that is not a
            // number makes int.Parse throw.
            ZFColorIndex = int.Parse(Tog.name);
        }
    }

    //选择凸凹线条，再点一次取消
    void Chamfer_Click(Toggle Tog)
    {
        // The name check stops a toggle that goes off because another in the group took over from
        // clearing the newer id, in whatever order the events arrive.
        if (Tog.isOn)
        {
            ChamferId = Tog.name;
        }
        else if (ChamferId == Tog.name)
        {
            ChamferId = string.Empty;
        }
    }

    /// <summary>
    /// 把当前砖缝应用到选中的铺贴位置，并记录在该位置上
    /// </summary>
    public void Apply()
    {
        GameObject Target = TextureController.UserTexture.MoveGO;
        // With no selection, or a selection that is not on the House layer, a notice is shown and
        // nothing is stored.
        if (Target == null || Target.layer != LayerMask.NameToLayer("House"))
        {
            UguiNoticeBox.Show("请先点击要设置砖缝的位置");
            return;
        }
        ModeStaticClass.ModeClass.HaveZhuanFeng[Target.name] = new ZhuanFeng(ZFWidth, ZFColorIndex, ChamferId);
        SetZhuanFeng(Target);
        Material mat = Target.GetComponent<MeshRenderer>().material;
        // A width of 0 switches the shader's grout off; _ZhuanFeng receives the material's current
        // texture tiling.
        mat.SetFloat("_OpenZF", ZFWidth > 0 ? 1 : 0);
        mat.SetVector("_ZhuanFeng", mat.mainTextureScale);
    }

    /// <summary>
    /// 铺贴位置使用记录在它上面的砖缝
    /// </summary>
    public void SetZhuanFeng(GameObject Target)
    {
        ZhuanFeng ZF = (ZhuanFeng)ModeStaticClass.ModeClass.HaveZhuanFeng[Target.name];
        SetZhuanFeng(Target.GetComponent<MeshRenderer>().material, ZF.ZhuanFengWidth, ZF.ColorIndex, ZF.ZhuanFengId);
    }

    /// <summary>
    /// 使用当前选择的砖缝，并把选择写回
    /// </summary>
    public void SetZhuanFeng(Material Mat, ref float ZFWidth, ref int ZFColorIndex, ref string ChamferId)
    {
        // The caller's variables are overwritten with the window's current choice, so afterwards
        // they hold what was applied.
        ZFWidth = this.ZFWidth;
        ZFColorIndex = this.ZFColorIndex;
        ChamferId = this.ChamferId;
        SetZhuanFeng(Mat, ZFWidth, ZFColorIndex, ChamferId);
    }

    /// <summary>
    /// 使用给定的砖缝(宽度单位毫米)
    /// </summary>
    public void SetZhuanFeng(Material Mat, float ZFWidth, int ZFColorIndex, string ChamferId)
    {
        Mat.SetFloat("_ZFWidth", ZFWidth);
        Mat.SetColor("_ZFColor", ZhuanfengColor[ZFColorIndex]);
    }
}

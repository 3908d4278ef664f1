/*
 * Drives the placing and editing of the items held in HPS. At start it builds five list entries
 * from Resources, and choosing one puts the texture controller into creation mode. CreatHP, given
 * a raycast hit, adds the matching component, appends the item to HPS and sets paving mode again.
 * In Update, a press on the "Pinhua" layer selects an item and opens the size panel when
 * TextureController.UserTexture.IsMove is set, and some other clicks clear the selection. Width,
 * height and R0–R2 edits from sliders, fields and buttons are clamped and written to the selected
 * HPBase, with width and height shown 1000 times larger than the component's values.
 * IsSetInformation is raised while the code fills the controls itself, so the handlers that check
 * it return at once, and list order, Layer and the "*n" name suffix are kept in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class HPController : MonoBehaviour
{
    /// <summary>
    /// Parent of the generated entries; it must carry a ToggleGroup, which LoadHPList gives to
    /// every entry so at most one is on at a time.
    /// </summary>
    public RectTransform List;

    /// <summary>
    /// Name of the last entry turned on, such as HP03; CreatHP picks the component by it and then
    /// sets it to empty.
    /// </summary>
    private string SelectHPName;

    /// <summary>
    /// Turned off by CreatHP once an item has been placed.
    /// </summary>
    public Toggle HPToggle;

    /// <summary>
    /// Entry toggle last switched on; CreatHP turns it off, so HP_Click must have run at least once
    /// before CreatHP is called.
    /// </summary>
    private Toggle SelectHPToggle;

    /// <summary>
    /// 实现类
    /// </summary>
    public static HPController Init;

    /// <summary>
    /// 贴片的列表
    /// </summary>
    [System.NonSerialized]
    public List<HPBase> HPS = new List<HPBase>();

    /// <summary>
    /// Panel shown by ShowUIPanel and hidden by CancelSelect; the controls below are filled from
    /// the selected item and feed the change handlers.
    /// </summary>
    [Header("UI")]
    public GameObject UIPanel;
    public InputField WidthInput;
    public InputField HeightInput;
    public Slider WidthSlider;
    public Slider HeightSlider;
    public Toggle LockToggle;

    /// <summary>
    /// Hidden for HP04, which has no R inputs, and shown for the other kinds.
    /// </summary>
    public GameObject RectPanel;
    public GameObject R0UI;
    public InputField R0Input;
    public GameObject R1UI;
    public InputField R1Input;
    public GameObject R2UI;
    public InputField R2Input;

    /// <summary>
    /// Set from HPCenter.Single of the selected item when the panel opens, if that item has an
    /// HPCenter.
    /// </summary>
    public Toggle SingleToggle;

    /// <summary>
    /// Reused across frames; in Update the second Raycast overwrites hit when the first one misses.
    /// </summary>
    private Ray ray;

    private RaycastHit hit;

    /// <summary>
    /// 贴片
    /// </summary>
    private GameObject SelectHPObject;

    /// <summary>
    /// 最小尺寸
    /// </summary>
    public Vector2 MinSize;

    /// <summary>
    /// 是否调整了信息
    /// </summary>
    bool IsSetInformation = false;

    /// <summary>
    /// 宽高比
    /// </summary>
    float AspectRatio;

    /// <summary>
    /// Keeps the first instance in Init; any later instance leaves Init unchanged.
    /// </summary>
    void Awake()
    {
        if (Init == null)
        {
            Init = this;
        }
    }

    void Start()
    {
        LoadHPList();
    }

    /// <summary>
    /// 加载贴片列表
    /// </summary>
    void LoadHPList()
    {
        // Builds five entries, i from 1 to 5, so the entry names HP01 to HP05 match both the
        // sprite paths and the cases in CreatHP.
        for (int i = 1; i < 6; i++)
        {
            GameObject obj =
                Instantiate(Resources.Load("HP/ListUIBase")) as GameObject;
            obj.name = "HP0" + i.ToString();
            // worldPositionStays false keeps the prefab's local layout inside List.
            obj.transform.SetParent(List, false);
            obj
                .transform.Find("Image")
                .GetComponent<Image>()
                .sprite = Resources.Load<Sprite>("HP/HP0" + i.ToString());
            obj
                .GetComponent<Toggle>()
                .group =
            List.GetComponent<ToggleGroup>();

            // HP_Click receives the entry's Toggle each time that entry's value changes.
            obj.GetComponent<UIEvent>().OnToggleValueChange += HP_Click;
        }
    }

    /// <summary>
    /// 点击某个贴片
    /// </summary>
    /// <param name="Tog"></param>
    void HP_Click(Toggle Tog)
    {
        // An entry that is on becomes non-interactable, so clicking it again cannot turn it off;
        // it becomes interactable again once it is off.
        Tog.interactable = (!Tog.isOn);
        if (Tog.isOn)
        {
            SelectHPToggle = Tog;
            SelectHPName = Tog.name;
            // Creation mode stays set until CreatHP switches PM back to Paving.
            TextureController.UserTexture.PM = ProductModel.Creat;
            // When UIController.UIObject.IsSelect refers to a toggle, that toggle is turned off.
            if (UIController.UIObject.IsSelect)
            {
                UIController.UIObject.IsSelect.isOn = false;
            }
        }
    }

    /// <summary>
    /// 生成贴片
    /// </summary>
    /// <param name="hit"></param>
    public void CreatHP(RaycastHit hit)
    {
        // Both toggles are turned off before the item is built, which resets the list choice.
        SelectHPToggle.isOn = false;
        HPToggle.isOn = false;
        // The name is kind, '*' and the current count; for example a HP02 placed when two items
        // exist becomes "HP02*2". ShowUIPanel and the R handlers split on '*' to recover the kind.
        GameObject HPObject = new GameObject(SelectHPName + "*" + HPS.Count.ToString());
        // The added component is then looked up through GetComponent<HPBase>, so each of these
        // kinds is reached as an HPBase.
        switch (SelectHPName)
        {
            case "HP01":
                HPObject.AddComponent<HP01>();
                break;
            case "HP02":
                HPObject.AddComponent<HP02>();
                break;
            case "HP03":
                HPObject.AddComponent<HP03>();
                break;
            case "HP04":
                HPObject.AddComponent<HP04>();
                break;
            case "HP05":
                HPObject.AddComponent<HP05>();
                break;
        }

        HPS.Add(HPObject.GetComponent<HPBase>());
        // Layer equals the item's index in HPS; FristLayer, LastLayer and Delete keep Layer and
        // the name suffix matching the index after reordering.
        HPObject.GetComponent<HPBase>().Layer = HPS.Count - 1;
        // Items become siblings of ModeStaticClass.ModeClass in the hierarchy.
        HPObject.transform.SetParent(ModeStaticClass.ModeClass.transform.parent);
        // SetUp gets the hit only after Layer and parent are set.
        HPObject.GetComponent<HPBase>().SetUp(hit);
        TextureController.UserTexture.PM = ProductModel.Paving;
        // With the name cleared, a further CreatHP without a new choice matches no case.
        SelectHPName = string.Empty;
        UguiNoticeBox.Show("提示：开启移动功能可以对创意部分进行缩放和移动以及删除\n(拖动指引区域可以快速调整尺寸)"
            ,1f);
    }

    void Update()
    {
        // Selection is decided only on the press frame; the release block further down passes true
        // to SetCollider on every item.
        if (Input.GetMouseButtonDown(0))
        {
            // Presses over UI go to the else branch, which uses a 2D raycast instead.
            if (!IPointerOverUI.Instance.IsPointerOverUIObject())
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // The ray reaches at most 100 units and tests only colliders on the "Pinhua"
                // layer.
                if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("Pinhua")))
                {
                    // A Pinhua hit tagged "pinhua" clears the selection instead of selecting.
                    if (hit.collider.gameObject.tag == "pinhua")
                    {
                        CancelSelect();
                    }
                    else if (TextureController.UserTexture.IsMove)
                    {
                        // The hit collider may sit on the item itself or on a direct child of it;
                        // the else-if branch handles the child case.
                        if (hit.collider.GetComponent<HPBase>() != null)
                        {
                            ShowUIPanel(hit.collider.gameObject);
                            // Every other item gets SetCollider(false) while the button is held;
                            // release and CancelSelect pass true again.
                            for (int i = 0; i < HPS.Count; i++)
                            {
                                if (HPS[i] != hit.collider.GetComponent<HPBase>())
                                {
                                    HPS[i].SetCollider(false);
                                }
                            }
                        }
                        else if (hit.collider.transform.parent != null && hit.collider.transform.parent.GetComponent<HPBase>() != null)
                        {
                            ShowUIPanel(hit.collider.transform.parent.gameObject);
                            for (int i = 0; i < HPS.Count; i++)
                            {
                                if (HPS[i] != hit.collider.transform.parent.GetComponent<HPBase>())
                                {
                                    HPS[i].SetCollider(false);
                                }
                            }
                        }
                    }
                }
                else if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("House")))
                {
                    CancelSelect();
                }
            }
            else
            {
                // A zero direction tests only what lies at the pointer; a 2D collider named
                // "HPPanel" keeps the selection, and any other UI press clears it.
                RaycastHit2D hit2d = Physics2D.Raycast(Input.mousePosition, Vector2.zero);

                if (hit2d.collider != null && hit2d.collider.gameObject.name == "HPPanel")
                {
                    return;
                }
                else
                {
                    CancelSelect();
                }
            }
        }

        if(Input.GetMouseButtonUp(0))
        {
            // Runs on every release, whatever the press hit.
            for (int i = 0; i < HPS.Count; i++)
            {
                HPS[i].SetCollider(true);
            }
        }
    }

    /// <summary>
    /// 取消选择,关闭UI面板
    /// </summary>
    void CancelSelect()
    {
        // Drops the selection, passes true to SetCollider on every item and hides the panel; used
        // for background clicks, UI clicks outside HPPanel and at the end of Delete.
        SelectHPObject = null;
        for (int i = 0; i < HPS.Count; i++)
        {
            HPS[i].SetCollider(true);
        }
        UIPanel.SetActive(false);
    }

    /// <summary>
    /// 显示UI面板,初始化数据
    /// </summary>
    /// <param name="HPObject"></param>
    void ShowUIPanel(GameObject HPObject)
    {
        // The flag stays true until the end, so the writes below are ignored by every handler that
        // checks it.
        IsSetInformation = true;
        SelectHPObject = HPObject;
        // Assigning rather than adding means repeated selection of the same item does not stack
        // handlers; size reports go to ModeChangeSize.
        SelectHPObject.GetComponent<HPBase>().ChangeSize = (x) => { ModeChangeSize(x); };

        // Without an HPCenter child, SingleToggle keeps its previous state.
        HPCenter Center = SelectHPObject.GetComponentInChildren<HPCenter>();
        if (Center != null)
        {
            SingleToggle.isOn = Center.Single;
        }

        // Stored in UI units; for example a component MinSize of (0.2, 0.1) becomes (200, 100).
        MinSize = SelectHPObject.GetComponent<HPBase>().MinSize * 1000;
        WidthSlider.minValue = MinSize.x;//先换成这个贴片的最小值，再设宽高
        HeightSlider.minValue = MinSize.y;
        Debug.Log(HPObject.name);
        UIPanel.SetActive(true);
        // The kind is the text before '*', so "HP03*4" gives "HP03". Each case shows only the R
        // rows that kind has: three for HP01, two for HP02, one for HP03 and HP05, none for HP04.
        switch (HPObject.name.Split('*')[0])
        {
            case "HP01":
                HP01 HPObject01 = HPObject.GetComponent<HP01>();
                // The slider clamps the value to its range, and the field text is copied from the
                // clamped value.
                WidthSlider.value = HPObject01.Width * 1000;
                WidthInput.text = WidthSlider.value.ToString();
                WidthSlider.minValue = HPObject01.MinSize.x * 1000;
                HeightSlider.value = HPObject01.Height * 1000;
                HeightInput.text = HeightSlider.value.ToString();
                HeightSlider.minValue = HPObject01.MinSize.y * 1000;
                // R fields show the raw R widths, without the factor of 1000 used for width and
                // height.
                R0Input.text = HPObject01.R0Width.ToString();
                R1Input.text = HPObject01.R1Width.ToString();
                R2Input.text = HPObject01.R2Width.ToString();
                R0UI.SetActive(true);
                R1UI.SetActive(true);
                R2UI.SetActive(true);
                RectPanel.SetActive(true);
                break;
            case "HP02":
                HP02 HPObject02 = HPObject.GetComponent<HP02>();
                WidthSlider.value = HPObject02.Width * 1000;
                WidthInput.text = WidthSlider.value.ToString();
                WidthSlider.minValue = HPObject02.MinSize.x * 1000;
                HeightSlider.value = HPObject02.Height * 1000;
                HeightInput.text = HeightSlider.value.ToString();
                HeightSlider.minValue = HPObject02.MinSize.y * 1000;
                R0Input.text = HPObject02.R0Width.ToString();
                R1Input.text = HPObject02.R1Width.ToString();
                R0UI.SetActive(true);
                R1UI.SetActive(true);
                R2UI.SetActive(false);
                RectPanel.SetActive(true);
                break;
            case "HP03":
                HP03 HPObject03 = HPObject.GetComponent<HP03>();
                WidthSlider.value = HPObject03.Width * 1000;
                WidthInput.text = WidthSlider.value.ToString();
                WidthSlider.minValue = HPObject03.MinSize.x * 1000;
                HeightSlider.value = HPObject03.Height * 1000;
                HeightInput.text = HeightSlider.value.ToString();
                HeightSlider.minValue = HPObject03.MinSize.y * 1000;
                R0Input.text = HPObject03.R0Width.ToString();
                R0UI.SetActive(true);
                R1UI.SetActive(false);
                R2UI.SetActive(false);
                RectPanel.SetActive(true);
                break;
            case "HP04":
                HP04 HPObject04 = HPObject.GetComponent<HP04>();
                WidthSlider.value = HPObject04.Width * 1000;
                WidthInput.text = WidthSlider.value.ToString();
                WidthSlider.minValue = HPObject04.MinSize.x * 1000;
                HeightSlider.value = HPObject04.Height * 1000;
                HeightInput.text = HeightSlider.value.ToString();
                HeightSlider.minValue = HPObject04.MinSize.y * 1000;
                // HP04 has no R sizes, so the whole RectPanel is hidden instead of single rows.
                RectPanel.SetActive(false);
                break;
            case "HP05":
                HP05 HPObject05 = HPObject.GetComponent<HP05>();
                WidthSlider.value = HPObject05.Width * 1000;
                WidthInput.text = WidthSlider.value.ToString();
                WidthSlider.minValue = HPObject05.MinSize.x * 1000;
                HeightSlider.value = HPObject05.Height * 1000;
                HeightInput.text = HeightSlider.value.ToString();
                HeightSlider.minValue = HPObject05.MinSize.y * 1000;
                // For HP05 the R0 row shows and edits its RWidth.
                R0Input.text = HPObject05.RWidth.ToString();
                R0UI.SetActive(true);
                R1UI.SetActive(false);
                R2UI.SetActive(false);
                RectPanel.SetActive(true);
                break;
        }
        IsSetInformation = false;
    }

    /// <summary>
    /// 锁定按钮
    /// </summary>
    /// <param name="Tog"></param>
    public void Lock(Toggle Tog)
    {
        // The ratio comes from the current sliders, for example 3000 / 1500 = 2; zero means
        // unlocked to every size handler.
        if (Tog.isOn)
        {
            AspectRatio = WidthSlider.value / HeightSlider.value;
        }
        else
        {
            AspectRatio = 0;
        }
    }
    /// <summary>
    /// Gets a size in UI units through the selected item's ChangeSize; it turns the lock toggle off
    /// and rewrites only a control whose floored value differs, so a slider at 1200.7 is left alone
    /// for size.x 1200.
    /// </summary>
    public void ModeChangeSize(Vector2Int size)
    {
        LockToggle.isOn = false;
        // The flag keeps the size handlers from writing this size back into the item.
        IsSetInformation = true;
        if (size.x != Mathf.FloorToInt(WidthSlider.value))
        {
            WidthSlider.value = size.x;
            WidthInput.text = WidthSlider.value.ToString();
        }
        if (size.y != Mathf.FloorToInt(HeightSlider.value))
        {
            HeightSlider.value = size.y;
            HeightInput.text = HeightSlider.value.ToString();
        }
        IsSetInformation = false;
    }
    /// <summary>
    /// 修改宽度(滑动条)
    /// </summary>
    /// <param name="slider"></param>
    public void WidthChange(Slider slider)
    {
        // Returns at once while the code itself fills the controls, so those writes are not sent
        // back to the item.
        if (IsSetInformation)
        {
            return;
        }
        if (AspectRatio != 0)
        {
            IsSetInformation = true;
            // Locked: height follows width through the ratio, for example ratio 2 and slider 4000
            // give height 2000.
            int width = Mathf.FloorToInt(slider.value);
            int height = Mathf.FloorToInt(slider.value / AspectRatio);

            // Height over 15000 is pinned there and width recomputed, so ratio 0.5 and slider 8000
            // give height 15000 and width 7500; height under MinSize.y goes to the minimum and
            // width follows it.
            if (height > 15000)
            {
                height = 15000;
                width = Mathf.FloorToInt(15000 * AspectRatio);
                // Any change callback this write triggers sees IsSetInformation already set.
                slider.value = width;
            }
            else if (height < MinSize.y)
            {
                height = Mathf.FloorToInt(MinSize.y);
                width = Mathf.FloorToInt(MinSize.y * AspectRatio);
                slider.value = width;
            }
            HeightSlider.value = height;
            // The item gets 0.001 of the UI value, so 2000 becomes 2.
            SelectHPObject.GetComponent<HPBase>().Width = width * 0.001f;
            SelectHPObject.GetComponent<HPBase>().Height = height * 0.001f;
            WidthInput.text = width.ToString();
            HeightInput.text = height.ToString();
            IsSetInformation = false;
        }
        else
        {
            // Unlocked: only width changes, limited only by the slider's own range.
            WidthInput.text = slider.value.ToString();
            SelectHPObject.GetComponent<HPBase>().Width = slider.value * 0.001f;
        }
    }
    /// <summary>
    /// 修改高度(滑动条)
    /// </summary>
    /// <param name="slider"></param>
    public void HeightChange(Slider slider)
    {
        // Same pattern as WidthChange with width and height swapped.
        if (IsSetInformation)
        {
            return;
        }
        if (AspectRatio != 0)
        {
            IsSetInformation = true;
            // Width follows height, so ratio 2 and slider 9000 give width 18000, which is pinned
            // to 15000 with height 7500.
            int width = Mathf.FloorToInt(AspectRatio * slider.value);
            int height = Mathf.FloorToInt(slider.value);
            if (width > 15000)
            {
                width = 15000;
                height = Mathf.FloorToInt(15000 / AspectRatio);
                slider.value = height;
            }
            else if (width < MinSize.x)
            {
                width = Mathf.FloorToInt(MinSize.x);
                height = Mathf.FloorToInt(MinSize.x / AspectRatio);
                slider.value = height;
            }
            WidthSlider.value = width;
            SelectHPObject.GetComponent<HPBase>().Width = width * 0.001f;
            SelectHPObject.GetComponent<HPBase>().Height = height * 0.001f;
            WidthInput.text = width.ToString();
            HeightInput.text = height.ToString();
            IsSetInformation = false;
        }
        else
        {
            HeightInput.text = slider.value.ToString();
            SelectHPObject.GetComponent<HPBase>().Height = slider.value * 0.001f;
        }
    }
    /// <summary>
    /// 修改宽度(输入框)
    /// </summary>
    /// <param name="IField"></param>
    public void WidthEndEdit(InputField IField)
    {
        if (IsSetInformation)
        {
            return;
        }
        HPBase HPObject = SelectHPObject.GetComponent<HPBase>();
        // Empty text or a value under MinSize.x becomes the floored minimum, and one over 15000
        // becomes 15000; text that is not a whole number makes int.Parse throw.
        if (IField.text == string.Empty || (int.Parse(IField.text) < MinSize.x))
        {
            IField.text = Mathf.FloorToInt(MinSize.x).ToString();
        }
        else if (int.Parse(IField.text) > 15000)
        {
            IField.text = "15000";
        }
        int width = int.Parse(IField.text);
        if (AspectRatio != 0)
        {
            IsSetInformation = true;
            // For example width 3000 with ratio 1.5 gives height 2000; a height outside 15000 or
            // MinSize.y is pinned, and the recomputed width is written back to the field.
            int height = Mathf.FloorToInt(width / AspectRatio);
            if (height > 15000)
            {
                height = 15000;
                width = Mathf.FloorToInt(15000 * AspectRatio);
                IField.text = width.ToString();
            }
            else if (height < MinSize.y)
            {
                height = Mathf.FloorToInt(MinSize.y);
                width = Mathf.FloorToInt(MinSize.y * AspectRatio);
                IField.text = width.ToString();
            }
            HeightInput.text = height.ToString();
            SelectHPObject.GetComponent<HPBase>().Width = width * 0.001f;
            SelectHPObject.GetComponent<HPBase>().Height = height * 0.001f;
            // The sliders are written under the flag, so their callbacks do not repeat this work.
            WidthSlider.value = width;
            HeightSlider.value = height;
            IsSetInformation = false;
        }
        else
        {
            // The slider is written with the flag off, so any change callback on it runs as well.
            WidthSlider.value = width;
            SelectHPObject.GetComponent<HPBase>().Width = width * 0.001f;
        }
    }
    /// <summary>
    /// 修改高度(输入框)
    /// </summary>
    /// <param name="IField"></param>
    public void HeightEndEdit(InputField IField)
    {
        if (IsSetInformation)
        {
            return;
        }
        HPBase HPObject = SelectHPObject.GetComponent<HPBase>();
        // Same limits as WidthEndEdit, checked against MinSize.y.
        if (IField.text == string.Empty || (int.Parse(IField.text) < MinSize.y))
        {
            IField.text = Mathf.FloorToInt(MinSize.y).ToString();
        }
        else if (int.Parse(IField.text) > 15000)
        {
            IField.text = "15000";
        }
        int height = int.Parse(IField.text);
        if (AspectRatio != 0)
        {
            IsSetInformation = true;
            // For example height 1000 and ratio 2.5 give width 2500.
            int width = Mathf.FloorToInt(height * AspectRatio);
            if (width > 15000)
            {
                width = 15000;
                height = Mathf.FloorToInt(15000 / AspectRatio);
                IField.text = height.ToString();
            }
            else if (width < MinSize.x)
            {
                width = Mathf.FloorToInt(MinSize.x);
                // Height comes from the pinned width, so MinSize.x 200 and ratio 2 give height
                // 100.
                height = Mathf.FloorToInt(width / AspectRatio);
                IField.text = height.ToString();
            }
            WidthInput.text = width.ToString();
            SelectHPObject.GetComponent<HPBase>().Width = width * 0.001f;
            SelectHPObject.GetComponent<HPBase>().Height = height * 0.001f;
            WidthSlider.value = width;
            HeightSlider.value = height;
            IsSetInformation = false;
        }
        else
        {
            HeightSlider.value = height;
            SelectHPObject.GetComponent<HPBase>().Height = height * 0.001f;
        }

    }

    /// <summary>
    /// 修改宽度(按钮)
    /// </summary>
    /// <param name="Btn"></param>
    public void WidthButton(Button Btn)
    {
        // Moves the width slider by 50 UI units and does not touch the item itself; the item only
        // changes through a handler listening on the slider.
        HPBase HPObject = SelectHPObject.GetComponent<HPBase>();
        if (HPObject == null)
        {
            return;
        }
        // Only the button names "Add" and "Minuse" act; any other name changes nothing.
        switch (Btn.name)
        {
            case "Add":
                // For example 14980 + 50 would give 15030, so the slider stops at 15000.
                if ((WidthSlider.value + 50) > 15000)
                {
                    WidthSlider.value = 15000;
                }
                else
                {
                    WidthSlider.value += 50;
                }
                break;
            case "Minuse":
                if ((WidthSlider.value - 50) < MinSize.x)
                {
                    WidthSlider.value = MinSize.x;
                }
                else
                {
                    WidthSlider.value -= 50;
                }
                break;
        }
    }
    /// <summary>
    /// 修改高度(按钮)
    /// </summary>
    /// <param name="Btn"></param>
    public void HeightButton(Button Btn)
    {
        // Same as WidthButton for the height slider, with MinSize.y as the lower limit.
        HPBase HPObject = SelectHPObject.GetComponent<HPBase>();
        if (HPObject == null)
        {
            return;
        }
        switch (Btn.name)
        {
            case "Add":
                if ((HeightSlider.value + 50) > 15000)
                {
                    HeightSlider.value = 15000;
                }
                else
                {
                    HeightSlider.value += 50;
                }
                break;
            case "Minuse":
                if ((HeightSlider.value - 50) < MinSize.y)
                {
                    HeightSlider.value = MinSize.y;
                }
                else
                {
                    HeightSlider.value -= 50;
                }
                break;
        }
    }

    /// <summary>
    /// 修改R0的尺寸(输入框)
    /// </summary>
    /// <param name="IField"></param>
    public void R0Width(InputField IField)
    {
        if (IsSetInformation)
        {
            return;
        }
        // Empty or under 50 becomes 50, then over 1000 becomes 1000; R values are passed on as
        // they are, without the factor of 1000.
        if (IField.text == string.Empty || (int.Parse(IField.text) < 50))
        {
            IField.text = "50";
        }
        if (int.Parse(IField.text) > 1000)
        {
            IField.text = "1000";
        }
        R0Width(int.Parse(IField.text));

    }
    /// <summary>
    /// Sets the R0 size on the selected kind and then reloads MinSize from the item, so later size
    /// clamps use the value read after this change. The HP04 kind has no case and is left
    /// unchanged.
    /// </summary>
    private void R0Width(int width)
    {
        switch (SelectHPObject.name.Split('*')[0])
        {
            case "HP01":
                HP01 HPObject01 = SelectHPObject.GetComponent<HP01>();
                HPObject01.R0Width = width;
                MinSize = HPObject01.MinSize * 1000;
                break;
            case "HP02":
                HP02 HPObject02 = SelectHPObject.GetComponent<HP02>();
                HPObject02.R0Width = width;
                MinSize = HPObject02.MinSize * 1000;
                break;
            case "HP03":
                HP03 HPObject03 = SelectHPObject.GetComponent<HP03>();
                HPObject03.R0Width = width;
                MinSize = HPObject03.MinSize * 1000;
                break;
            case "HP05":
                HP05 HPObject05 = SelectHPObject.GetComponent<HP05>();
                HPObject05.RWidth = width;
                MinSize = HPObject05.MinSize * 1000;
                break;
        }
    }

    /// <summary>
    /// 修改R0的尺寸(按钮)
    /// </summary>
    /// <param name="Btn"></param>
    public void R0Button(Button Btn)
    {

        // Steps the current field value by 50 within 50–1000 and writes it back before applying
        // it, so 980 + 50 stops at 1000; the field must hold a whole number for int.Parse.
        int width = int.Parse(R0Input.text);

        switch (Btn.name)
        {
            case "Add":
                if ((width + 50) > 1000)
                {
                    width = 1000;
                }
                else
                {
                    width += 50;
                }
                break;
            case "Minuse":
                if ((width - 50) < 50)
                {
                    width = 50;
                }
                else
                {
                    width -= 50;
                }
                break;
        }
        R0Input.text = width.ToString();
        R0Width(width);

    }

    /// <summary>
    /// 修改R1的尺寸(输入框)
    /// </summary>
    /// <param name="IField"></param>
    public void R1Width(InputField IField)
    {
        // Same limits as R0Width.
        if (IsSetInformation)
        {
            return;
        }
        if (IField.text == string.Empty || (int.Parse(IField.text) < 50))
        {
            IField.text = "50";
        }
        if (int.Parse(IField.text) > 1000)
        {
            IField.text = "1000";
        }
        R1Width(int.Parse(IField.text));
    }
    /// <summary>
    /// 修改R1的尺寸(按钮)
    /// </summary>
    /// <param name="Btn"></param>
    public void R1Button(Button Btn)
    {
        // Same stepping as R0Button, applied to R1.
        int width = int.Parse(R1Input.text);
        switch (Btn.name)
        {
            case "Add":
                if ((width + 50) > 1000)
                {
                    width = 1000;
                }
                else
                {
                    width += 50;
                }
                break;
            case "Minuse":
                if ((width - 50) < 50)
                {
                    width = 50;
                }
                else
                {
                    width -= 50;
                }
                break;
        }
        R1Input.text = width.ToString();
        R1Width(width);
    }

    /// <summary>
    /// 修改
    /// </summary>
    /// <param name="width"></param>
    private void R1Width(int width)
    {
        // Only HP01 and HP02 have an R1 size; other kinds are ignored.
        switch (SelectHPObject.name.Split('*')[0])
        {
            case "HP01":
                HP01 HPObject01 = SelectHPObject.GetComponent<HP01>();
                HPObject01.R1Width = width;
                MinSize = HPObject01.MinSize * 1000;
                break;
            case "HP02":
                HP02 HPObject02 = SelectHPObject.GetComponent<HP02>();
                HPObject02.R1Width = width;
                MinSize = HPObject02.MinSize * 1000;
                break;
        }
    }

    /// <summary>
    /// 修改R2的尺寸(输入框)
    /// </summary>
    /// <param name="IField"></param>
    public void R2Width(InputField IField)
    {
        // Same limits as R0Width.
        if (IsSetInformation)
        {
            return;
        }
        if (IField.text == string.Empty || (int.Parse(IField.text) < 50))
        {
            IField.text = "50";
        }
        if (int.Parse(IField.text) > 1000)
        {
            IField.text = "1000";
        }
        R2Width(int.Parse(IField.text));
    }
    /// <summary>
    /// 修改R2的尺寸(按钮)
    /// </summary>
    /// <param name="Btn"></param>
    public void R2Button(Button Btn)
    {
        // Same stepping as R0Button, applied to R2.
        int width = int.Parse(R2Input.text);
        switch (Btn.name)
        {
            case "Add":
                if ((width + 50) > 1000)
                {
                    width = 1000;
                }
                else
                {
                    width += 50;
                }
                break;
            case "Minuse":
                if ((width - 50) < 50)
                {
                    width = 50;
                }
                else
                {
                    width -= 50;
                }
                break;
        }
        R2Input.text = width.ToString();
        R2Width(width);
    }
    /// <summary>
    /// 修改宽度
    /// </summary>
    /// <param name="width"></param>
    private void R2Width(int width)
    {
        // Only HP01 has an R2 size.
        switch (SelectHPObject.name.Split('*')[0])
        {
            case "HP01":
                HP01 HPObject01 = SelectHPObject.GetComponent<HP01>();
                HPObject01.R2Width = width;
                MinSize = HPObject01.MinSize * 1000;
                break;
        }
    }
    //播放动画按钮
    public void PlayAnim()
    {
        // Reaches the item itself and its active descendants.
        HPCollider[] colliders = SelectHPObject.GetComponentsInChildren<HPCollider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].PlayAnim();
        }
    }

    /// <summary>
    /// 独立UV(点击事件)
    /// </summary>
    /// <param name="Tog"></param>
    public void Single(Toggle Tog)
    {
        // Skipped while ShowUIPanel loads the toggle from this same value.
        if (IsSetInformation)
        {
            return;
        }
        HPCenter Center = SelectHPObject.GetComponentInChildren<HPCenter>();
        if (Center != null)
        {
            Center.Single = Tog.isOn;
        }
    }

    /// <summary>
    /// 置顶
    /// </summary>
    public void FristLayer()
    {
        // Moves the selected item to the end: with [A,B,C] and B selected, A and C get 0 and 1, B
        // gets Layer 2 and HPS becomes [A,C,B]. HPList starts with the selected item, and
        // inserting each other item at index i keeps it last.
        List<HPBase> HPList = new List<HPBase>();
        HPBase HPObject = SelectHPObject.GetComponent<HPBase>();
        HPList.Add(HPObject);
        HPS.Remove(HPObject);
        // Setting name on the component renames its GameObject, keeping the kind*index format.
        HPObject.name = SelectHPObject.name.Split('*')[0] + "*" + HPS.Count.ToString();
        HPObject.Layer = HPS.Count;
        for (int i = 0; i < HPS.Count; i++)
        {

            HPBase HPObjectI = HPS[i];
            HPObjectI.name = HPObjectI.name.Split('*')[0] + "*" + i.ToString();
            HPObjectI.Layer = i;
            HPList.Insert(i, HPS[i]);
        }
        HPS = HPList;

    }
    /// <summary>
    /// 置底
    /// </summary>
    public void LastLayer()
    {
        // Moves the selected item to index 0 and shifts the rest up by one: [A,B,C] with C
        // selected becomes [C,A,B] with Layers 0, 1 and 2.
        List<HPBase> HPList = new List<HPBase>();
        HPBase HPObject = SelectHPObject.GetComponent<HPBase>();
        HPList.Add(HPObject);
        HPS.Remove(HPObject);

        HPObject.name = SelectHPObject.name.Split('*')[0] + "*" + "0";
        HPObject.Layer = 0;
        for (int i = 0; i < HPS.Count; i++)
        {

            HPBase HPObjectI = HPS[i];
            HPObjectI.name = HPObjectI.name.Split('*')[0] + "*" + (i + 1).ToString();
            HPObjectI.Layer = i + 1;
            HPList.Add(HPS[i]);
        }
        HPS = HPList;
    }
    /// <summary>
    /// 删除当前选空的贴纸
    /// </summary>
    public void Delete()
    {
        // With nothing selected, only the renumbering and CancelSelect run.
        if (SelectHPObject != null)
        {
            HPS.Remove(SelectHPObject.GetComponent<HPBase>());
            Destroy(SelectHPObject);
        }
        // Renumbers names and Layers to match list positions; deleting the middle of three items
        // leaves indices 0 and 1.
        for (int i = 0; i < HPS.Count; i++)
        {
            HPBase HPObject = HPS[i];
            HPObject.name = HPObject.name.Split('*')[0] + "*" + i.ToString();
            HPObject.Layer = i;
        }
        // Closing the panel last clears the reference to the destroyed object and passes true to
        // SetCollider on every item still in HPS.
        CancelSelect();
    }

}

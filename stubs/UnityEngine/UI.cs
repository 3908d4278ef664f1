// Stand-in for Unity's UnityEngine.UI (not the engine): the UI controls keep their values and fire their events as the
// code expects (a Toggle fires onValueChanged on change, a ToggleGroup keeps one on, a Slider clamps, InputField.onEndEdit).
// Nothing is drawn; Host.Click/Host.Type act as the user on them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        internal Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        /// <summary>
        /// Always null here, unlike Unity, which falls back to the graphic's default material.
        /// </summary>
        public virtual Material material { get { return null; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>
        /// Sets the alpha of the color at once and ignores the duration, unlike Unity, which fades
        /// the canvas renderer's alpha over time and leaves color unchanged.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = color; c.a = alpha; color = c; }
    }

    public class Image : Graphic
    {
        internal Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class RawImage : Graphic
    {
        internal Texture m_Texture;
        internal Rect m_UVRect = new Rect(0, 0, 1, 1);
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
    }

    public class Text : Graphic
    {
        internal string m_Text = string.Empty;
        internal int m_FontSize = 14;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        /// <summary>Width of a line: a full-width (CJK) character is fontSize wide, others half.</summary>
        float LineWidth(string line) { return line.Sum(c => c > 0x2E80 ? m_FontSize : m_FontSize * 0.5f); }
        /// <summary>Width of the text on one line.</summary>
        public float preferredWidth { get { return (m_Text ?? string.Empty).Split('\n').Select(LineWidth).DefaultIfEmpty(0).Max(); } }
        /// <summary>
        /// Lines are counted by dividing each line's estimated width by the rect width, at 1.15 ×
        /// fontSize each, unlike Unity, which lays the text out with the font's metrics.
        /// </summary>
        public float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0;
                int lines = 0;
                foreach (string l in (m_Text ?? string.Empty).Split('\n'))
                {
                    float w = LineWidth(l);
                    lines += width > 0 ? Math.Max(1, (int)Math.Ceiling(w / width)) : 1;
                }
                return lines * m_FontSize * 1.15f;
            }
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        internal bool m_Interactable = true;
        internal Graphic m_TargetGraphic;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        public virtual bool IsInteractable() { return m_Interactable; }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        internal ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        /// <summary>
        /// Any pointer button clicks here, unlike Unity, which acts only on the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        internal bool m_IsOn;
        internal ToggleGroup m_Group;

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (value != null && IsActive())
                {
                    value.RegisterToggle(this);
                    if (m_IsOn) value.NotifyToggleOn(this);
                }
            }
        }

        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (graphic != null) graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, 0f, true);
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }
        void OnEnable() { if (m_Group != null) m_Group.RegisterToggle(this); }
        void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }
        void OnDestroy() { if (m_Group != null) m_Group.UnregisterToggle(this); }
        /// <summary>
        /// Any pointer button switches the toggle here, unlike Unity, which acts only on the left
        /// button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal bool m_AllowSwitchOff;
        [NonSerialized] readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        internal void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        internal void UnregisterToggle(Toggle t) { toggles.Remove(t); }
        /// <summary>
        /// A toggle that is not registered in this group is accepted here, unlike Unity, which
        /// throws an ArgumentException.
        /// </summary>
        internal void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle t in toggles.ToList())
                if (t != toggle) t.Set(false, sendCallback);
        }
        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn).ToList(); }
        /// <summary>Keeps one toggle on when switching all off is not allowed.</summary>
        public void EnsureValidState()
        {
            if (!m_AllowSwitchOff && !AnyTogglesOn() && toggles.Count != 0) toggles[0].isOn = true;
            foreach (Toggle t in ActiveToggles().Skip(1)) t.isOn = false;
        }
        void Start() { EnsureValidState(); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        internal SliderEvent m_OnValueChanged = new SliderEvent();
        internal float m_MinValue;
        internal float m_MaxValue = 1f;
        internal float m_Value;
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
        public virtual float value { get { return m_Value; } set { Set(value, true); } }
        void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType { Standard, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Pin = 8 }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        internal SubmitEvent m_OnEndEdit = new SubmitEvent();
        internal OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        internal Text m_TextComponent;
        internal Graphic m_Placeholder;
        internal string m_Text = string.Empty;
        internal ContentType m_ContentType;
        internal bool m_ReadOnly;

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; } }
        public bool readOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; } }
        public string text
        {
            get { return m_Text; }
            // A value set here is kept as given, unlike Unity, which filters it by the field's
            // content type.
            set
            {
                string v = value ?? string.Empty;
                if (v == m_Text) return;
                m_Text = v;
                if (m_TextComponent != null) m_TextComponent.text = v;
                if (m_Placeholder != null) m_Placeholder.enabled = v.Length == 0;
                m_OnValueChanged.Invoke(v);
            }
        }
        public void SetTextWithoutNotify(string value) { m_Text = value ?? string.Empty; if (m_TextComponent != null) m_TextComponent.text = m_Text; }
        /// <summary>
        /// Does nothing here, unlike Unity, which focuses the field and starts editing.
        /// </summary>
        public void ActivateInputField() { }
        public virtual void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }

        /// <summary>The user types a text into the field and leaves it: each accepted character changes the value, then onEndEdit.</summary>
        internal void TypeText(string input)
        {
            if (!IsInteractable() || m_ReadOnly) return;
            SetTextWithoutNotify(string.Empty);
            foreach (char c in input)
                if (Accepts(m_Text, c)) text = m_Text + c;
            m_OnEndEdit.Invoke(m_Text);
        }
        bool Accepts(string current, char c)
        {
            switch (m_ContentType)
            {
                case ContentType.IntegerNumber: return char.IsDigit(c) || (c == '-' && current.Length == 0);
                case ContentType.DecimalNumber: return char.IsDigit(c) || (c == '-' && current.Length == 0) || (c == '.' && !current.Contains("."));
                case ContentType.Pin: return char.IsDigit(c);
                // Any Unicode letter or digit passes here, unlike Unity, whose alphanumeric field
                // accepts only ASCII letters and digits.
                case ContentType.Alphanumeric: return char.IsLetterOrDigit(c);
                default: return c != '\n';
            }
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            internal string m_Text;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public string text { get { return m_Text; } set { m_Text = value; } }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        internal DropdownEvent m_OnValueChanged = new DropdownEvent();
        internal List<OptionData> m_Options = new List<OptionData>();
        internal Text m_CaptionText;
        internal int m_Value;
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
        public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }
        public int value
        {
            get { return m_Value; }
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, m_Options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                m_OnValueChanged.Invoke(v);
            }
        }
        public void RefreshShownValue()
        {
            if (m_CaptionText != null) m_CaptionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : string.Empty;
        }
        public void AddOptions(List<string> newOptions) { m_Options.AddRange(newOptions.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
        /// <summary>
        /// Does nothing here, unlike Unity, which opens the option list.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
        void Start() { RefreshShownValue(); }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        internal RectTransform m_Content;
        internal RectTransform m_Viewport;
        internal bool m_Horizontal = true;
        internal bool m_Vertical = true;
        internal ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [NonSerialized] Vector2 velocityValue;
        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public Vector2 velocity { get { return velocityValue; } set { velocityValue = value; } }

        RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }
        Vector2 Hidden { get { return m_Content == null ? Vector2.zero : m_Content.rect.size - ViewRect.rect.size; } }
        /// <summary>0..1 along each axis: 0 is the left or bottom end of the content, 1 the right or top.</summary>
        public Vector2 normalizedPosition { get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); } }
        public float horizontalNormalizedPosition
        {
            get { Vector2 h = Hidden; return h.x <= 0 ? 0 : Mathf.Clamp01(-m_Content.anchoredPosition.x / h.x); }
        }
        public float verticalNormalizedPosition
        {
            get { Vector2 h = Hidden; return h.y <= 0 ? 1 : Mathf.Clamp01(1 - m_Content.anchoredPosition.y / h.y); }
            set
            {
                if (m_Content == null) return;
                Vector2 h = Hidden, p = m_Content.anchoredPosition;
                p.y = (1 - Mathf.Clamp01(value)) * Math.Max(0, h.y);
                m_Content.anchoredPosition = p;
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        /// <summary>
        /// The content moves by each drag delta with no elastic limit, inertia or button check,
        /// unlike Unity, whose default elastic movement pulls the content back inside the viewport.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Content == null) return;
            Vector2 d = eventData.delta;
            Vector2 p = m_Content.anchoredPosition;
            if (m_Horizontal) p.x += d.x;
            if (m_Vertical) p.y += d.y;
            m_Content.anchoredPosition = p;
            m_OnValueChanged.Invoke(normalizedPosition);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    /// <summary>
    /// These groups only report preferred sizes and never place or resize their children, unlike
    /// Unity, which sets each child's position and size.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        internal RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get { return m_Padding; } }
        protected IEnumerable<RectTransform> Children
        {
            get
            {
                return transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OfType<RectTransform>();
            }
        }
        /// <summary>
        /// Only a LayoutElement's preferred size counts here, else sizeDelta, unlike Unity, which
        /// also asks the child's other layout elements, such as a Text's preferred size.
        /// </summary>
        protected static Vector2 SizeOf(RectTransform t)
        {
            LayoutElement e = t.GetComponent<LayoutElement>();
            return new Vector2(e != null && e.preferredWidth >= 0 ? e.preferredWidth : t.sizeDelta.x, e != null && e.preferredHeight >= 0 ? e.preferredHeight : t.sizeDelta.y);
        }
        public abstract float preferredWidth { get; }
        public abstract float preferredHeight { get; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// No spacing is added between children here, unlike Unity's horizontal and vertical
        /// groups, which add their spacing between each pair.
        /// </summary>
        protected float Along(int axis)
        {
            List<Vector2> sizes = Children.Select(SizeOf).ToList();
            float pad = axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
            return pad + sizes.Sum(s => s[axis]);
        }
        protected float Across(int axis)
        {
            List<Vector2> sizes = Children.Select(SizeOf).ToList();
            float pad = axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
            return pad + sizes.Select(s => s[axis]).DefaultIfEmpty(0).Max();
        }
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override float preferredWidth { get { return Along(0); } }
        public override float preferredHeight { get { return Across(1); } }
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override float preferredWidth { get { return Across(0); } }
        public override float preferredHeight { get { return Along(1); } }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 m_CellSize = new Vector2(100, 100);
        public Vector2 m_Spacing = Vector2.zero;
        internal Constraint m_Constraint;
        internal int m_ConstraintCount = 2;
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }

        int Columns(int count)
        {
            if (m_Constraint == Constraint.FixedColumnCount) return m_ConstraintCount;
            if (m_Constraint == Constraint.FixedRowCount) return Math.Max(1, (int)Math.Ceiling(count / (float)m_ConstraintCount));
            float width = ((RectTransform)transform).rect.width - m_Padding.horizontal + m_Spacing.x;
            return Math.Max(1, (int)Math.Floor(width / (m_CellSize.x + m_Spacing.x)));
        }
        public override float preferredWidth
        {
            get
            {
                int count = Children.Count();
                // Flexible prefers one row, and a fixed column count is cut to the child count,
                // unlike Unity, which prefers about √count columns for Flexible and exactly
                // constraintCount for a fixed count.
                int cols = m_Constraint == Constraint.Flexible ? Math.Max(1, count) : Math.Min(Columns(count), Math.Max(1, count));
                return m_Padding.horizontal + cols * m_CellSize.x + Math.Max(0, cols - 1) * m_Spacing.x;
            }
        }
        public override float preferredHeight
        {
            get
            {
                int count = Children.Count();
                int rows = count == 0 ? 0 : (int)Math.Ceiling(count / (float)Columns(count));
                return m_Padding.vertical + rows * m_CellSize.y + Math.Max(0, rows - 1) * m_Spacing.y;
            }
        }
    }

    public class LayoutElement : UIBehaviour
    {
        internal float m_PreferredWidth = -1, m_PreferredHeight = -1;
        public float preferredWidth { get { return m_PreferredWidth; } }
        public float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
        internal ScaleMode m_UiScaleMode;
        public Vector2 m_ReferenceResolution = new Vector2(800, 600);
        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        /// <summary>Unity's scale with the screen size, matching the width (Unity's default match), from the host's screen size.</summary>
        public float scaleFactor
        {
            get
            {
                if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize) return 1f;
                return Mathf.Pow(2, Mathf.Log(Screen.width / m_ReferenceResolution.x, 2));
            }
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // Adds one default result whenever the host says the pointer is over UI, unlike Unity,
            // which adds a filled-in result for each graphic under the pointer.
            if (Host.PointerOverUI) resultAppendList.Add(new RaycastResult());
        }
    }
}

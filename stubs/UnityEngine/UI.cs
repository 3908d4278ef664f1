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
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas { get { Canvas[] all = GetComponentsInParent<Canvas>(); return all.Length > 0 ? all[all.Length - 1] : this; } }
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        internal Color m_Color = Color.white;
        internal Material m_Material;
        internal bool m_RaycastTarget = true;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public virtual Texture mainTexture { get { return null; } }
        public virtual void SetNativeSize() { }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetLayoutDirty() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = color; c.a = alpha; color = c; }
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { color = targetColor; }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        internal Sprite m_Sprite;
        [NonSerialized] Sprite overrideSpriteValue;
        internal Type m_Type;
        internal float m_FillAmount = 1f;
        internal bool m_PreserveAspect;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return overrideSpriteValue != null ? overrideSpriteValue : m_Sprite; } set { overrideSpriteValue = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }
        public bool fillCenter { get; set; } = true;
        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
        public override Texture mainTexture { get { return m_Sprite == null ? null : m_Sprite.texture; } }
        public override void SetNativeSize()
        {
            if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        internal Texture m_Texture;
        internal Rect m_UVRect = new Rect(0, 0, 1, 1);
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
        public override Texture mainTexture { get { return m_Texture; } }
        public override void SetNativeSize()
        {
            if (m_Texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(m_Texture.width * m_UVRect.width, m_Texture.height * m_UVRect.height);
        }
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        internal string m_Text = string.Empty;
        internal int m_FontSize = 14;
        internal TextAnchor m_Alignment;
        public Font font { get; set; }
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public FontStyle fontStyle { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public float lineSpacing { get; set; } = 1f;
        /// <summary>Width of the text on one line: a full-width (CJK) character is fontSize wide, others half.</summary>
        public float preferredWidth
        {
            get
            {
                return (m_Text ?? string.Empty).Split('\n').Select(l => l.Sum(c => c > 0x2E80 ? m_FontSize : m_FontSize * 0.5f)).DefaultIfEmpty(0).Max();
            }
        }
        public float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0;
                int lines = 0;
                foreach (string l in (m_Text ?? string.Empty).Split('\n'))
                {
                    float w = l.Sum(c => c > 0x2E80 ? m_FontSize : m_FontSize * 0.5f);
                    lines += horizontalOverflow == HorizontalWrapMode.Wrap && width > 0 ? Math.Max(1, (int)Math.Ceiling(w / width)) : 1;
                }
                return lines * m_FontSize * lineSpacing * 1.15f;
            }
        }
        public float minWidth { get { return 0; } }
        public float minHeight { get { return 0; } }
        public float flexibleWidth { get { return -1; } }
        public float flexibleHeight { get { return -1; } }
    }

    public interface ILayoutElement
    {
        float preferredWidth { get; }
        float preferredHeight { get; }
    }

    public enum Transition { None, ColorTint, SpriteSwap, Animation }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        internal bool m_Interactable = true;
        internal Graphic m_TargetGraphic;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
        public Transition transition { get; set; } = Transition.ColorTint;
        public virtual bool IsInteractable()
        {
            foreach (CanvasGroup g in GetComponentsInParent<CanvasGroup>())
                if (!g.interactable) return false;
            return m_Interactable;
        }
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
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
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public enum ToggleTransition { None, Fade }
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        internal bool m_IsOn;
        internal ToggleGroup m_Group;

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }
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
        internal void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle t in toggles.ToList())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }
        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn).ToList(); }
        public void SetAllTogglesOff() { SetAllTogglesOff(true); }
        public void SetAllTogglesOff(bool sendCallback)
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in toggles.ToList()) if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            m_AllowSwitchOff = old;
        }
        /// <summary>Keeps one toggle on when switching all off is not allowed.</summary>
        public void EnsureValidState()
        {
            if (!m_AllowSwitchOff && !AnyTogglesOn() && toggles.Count != 0) toggles[0].isOn = true;
            List<Toggle> on = toggles.Where(t => t.isOn).ToList();
            for (int i = 1; i < on.Count; i++) on[i].isOn = false;
        }
        void Start() { EnsureValidState(); }
    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        internal SliderEvent m_OnValueChanged = new SliderEvent();
        internal float m_MinValue;
        internal float m_MaxValue = 1f;
        internal bool m_WholeNumbers;
        internal float m_Value;
        public Direction direction { get; set; }
        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }
        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0 : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }
        public void SetValueWithoutNotify(float input) { Set(input, false); }
        void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        internal float m_Value;
        public float size { get; set; } = 0.2f;
        public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum InputType { Standard, AutoCorrect, Password }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        internal SubmitEvent m_OnEndEdit = new SubmitEvent();
        internal OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        internal Text m_TextComponent;
        internal Graphic m_Placeholder;
        internal string m_Text = string.Empty;
        internal int m_CharacterLimit;
        internal ContentType m_ContentType;
        internal bool m_ReadOnly;
        [NonSerialized] bool focused;

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = value; } }
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; } }
        public LineType lineType { get; set; }
        public InputType inputType { get; set; }
        public TouchScreenKeyboardType keyboardType { get; set; }
        public bool readOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; } }
        public bool isFocused { get { return focused; } }
        public int caretPosition { get; set; }
        public bool shouldHideMobileInput { get; set; }
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
                if (v == m_Text) return;
                m_Text = v;
                if (m_TextComponent != null) m_TextComponent.text = v;
                if (m_Placeholder != null) m_Placeholder.enabled = v.Length == 0;
                m_OnValueChanged.Invoke(v);
            }
        }
        public void SetTextWithoutNotify(string value) { m_Text = value ?? string.Empty; if (m_TextComponent != null) m_TextComponent.text = m_Text; }
        public void ActivateInputField() { focused = true; }
        public void DeactivateInputField() { focused = false; }
        public virtual void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }

        /// <summary>The user types a text into the field and leaves it: each accepted character changes the value, then onEndEdit.</summary>
        internal void TypeText(string input)
        {
            if (!IsInteractable() || m_ReadOnly) return;
            focused = true;
            SetTextWithoutNotify(string.Empty);
            foreach (char c in input)
                if (Accepts(m_Text, c)) text = m_Text + c;
            focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }
        bool Accepts(string current, char c)
        {
            if (m_CharacterLimit > 0 && current.Length >= m_CharacterLimit) return false;
            switch (m_ContentType)
            {
                case ContentType.IntegerNumber: return char.IsDigit(c) || (c == '-' && current.Length == 0);
                case ContentType.DecimalNumber: return char.IsDigit(c) || (c == '-' && current.Length == 0) || (c == '.' && !current.Contains("."));
                case ContentType.Pin: return char.IsDigit(c);
                case ContentType.Alphanumeric: return char.IsLetterOrDigit(c);
                default: return c != '\n' || lineType == LineType.MultiLineNewline;
            }
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            internal string m_Text;
            internal Sprite m_Image;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }
            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        internal DropdownEvent m_OnValueChanged = new DropdownEvent();
        internal List<OptionData> m_Options = new List<OptionData>();
        internal Text m_CaptionText;
        internal Image m_CaptionImage;
        internal int m_Value;
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
        public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get { return m_CaptionImage; } set { m_CaptionImage = value; } }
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
        public void SetValueWithoutNotify(int input) { m_Value = Mathf.Clamp(input, 0, Math.Max(0, m_Options.Count - 1)); RefreshShownValue(); }
        public void RefreshShownValue()
        {
            if (m_CaptionText != null) m_CaptionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : string.Empty;
            if (m_CaptionImage != null && m_Options.Count > 0) m_CaptionImage.sprite = m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].image;
        }
        public void AddOptions(List<OptionData> newOptions) { m_Options.AddRange(newOptions); RefreshShownValue(); }
        public void AddOptions(List<string> newOptions) { m_Options.AddRange(newOptions.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void AddOptions(List<Sprite> newOptions) { m_Options.AddRange(newOptions.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
        public void Show() { }
        public void Hide() { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
        void Start() { RefreshShownValue(); }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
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
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return velocityValue; } set { velocityValue = value; } }
        public void StopMovement() { velocityValue = Vector2.zero; }

        RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }
        Vector2 Hidden { get { return m_Content == null ? Vector2.zero : m_Content.rect.size - ViewRect.rect.size; } }
        /// <summary>0..1 along each axis: 0 is the left or bottom end of the content, 1 the right or top.</summary>
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }
        public float horizontalNormalizedPosition
        {
            get { Vector2 h = Hidden; return h.x <= 0 ? 0 : Mathf.Clamp01(-m_Content.anchoredPosition.x / h.x); }
            set { SetNormalized(0, value); }
        }
        public float verticalNormalizedPosition
        {
            get { Vector2 h = Hidden; return h.y <= 0 ? 1 : Mathf.Clamp01(1 - m_Content.anchoredPosition.y / h.y); }
            set { SetNormalized(1, value); }
        }
        void SetNormalized(int axis, float v)
        {
            if (m_Content == null) return;
            Vector2 h = Hidden, p = m_Content.anchoredPosition;
            if (axis == 0) p.x = -Mathf.Clamp01(v) * Math.Max(0, h.x); else p.y = (1 - Mathf.Clamp01(v)) * Math.Max(0, h.y);
            m_Content.anchoredPosition = p;
            m_OnValueChanged.Invoke(normalizedPosition);
        }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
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
        public virtual void OnScroll(PointerEventData eventData) { OnDrag(eventData); }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement
    {
        internal RectOffset m_Padding = new RectOffset();
        internal TextAnchor m_ChildAlignment;
        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
        protected IEnumerable<RectTransform> Children
        {
            get
            {
                return transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OfType<RectTransform>()
                    .Where(t => { LayoutElement e = t.GetComponent<LayoutElement>(); return e == null || !e.ignoreLayout; });
            }
        }
        protected static Vector2 SizeOf(RectTransform t)
        {
            LayoutElement e = t.GetComponent<LayoutElement>();
            return new Vector2(e != null && e.preferredWidth >= 0 ? e.preferredWidth : t.sizeDelta.x, e != null && e.preferredHeight >= 0 ? e.preferredHeight : t.sizeDelta.y);
        }
        public abstract float preferredWidth { get; }
        public abstract float preferredHeight { get; }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        internal float m_Spacing;
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; }
        public bool childControlHeight { get; set; }
        protected float Along(int axis)
        {
            List<Vector2> sizes = Children.Select(SizeOf).ToList();
            float pad = axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
            return pad + sizes.Sum(s => s[axis]) + Math.Max(0, sizes.Count - 1) * m_Spacing;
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
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 m_CellSize = new Vector2(100, 100);
        public Vector2 m_Spacing = Vector2.zero;
        internal Constraint m_Constraint;
        internal int m_ConstraintCount = 2;
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }

        int Count { get { return Children.Count(); } }
        int Columns
        {
            get
            {
                if (m_Constraint == Constraint.FixedColumnCount) return m_ConstraintCount;
                if (m_Constraint == Constraint.FixedRowCount) return Math.Max(1, (int)Math.Ceiling(Count / (float)m_ConstraintCount));
                float width = ((RectTransform)transform).rect.width - m_Padding.horizontal + m_Spacing.x;
                return Math.Max(1, (int)Math.Floor(width / (m_CellSize.x + m_Spacing.x)));
            }
        }
        public override float preferredWidth
        {
            get
            {
                int cols = m_Constraint == Constraint.Flexible ? Math.Max(1, Count) : Math.Min(Columns, Math.Max(1, Count));
                return m_Padding.horizontal + cols * m_CellSize.x + Math.Max(0, cols - 1) * m_Spacing.x;
            }
        }
        public override float preferredHeight
        {
            get
            {
                int rows = Count == 0 ? 0 : (int)Math.Ceiling(Count / (float)Columns);
                return m_Padding.vertical + rows * m_CellSize.y + Math.Max(0, rows - 1) * m_Spacing.y;
            }
        }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
        public void SetLayoutHorizontal() { }
        public void SetLayoutVertical() { }
    }

    public class LayoutElement : UIBehaviour
    {
        internal float m_PreferredWidth = -1, m_PreferredHeight = -1, m_MinWidth = -1, m_MinHeight = -1, m_FlexibleWidth = -1, m_FlexibleHeight = -1;
        internal bool m_IgnoreLayout;
        public float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
        public float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
        public float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
        public bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        internal ScaleMode m_UiScaleMode;
        public Vector2 m_ReferenceResolution = new Vector2(800, 600);
        internal float m_MatchWidthOrHeight;
        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
        public ScreenMatchMode screenMatchMode { get; set; }
        /// <summary>Unity's width/height match, computed from the host's screen size.</summary>
        public float scaleFactor
        {
            get
            {
                if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize) return 1f;
                float lw = Mathf.Log(Screen.width / m_ReferenceResolution.x, 2), lh = Mathf.Log(Screen.height / m_ReferenceResolution.y, 2);
                return Mathf.Pow(2, Mathf.Lerp(lw, lh, m_MatchWidthOrHeight));
            }
            set { }
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (Host.PointerOverUI) resultAppendList.Add(new RaycastResult { gameObject = Host.PointerUITarget, screenPosition = eventData.position });
        }
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }
    public class RectMask2D : UIBehaviour { }

    public abstract class BaseMeshEffect : UIBehaviour { }
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1, -1);
    }
    public class Outline : Shadow { }
}

namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
}

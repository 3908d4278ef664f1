/*
 * Tints TargetGraphic and any graphics in TargetGraphicList with a normal, highlighted or disabled
 * colour. The colour follows pointer enter, exit and down events and the interactable flag of a
 * Selectable on the same object. The Interactable setter applies the colour for the current state.
 * Update copies the Selectable's flag through that setter whenever the two differ, and
 * isPointInside remembers hover between events.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ColorAnim : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    public Color NormalColor = Color.white;
    public Color HighlightedColor = Color.white;
    public Color DisabledColor = Color.white;
    [System.NonSerialized]
    public bool interactable;

    public Graphic TargetGraphic;

    public Graphic[] TargetGraphicList;

    private bool isPointInside = false;

    /// <summary>
    /// Priority is disabled, then highlighted, then normal. Nothing is tinted, including the list,
    /// while TargetGraphic is null.
    /// </summary>
    public bool Interactable
    {
        get
        {
            return interactable;
        }
        set
        {
            interactable = value;
            if (TargetGraphic != null)
            {
                if (!value)
                {
                    TargetGraphic.color = DisabledColor;
                    SetTargetGraphicListColor(DisabledColor);
                }
                else if (isPointInside)
                {
                    TargetGraphic.color = HighlightedColor;
                    SetTargetGraphicListColor(HighlightedColor);
                }
                else
                {
                    TargetGraphic.color = NormalColor;
                    SetTargetGraphicListColor(NormalColor);
                }
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        // Expects a Selectable on the same object when the component starts.
        Interactable = GetComponent<Selectable>().interactable;
    }

    private void SetTargetGraphicListColor(Color TempColor)
    {
        if (TargetGraphicList != null)
        {
            for (int i = 0; i < TargetGraphicList.Length; i++)
            {
                TargetGraphicList[i].color = TempColor;
            }
        }
    }

    void OnDisable()
    {
        if (TargetGraphic == null)
            return;
        // Disabling drops any highlight, so the object starts from normal or disabled when it
        // comes back.
        if (interactable)
        {
            TargetGraphic.color = NormalColor;
            SetTargetGraphicListColor(NormalColor);
        }
        else
        {
            TargetGraphic.color = DisabledColor;
            SetTargetGraphicListColor(DisabledColor);
        }
    }

    public void OnPointerEnter(PointerEventData EventData)
    {
        // While a press is in progress, entering counts as inside only if the press began on this
        // object. Dragging in from elsewhere does not highlight it.
        if (EventData.eligibleForClick)
        {
            if (EventData.pointerPress == gameObject)
            {
                isPointInside = true;
            }
        }
        else
        {
            isPointInside = true;
        }
        if (interactable && isPointInside && TargetGraphic != null)
        {
            TargetGraphic.color = HighlightedColor;
            SetTargetGraphicListColor(HighlightedColor);
        }
    }

    public void OnPointerDown(PointerEventData EventData)
    {
        isPointInside = true;
        if (interactable && isPointInside && TargetGraphic != null)
        {
            TargetGraphic.color = HighlightedColor;
            SetTargetGraphicListColor(HighlightedColor);
        }
    }

    public void OnPointerExit(PointerEventData EventData)
    {
        isPointInside = false;
        // Unlike enter and down, exit recolours only while interactable, so a disabled graphic
        // keeps its disabled colour.
        if (interactable && TargetGraphic != null)
        {
            TargetGraphic.color = NormalColor;
            SetTargetGraphicListColor(NormalColor);
        }
    }

    void Update()
    {
        // Polling each frame catches interactable changes made elsewhere, which raise no event
        // here.
        if (GetComponent<Selectable>() != null && GetComponent<Selectable>().interactable != Interactable)
        {
            Interactable = GetComponent<Selectable>().interactable;
        }
    }

}

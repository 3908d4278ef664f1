/*
 * Passes a Toggle's value change, wired to Toggle_ValueChange, on to ValueChange subscribers. It
 * also raises LongPress when the pointer stays down for LongPressTime seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleValueChange : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public delegate void ToggleValueChangeEventHandler(Toggle tog);

    public event ToggleValueChangeEventHandler ValueChange;

    /// <summary>
    /// 长按
    /// </summary>
    public event ToggleValueChangeEventHandler LongPress;

    [Header("长按的时间(秒)")]
    public float LongPressTime = 1.0f;

    public void Toggle_ValueChange(Toggle Tog)
    {
        if (ValueChange != null)
        {
            ValueChange(Tog);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The coroutine is started by name so OnPointerUp can stop it by name; releasing the
        // pointer earlier cancels the long press.
        StartCoroutine("IPress");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        StopCoroutine("IPress");
    }

    IEnumerator IPress()
    {
        yield return new WaitForSeconds(LongPressTime);
        if (LongPress != null)
        {
            LongPress(GetComponent<Toggle>());
        }
    }
}

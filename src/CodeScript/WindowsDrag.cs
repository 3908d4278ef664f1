/*
 * Moves the dragged UI element by the pointer movement. The movement is converted to UI units
 * through the nearest parent scaler, or used as raw pixels when there is none.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 拖动界面上的窗口或区域
/// </summary>
public class WindowsDrag : MonoBehaviour, IDragHandler
{
    public void OnDrag(PointerEventData eventData)
    {
        UICanvesScaler Scaler = UICanvesScaler.GetUICanvesScaler(transform);
        Vector2 Delta = Scaler != null ? Scaler.PointToScreenPoint(eventData.delta) : eventData.delta;
        GetComponent<RectTransform>().anchoredPosition += Delta;
    }
}

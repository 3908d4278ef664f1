/*
 * Reports whether a screen point hits any UI element. One overload raycasts against the
 * GraphicRaycaster of a given canvas, and the other asks the current EventSystem to raycast every
 * raycaster at the mouse position. Both are reached through a shared static instance and answer
 * false on any exception.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IPointerOverUI
{
    private static IPointerOverUI instance = new IPointerOverUI();
    public IPointerOverUI()
    { }
    public static IPointerOverUI Instance
    {
        get { return instance; }
    }

    public bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
    {
        try
        {
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = screenPosition;

            GraphicRaycaster gr = canvas.gameObject.GetComponent<GraphicRaycaster>();
            List<RaycastResult> results = new List<RaycastResult>();
            gr.Raycast(eventDataCurrentPosition, results);

            return results.Count > 0;
        }
        catch
        {
            // A missing canvas, GraphicRaycaster or EventSystem ends up here as false rather than
            // throwing.
            return false;
        }
    }

    public bool IsPointerOverUIObject()
    {
        try
        {
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            List<RaycastResult> results = new List<RaycastResult>();
            // RaycastAll queries every registered raycaster, so hits from raycasters other than
            // the UI ones also count as true.
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }
        catch
        {
            return false;
        }
    }

}

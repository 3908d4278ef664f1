/*
 * Drag handling for a product button inside a scrolling list. A drag that starts mostly
 * horizontally, while EnableDrag allows it, creates a floating icon with the product's sprite
 * under the nearest Canvas, and the icon follows the pointer. Any other drag is passed on to
 * ParentScrollRect, and to its ScrollViewGrid when that is enabled, so the list scrolls instead.
 * Whether m_DraggingIcon exists decides which path each later drag event takes. Ending an icon
 * drag calls TextureController.UserTexture.EndProductDrag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class ProductDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler
{
    public Image ProductImage;
    GameObject m_DraggingIcon;
    RectTransform m_DraggingPlane;
    public ScrollRect ParentScrollRect;
    public bool dragOnSurfaces = true;
    //滑动坐标
    Vector2 PointPosition;
    /// <summary>
    /// Shared by all instances: set true when an icon drag starts and false when OnEndDrag removes
    /// the icon.
    /// </summary>
    public static bool IsDrag = false;
    public void OnBeginDrag(PointerEventData eventData)
    { 
         Canvas canvas = FindInParents<Canvas>(gameObject);
         if(canvas == null)
             return;

        //限制不能同时滑动
        if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y) && EnableDrag())
        {
            //产品图片代替产品名称操作
            if(GetComponent<Toggle>() != null)
            {
                // Turns the button's toggle on so the dragged product becomes the selected one.
                GetComponent<Toggle>().isOn = true;
            }
            
            IsDrag = true;
          
            // Placed last under the canvas so the icon is drawn above the other UI.
            m_DraggingIcon = Instantiate(Resources.Load("CreatModeUI")) as GameObject;
            m_DraggingIcon.name = "icon";
            m_DraggingIcon.transform.SetParent(canvas.transform, false);
            m_DraggingIcon.transform.SetAsLastSibling();
            m_DraggingIcon.transform.GetComponent<Image>().sprite = ProductImage.sprite;

            // With dragOnSurfaces the plane starts as this button and is then replaced, in
            // SetDraggedPosition, by whatever UI element is under the pointer.
            if (dragOnSurfaces)
                m_DraggingPlane = transform as RectTransform;
            else
                m_DraggingPlane = canvas.transform as RectTransform;

            SetDraggedPosition(eventData);
        }
        else
        {
            // Stops the scroll gesture from also counting as a click on the button.
            eventData.eligibleForClick = false;
            ParentScrollRect.OnBeginDrag(eventData);
            if(ParentScrollRect.GetComponent<ScrollViewGrid>() != null && ParentScrollRect.GetComponent<ScrollViewGrid>().enabled)
            {
                ParentScrollRect.GetComponent<ScrollViewGrid>().OnBeginDrag(eventData);
            }
        }
    }

    public static bool EnableDrag()
    {
        // Product dragging is refused while irregular paving, a texture change, cutting or a
        // Pinhua texture change is active.
        if(TextureController.UserTexture.PavingType == PavingMethod.Irregular
            || CombinationClass.CmbObject.IsChangeTexture 
            || CutController.UserCut.IsCut
            || PinhuaController.UserController.IsChangeTexture)
            return false;
        return true; 
    }

    public void OnDrag(PointerEventData data)
    {
        if (m_DraggingIcon != null)
        {
            SetDraggedPosition(data);
        }
        else
        {
            ParentScrollRect.OnDrag(data);
            if(ParentScrollRect.GetComponent<ScrollViewGrid>() != null && ParentScrollRect.GetComponent<ScrollViewGrid>().enabled)
            {
                ParentScrollRect.GetComponent<ScrollViewGrid>().OnDrag(data);
            }
        }
    }

    void SetDraggedPosition(PointerEventData data)
    {
        // The icon takes the position and rotation of the surface under the pointer.
        if (dragOnSurfaces && data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
            m_DraggingPlane = data.pointerEnter.transform as RectTransform;

        var rt = m_DraggingIcon.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        //拖动跟随事件
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
            rt.rotation = m_DraggingPlane.rotation;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(m_DraggingIcon != null)
        {
            Destroy(m_DraggingIcon);
            IsDrag = false;
            TextureController.UserTexture.EndProductDrag();
        }
        else
        {
            ParentScrollRect.OnEndDrag(eventData);
            if(ParentScrollRect.GetComponent<ScrollViewGrid>() != null && ParentScrollRect.GetComponent<ScrollViewGrid>().enabled)
            {
                ParentScrollRect.GetComponent<ScrollViewGrid>().OnEndDrag(eventData);
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (m_DraggingIcon != null)
        {
            // Removes the icon as soon as the pointer is released.
            Destroy(m_DraggingIcon);
        }
    }

    /// <summary>
    /// Checks go itself first and then walks up its parents; returns null if none of them has a T.
    /// </summary>
    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }
}

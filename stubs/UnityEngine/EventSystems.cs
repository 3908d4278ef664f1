// Stand-in for Unity's UnityEngine.EventSystems (not the engine): pointer event data and the handler interfaces.
// Nothing is drawn, so whether the pointer is over UI is the host's say (Host.PointerOverUI).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public Vector3 worldPosition;
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// In this stub a new event's eligibleForClick starts true, whereas Unity's constructor
        /// sets it to false.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { eligibleForClick = true; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public bool eligibleForClick { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        /// <summary>
        /// This stub always gives null, whereas Unity returns the camera used by the raycast at
        /// press time.
        /// </summary>
        public Camera pressEventCamera { get { return null; } }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public enum EventTriggerType { Drag }

    /// <summary>Calls what is wired to its object's pointer events (only Drag is wired here).</summary>
    public class EventTrigger : MonoBehaviour, IDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
        public virtual void OnDrag(PointerEventData eventData)
        {
            foreach (Entry e in triggers)
                if (e.eventID == EventTriggerType.Drag) e.callback.Invoke(eventData);
        }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;
        public static EventSystem current { get { return currentSystem != null ? currentSystem : null; } }
        void OnEnable() { currentSystem = this; }
        void OnDisable() { if (currentSystem == this) currentSystem = null; }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Unity asks each raycaster and sorts the hits; this stub adds one empty result when
            // the host reports the pointer over UI.
            if (Host.PointerOverUI) raycastResults.Add(new RaycastResult());
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }
}

// Stand-in for UnityEngine.EventSystems: UIBehaviour, the event data classes, the pointer/drag handler
// interfaces, ExecuteEvents (delivers an event to a GameObject's handlers, so whoever plays the user can click
// and drag), EventSystem (current, selection, a screen-rect RaycastAll over the raycast-target Graphics) and
// EventTrigger. There is no input module: pointer events are raised by the caller.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnCanvasGroupChanged() { }
        public bool IsDestroyed() { return this == null; }
    }

    public enum EventHandle { Used = 0, Unused = 1 }
    public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual void Reset() { m_Used = false; }
        public virtual void Use() { m_Used = true; }
        public virtual bool used { get { return m_Used; } }
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        /// <summary>
        /// Always null in this stub; in Unity it returns the current input module of the
        /// EventSystem the data was made with.
        /// </summary>
        public BaseInputModule currentInputModule { get { return null; } }
        public GameObject selectedObject
        {
            get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public enum FramePressState { Pressed = 0, Released = 1, PressedAndReleased = 2, NotChanged = 3 }

        /// <summary>
        /// Leaves useDragThreshold false, unlike Unity's constructor, which sets it to true.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { eligibleForClick = false; pointerId = -1; clickCount = 0; }

        public GameObject pointerEnter { get; set; }
        public GameObject lastPress { get; private set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public Camera enterEventCamera { get { return pointerCurrentRaycast.module == null ? null : pointerCurrentRaycast.module.eventCamera; } }
        public Camera pressEventCamera { get { return pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera; } }
        GameObject m_PointerPress;
        public GameObject pointerPress
        {
            get { return m_PointerPress; }
            set { if (m_PointerPress == value) return; lastPress = m_PointerPress; m_PointerPress = value; }
        }
        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
        public bool IsScrolling() { return scrollDelta.sqrMagnitude > 0f; }
    }

    public struct RaycastResult
    {
        GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
        public bool isValid { get { return module != null && gameObject != null; } }
        public void Clear() { this = default(RaycastResult); }
        public override string ToString() { return "Name: " + (gameObject == null ? "" : gameObject.name) + "\nsortingOrder: " + sortingOrder + "\ndepth: " + depth; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, e) => h.OnPointerEnter(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, e) => h.OnPointerExit(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, e) => h.OnPointerDown(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, e) => h.OnPointerUp(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, e) => h.OnPointerClick(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get { return (h, e) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, e) => h.OnBeginDrag(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IDragHandler> dragHandler { get { return (h, e) => h.OnDrag(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, e) => h.OnEndDrag(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IDropHandler> dropHandler { get { return (h, e) => h.OnDrop(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IScrollHandler> scrollHandler { get { return (h, e) => h.OnScroll(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get { return (h, e) => h.OnUpdateSelected(e); } }
        public static EventFunction<ISelectHandler> selectHandler { get { return (h, e) => h.OnSelect(e); } }
        public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, e) => h.OnDeselect(e); } }
        public static EventFunction<ISubmitHandler> submitHandler { get { return (h, e) => h.OnSubmit(e); } }
        public static EventFunction<ICancelHandler> cancelHandler { get { return (h, e) => h.OnCancel(e); } }

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            var t = data as T;
            if (t == null) throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data == null ? "null" : data.GetType().ToString(), typeof(T)));
            return t;
        }

        static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
        {
            var list = new List<T>();
            if (target == null || !target.activeInHierarchy) return list;
            foreach (var c in target.GetComponents<Component>())
            {
                if (!(c is T)) continue;
                var b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                list.Add((T)(object)c);
            }
            return list;
        }

        /// Calls functor on every active, enabled handler of type T on target; true if there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority { get { return int.MinValue; } }
        public virtual int renderOrderPriority { get { return int.MinValue; } }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public abstract class BaseInputModule : UIBehaviour { }

    public class StandaloneInputModule : BaseInputModule { }

    /// The user's pointer, played by whoever stands in for the user (the host or a test): a tap presses, releases and
    /// clicks on the target as Unity's input module does. Only a shown object takes it (a hidden screen's buttons and
    /// what a disabled Canvas holds take no taps); true if a click handler took it and the target is no non-interactable
    /// Selectable (a locked button ignores the tap).
    public static class UserInput
    {
        public static bool Tap(GameObject target)
        {
            if (target == null || !target.activeInHierarchy || target.GetComponentsInParent<Canvas>().Any(c => !c.enabled)) return false;
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pointerPress = target };
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerUpHandler);
            var selectable = target.GetComponent<Selectable>();
            bool interactable = selectable == null || selectable.IsInteractable();
            return ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler) && interactable;
        }

        /// The user taps the input field on the target, types the text and ends the edit (submit); true if it took it.
        public static bool Type(GameObject target, string text)
        {
            var field = target == null ? null : target.GetComponent<UnityEngine.UI.InputField>();
            if (field == null || !Tap(target) || !field.isFocused) return false;
            field.text = text;
            return ExecuteEvents.Execute(target, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static EventSystem currentSystem;
        static EventSystem() { Engine.Resetting += ResetAll; }
        public static EventSystem current
        {
            get { if (currentSystem == null) currentSystem = systems.FirstOrDefault(s => s != null); return currentSystem; }
            set { currentSystem = value; }
        }

        public bool sendNavigationEvents { get; set; } = true;
        public int pixelDragThreshold { get; set; } = 10;
        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public bool alreadySelecting { get; private set; }
        public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }
        /// The pointer the user-player last pressed (set by the caller for IsPointerOverGameObject).
        public Vector2? lastPointerPosition { get; set; }

        protected override void OnEnable() { if (!systems.Contains(this)) systems.Add(this); if (currentSystem == null) currentSystem = this; }
        protected override void OnDisable() { systems.Remove(this); if (currentSystem == this) currentSystem = null; }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A nested call made while a selection is already in progress returns silently here;
            // Unity logs an error before returning.
            if (alreadySelecting || selected == currentSelectedGameObject) return;
            alreadySelecting = true;
            ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.deselectHandler);
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        /// <summary>
        /// Unity asks the current input module whether its pointer is over UI; this stub has no
        /// input module, so it raycasts at lastPointerPosition instead and gives false until a
        /// caller sets that position.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            if (lastPointerPosition == null) return false;
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = lastPointerPosition.Value, pointerId = pointerId }, results);
            return results.Count > 0;
        }

        /// Every enabled raycaster (GraphicRaycaster, ...) adds its hits; nearer (higher sorted) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in FindObjectsOfType<BaseRaycaster>())
                if (r.IsActive()) r.Raycast(eventData, raycastResults);
            // Unity's comparer also orders hits from different raycasters by event camera depth
            // and renderOrderPriority, and maps sorting layer IDs to their layer order; this sort
            // uses only sortOrderPriority and the raw sortingLayer value.
            var sorted = raycastResults.OrderByDescending(h => h.module == null ? 0 : h.module.sortOrderPriority)
                .ThenByDescending(h => h.sortingLayer).ThenByDescending(h => h.sortingOrder).ThenByDescending(h => h.depth)
                .ThenBy(h => h.distance).ThenBy(h => h.index).ToList();
            raycastResults.Clear();
            raycastResults.AddRange(sorted);
        }

        internal static void ResetAll() { systems.Clear(); currentSystem = null; }
    }

    /// <summary>
    /// Has no IMoveHandler and no OnMove, unlike Unity's EventTrigger, so entries with
    /// EventTriggerType.Move never fire.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDragHandler, IDropHandler, IPointerDownHandler,
        IPointerUpHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler, IScrollHandler, IUpdateSelectedHandler,
        IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }

        List<Entry> m_Delegates;
        public List<Entry> triggers { get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; } set { m_Delegates = value; } }

        void Run(EventTriggerType id, BaseEventData e) { foreach (var en in triggers.ToArray()) if (en.eventID == id && en.callback != null) en.callback.Invoke(e); }
        public virtual void OnPointerEnter(PointerEventData e) { Run(EventTriggerType.PointerEnter, e); }
        public virtual void OnPointerExit(PointerEventData e) { Run(EventTriggerType.PointerExit, e); }
        public virtual void OnDrag(PointerEventData e) { Run(EventTriggerType.Drag, e); }
        public virtual void OnDrop(PointerEventData e) { Run(EventTriggerType.Drop, e); }
        public virtual void OnPointerDown(PointerEventData e) { Run(EventTriggerType.PointerDown, e); }
        public virtual void OnPointerUp(PointerEventData e) { Run(EventTriggerType.PointerUp, e); }
        public virtual void OnPointerClick(PointerEventData e) { Run(EventTriggerType.PointerClick, e); }
        public virtual void OnSelect(BaseEventData e) { Run(EventTriggerType.Select, e); }
        public virtual void OnDeselect(BaseEventData e) { Run(EventTriggerType.Deselect, e); }
        public virtual void OnScroll(PointerEventData e) { Run(EventTriggerType.Scroll, e); }
        public virtual void OnUpdateSelected(BaseEventData e) { Run(EventTriggerType.UpdateSelected, e); }
        public virtual void OnInitializePotentialDrag(PointerEventData e) { Run(EventTriggerType.InitializePotentialDrag, e); }
        public virtual void OnBeginDrag(PointerEventData e) { Run(EventTriggerType.BeginDrag, e); }
        public virtual void OnEndDrag(PointerEventData e) { Run(EventTriggerType.EndDrag, e); }
        public virtual void OnSubmit(BaseEventData e) { Run(EventTriggerType.Submit, e); }
        public virtual void OnCancel(BaseEventData e) { Run(EventTriggerType.Cancel, e); }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
        UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
        Submit = 15, Cancel = 16
    }
}

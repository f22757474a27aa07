// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the static touch events the game subscribes to, the Gesture
// they carry and the QuickDrag component. No touch screen here: whoever plays the user raises the events through
// the stand-in-only Raise* methods.
using UnityEngine;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public int touchCount = 1;
        public Vector2 startPosition;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float actionTime;
        public float deltaTime;
        public EasyTouch.SwipeDirection swipe;
        public float swipeLength;
        public Vector2 swipeVector;
        public GameObject pickedObject;
        public Camera pickedCamera;
        public bool isOverGui;
        public GameObject pickedUIElement;
    }

    public class EasyTouch : MonoBehaviour
    {
        public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other, All }

        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void OverUIElementHandler(Gesture gesture);
        public delegate void UIElementTouchUpHandler(Gesture gesture);
        public delegate void DragStartHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);
        public delegate void DragEndHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;
        public static event SwipeHandler On_Swipe;
        public static event OverUIElementHandler On_OverUIElement;
        public static event UIElementTouchUpHandler On_UIElementTouchUp;
        public static event DragStartHandler On_DragStart;
        public static event DragHandler On_Drag;
        public static event DragEndHandler On_DragEnd;

        static bool uiCompatibility = true;

        static EasyTouch()
        {
            Engine.Resetting += () =>
            {
                On_TouchStart = null; On_TouchDown = null; On_TouchUp = null; On_Swipe = null;
                On_OverUIElement = null; On_UIElementTouchUp = null; uiCompatibility = true;
                On_DragStart = null; On_Drag = null; On_DragEnd = null;
            };
        }

        public static void SetUICompatibily(bool value) { uiCompatibility = value; }
        public static bool GetUIComptability() { return uiCompatibility; }

        // Stand-in only: raise an event as the touch screen would.
        public static void RaiseTouchStart(Gesture g) { if (On_TouchStart != null) On_TouchStart(g); }
        public static void RaiseTouchDown(Gesture g) { if (On_TouchDown != null) On_TouchDown(g); }
        public static void RaiseTouchUp(Gesture g) { if (On_TouchUp != null) On_TouchUp(g); }
        public static void RaiseSwipe(Gesture g) { if (On_Swipe != null) On_Swipe(g); }
        public static void RaiseOverUIElement(Gesture g) { if (On_OverUIElement != null) On_OverUIElement(g); }
        public static void RaiseUIElementTouchUp(Gesture g) { if (On_UIElementTouchUp != null) On_UIElementTouchUp(g); }
        public static void RaiseDragStart(Gesture g) { if (On_DragStart != null) On_DragStart(g); }
        public static void RaiseDrag(Gesture g) { if (On_Drag != null) On_Drag(g); }
        public static void RaiseDragEnd(Gesture g) { if (On_DragEnd != null) On_DragEnd(g); }
    }

    // Drags its object with a finger: while enabled, a drag whose finger picked its object (pickedUIElement, or
    // pickedObject) goes to its On Drag Start / On Drag / On Drag End events, as the scene wires them; the game
    // only enables and disables it.
    public class QuickDrag : MonoBehaviour
    {
        [System.Serializable] public class OnDragStart : UnityEvent<Gesture> { }
        [System.Serializable] public class OnDrag : UnityEvent<Gesture> { }
        [System.Serializable] public class OnDragEnd : UnityEvent<Gesture> { }

        /// <summary>
        /// isStopOncollisionEnter has no effect in this stub; in EasyTouch's QuickDrag it ends the
        /// drag when the object collides.
        /// </summary>
        public bool isStopOncollisionEnter;
        public OnDragStart onDragStart = new OnDragStart();
        public OnDrag onDrag = new OnDrag();
        public OnDragEnd onDragEnd = new OnDragEnd();
        bool dragging;

        void OnEnable()
        {
            EasyTouch.On_DragStart += DragStart;
            EasyTouch.On_Drag += Drag;
            EasyTouch.On_DragEnd += DragEnd;
        }

        void OnDisable()
        {
            EasyTouch.On_DragStart -= DragStart;
            EasyTouch.On_Drag -= Drag;
            EasyTouch.On_DragEnd -= DragEnd;
            dragging = false;
        }

        bool Picked(Gesture g) { return g.pickedUIElement == gameObject || g.pickedObject == gameObject; }
        void DragStart(Gesture g) { if (!Picked(g)) return; dragging = true; onDragStart.Invoke(g); }
        /// <summary>
        /// The object itself is not moved in this stub; EasyTouch's QuickDrag moves it with the
        /// finger as well as invoking onDrag.
        /// </summary>
        void Drag(Gesture g) { if (dragging && Picked(g)) onDrag.Invoke(g); }
        void DragEnd(Gesture g) { if (!dragging || !Picked(g)) return; dragging = false; onDragEnd.Invoke(g); }
    }
}

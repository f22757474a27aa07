// Stand-in for UnityEngine.UI's layout and scrolling: ILayoutElement, LayoutElement, LayoutUtility, the
// Horizontal/Vertical/Grid layout groups, ContentSizeFitter, LayoutRebuilder and ScrollRect. Layout is done
// plainly in LateUpdate (and on ForceRebuildLayoutImmediate): children are placed one after another (or in grid
// cells) by their preferred or current sizes; ScrollRect's normalized positions are computed from the content
// and viewport rectangles, and dragging moves the content.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Layout runs in the LateUpdate of every group and fitter, because SetDirty and
    /// LayoutRebuilder.MarkLayoutForRebuild do nothing here, unlike Unity, which queues marked
    /// elements and lays them out in the next canvas update.
    /// </summary>
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }
    public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutSelfController : ILayoutController { }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        [SerializeField] bool m_IgnoreLayout;
        [SerializeField] float m_MinWidth = -1f, m_MinHeight = -1f, m_PreferredWidth = -1f, m_PreferredHeight = -1f, m_FlexibleWidth = -1f, m_FlexibleHeight = -1f;
        [SerializeField] int m_LayoutPriority = 1;
        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
        public virtual int layoutPriority { get { return m_LayoutPriority; } set { m_LayoutPriority = value; } }
    }

    public static class LayoutUtility
    {
        /// Unity's rule: of the enabled layout elements, the highest priority one that sets the value (>= 0) wins.
        static float Get(RectTransform rect, Func<ILayoutElement, float> prop, float fallback)
        {
            if (rect == null) return 0f;
            float best = fallback; int prio = int.MinValue;
            foreach (var c in rect.GetComponents<Component>())
            {
                var e = c as ILayoutElement;
                if (e == null) continue;
                var b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                float v = prop(e);
                if (v < 0f) continue;
                if (e.layoutPriority > prio) { prio = e.layoutPriority; best = v; }
                else if (e.layoutPriority == prio && v > best) best = v;
            }
            return best;
        }
        public static float GetMinWidth(RectTransform rect) { return Get(rect, e => e.minWidth, 0f); }
        public static float GetMinHeight(RectTransform rect) { return Get(rect, e => e.minHeight, 0f); }
        public static float GetPreferredWidth(RectTransform rect) { return Math.Max(GetMinWidth(rect), Get(rect, e => e.preferredWidth, 0f)); }
        public static float GetPreferredHeight(RectTransform rect) { return Math.Max(GetMinHeight(rect), Get(rect, e => e.preferredHeight, 0f)); }
        public static float GetFlexibleWidth(RectTransform rect) { return Get(rect, e => e.flexibleWidth, 0f); }
        public static float GetFlexibleHeight(RectTransform rect) { return Get(rect, e => e.flexibleHeight, 0f); }
        public static float GetMinSize(RectTransform rect, int axis) { return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect); }
        public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }
        public static float GetFlexibleSize(RectTransform rect, int axis) { return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect); }
        internal static bool HasLayoutElement(RectTransform rect, int axis)
        {
            foreach (var c in rect.GetComponents<Component>())
            {
                var e = c as ILayoutElement; var b = c as Behaviour;
                if (e == null || (b != null && !b.isActiveAndEnabled)) continue;
                if ((axis == 0 ? Math.Max(e.preferredWidth, e.minWidth) : Math.Max(e.preferredHeight, e.minHeight)) >= 0f && !(e is LayoutGroup)) return true;
            }
            return false;
        }
    }

    [Serializable]
    public class RectOffset
    {
        [SerializeField] int m_Left, m_Right, m_Top, m_Bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { m_Left = left; m_Right = right; m_Top = top; m_Bottom = bottom; }
        public int left { get { return m_Left; } set { m_Left = value; } }
        public int right { get { return m_Right; } set { m_Right = value; } }
        public int top { get { return m_Top; } set { m_Top = value; } }
        public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }
        public int horizontal { get { return m_Left + m_Right; } }
        public int vertical { get { return m_Top + m_Bottom; } }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;
        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                foreach (Transform t in transform)
                {
                    var r = t as RectTransform;
                    if (r == null || !r.gameObject.activeInHierarchy) continue;
                    var ig = r.GetComponent<ILayoutIgnorer>();
                    if (ig != null && ig.ignoreLayout) continue;
                    list.Add(r);
                }
                return list;
            }
        }

        protected float totalPreferredWidth, totalPreferredHeight;
        public virtual void CalculateLayoutInputHorizontal() { }
        public abstract void CalculateLayoutInputVertical();
        /// <summary>
        /// Min and flexible sizes are always -1 here, so a nested group reports only its preferred
        /// size. In Unity, a layout group reports its computed total min and flexible sizes.
        /// </summary>
        public virtual float minWidth { get { return -1f; } }
        public virtual float preferredWidth { get { CalculateLayoutInputHorizontal(); return totalPreferredWidth; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return -1f; } }
        public virtual float preferredHeight { get { CalculateLayoutInputVertical(); return totalPreferredHeight; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        /// The size a child takes along an axis: its layout elements' preferred size if it has any, else its current size.
        protected static float ChildSize(RectTransform child, int axis)
        {
            // Flexible sizes are never read, so spare space is shared out only by force-expand, in
            // equal parts. Unity's groups size controlled children from their min, preferred and
            // flexible sizes together.
            if (LayoutUtility.HasLayoutElement(child, axis)) return LayoutUtility.GetPreferredSize(child, axis);
            return child.rect.size[axis];
        }

        /// Puts a child's top-left corner at (x, y) measured from the group's top-left, with the given size.
        protected void SetChildAlongAxis(RectTransform child, int axis, float pos, float size)
        {
            var own = rectTransform.rect;
            child.anchorMin = new Vector2(axis == 0 ? 0f : child.anchorMin.x, axis == 1 ? 1f : child.anchorMin.y);
            child.anchorMax = new Vector2(axis == 0 ? 0f : child.anchorMax.x, axis == 1 ? 1f : child.anchorMax.y);
            if (child.anchorMin.x != child.anchorMax.x || child.anchorMin.y != child.anchorMax.y)
            {
                child.anchorMin = new Vector2(0f, 1f); child.anchorMax = new Vector2(0f, 1f);
            }
            var sd = child.sizeDelta; sd[axis] = size; child.sizeDelta = sd;
            // RectTransform positions are relative to the parent's pivot; anchors are folded into the origin here.
            var lp = child.localPosition;
            if (axis == 0) lp.x = own.xMin + pos + size * child.pivot.x;
            else lp.y = own.yMax - pos - size * (1f - child.pivot.y);
            child.localPosition = lp;
        }

        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float required = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            float available = rectTransform.rect.size[axis];
            float surplus = available - required;
            float alignment = axis == 0 ? ((int)childAlignment % 3) * 0.5f : ((int)childAlignment / 3) * 0.5f;
            return (axis == 0 ? padding.left : padding.top) + surplus * alignment;
        }

        public void SetDirty() { }
        protected virtual void LateUpdate() { Relayout(); }
        internal void Relayout() { CalculateLayoutInputHorizontal(); CalculateLayoutInputVertical(); SetLayoutHorizontal(); SetLayoutVertical(); }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true, m_ChildForceExpandHeight = true;
        /// <summary>
        /// Both flags default to false here. In Unity, childControlWidth and childControlHeight
        /// default to true.
        /// </summary>
        [SerializeField] protected bool m_ChildControlWidth, m_ChildControlHeight;
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { m_ChildForceExpandWidth = value; } }
        public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { m_ChildForceExpandHeight = value; } }
        public bool childControlWidth { get { return m_ChildControlWidth; } set { m_ChildControlWidth = value; } }
        public bool childControlHeight { get { return m_ChildControlHeight; } set { m_ChildControlHeight = value; } }
        /// <summary>
        /// These two flags are stored but never read here. Unity multiplies child sizes by the
        /// child's scale when they are set.
        /// </summary>
        public bool childScaleWidth { get; set; }
        public bool childScaleHeight { get; set; }
        public bool reverseArrangement { get; set; }

        protected void CalcAlongAxis(int axis, bool isVertical)
        {
            var kids = rectChildren;
            float pad = axis == 0 ? padding.horizontal : padding.vertical;
            bool along = (axis == 1) == isVertical;
            float total = 0f;
            foreach (var c in kids) total = along ? total + ChildSize(c, axis) : Math.Max(total, ChildSize(c, axis));
            if (along && kids.Count > 1) total += spacing * (kids.Count - 1);
            if (axis == 0) totalPreferredWidth = total + pad; else totalPreferredHeight = total + pad;
        }

        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            var kids = rectChildren;
            if (reverseArrangement) kids.Reverse();
            bool along = (axis == 1) == isVertical;
            bool control = axis == 0 ? childControlWidth : childControlHeight;
            bool expand = axis == 0 ? childForceExpandWidth : childForceExpandHeight;
            float inner = rectTransform.rect.size[axis] - (axis == 0 ? padding.horizontal : padding.vertical);
            if (!along)
            {
                foreach (var c in kids)
                {
                    float size = control ? (expand ? inner : Math.Min(inner, ChildSize(c, axis))) : ChildSize(c, axis);
                    SetChildAlongAxis(c, axis, GetStartOffset(axis, size), size);
                }
                return;
            }
            float sum = 0f;
            foreach (var c in kids) sum += ChildSize(c, axis);
            if (kids.Count > 1) sum += spacing * (kids.Count - 1);
            float extra = control && expand && kids.Count > 0 ? Math.Max(0f, inner - sum) / kids.Count : 0f;
            float pos = extra > 0f ? (axis == 0 ? padding.left : padding.top) : GetStartOffset(axis, sum);
            foreach (var c in kids)
            {
                float size = ChildSize(c, axis) + extra;
                SetChildAlongAxis(c, axis, pos, size);
                pos += size + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal() { CalcAlongAxis(0, false); }
        public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, false); }
        public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, false); }
        public override void SetLayoutVertical() { SetChildrenAlongAxis(1, false); }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal() { CalcAlongAxis(0, true); }
        public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, true); }
        public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, true); }
        public override void SetLayoutVertical() { SetChildrenAlongAxis(1, true); }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected int m_ConstraintCount = 2;
        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get; set; }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }

        int Columns(int count)
        {
            if (constraint == Constraint.FixedColumnCount) return constraintCount;
            if (constraint == Constraint.FixedRowCount) return Math.Max(1, (count + constraintCount - 1) / constraintCount);
            float width = rectTransform.rect.width - padding.horizontal + spacing.x + 0.001f;
            return Math.Max(1, Mathf.FloorToInt(width / (cellSize.x + spacing.x)));
        }
        public override void CalculateLayoutInputHorizontal()
        {
            int n = rectChildren.Count, cols = Math.Min(Math.Max(n, 1), Columns(n));
            totalPreferredWidth = padding.horizontal + cols * cellSize.x + Math.Max(0, cols - 1) * spacing.x;
        }
        public override void CalculateLayoutInputVertical()
        {
            int n = rectChildren.Count, cols = Columns(n), rows = Math.Max(1, (n + cols - 1) / cols);
            totalPreferredHeight = padding.vertical + rows * cellSize.y + Math.Max(0, rows - 1) * spacing.y;
        }
        public override void SetLayoutHorizontal() { SetCells(0); }
        public override void SetLayoutVertical() { SetCells(1); }
        void SetCells(int axis)
        {
            var kids = rectChildren;
            int cols = Columns(kids.Count), rows = Math.Max(1, (kids.Count + cols - 1) / cols);
            if (startAxis == Axis.Vertical) { int t = rows; rows = cols; cols = t; }
            for (int i = 0; i < kids.Count; i++)
            {
                int x = startAxis == Axis.Horizontal ? i % cols : i / rows;
                int y = startAxis == Axis.Horizontal ? i / cols : i % rows;
                if ((int)startCorner % 2 == 1) x = cols - 1 - x;
                if ((int)startCorner / 2 == 1) y = rows - 1 - y;
                if (axis == 0) SetChildAlongAxis(kids[i], 0, padding.left + (cellSize.x + spacing.x) * x, cellSize.x);
                else SetChildAlongAxis(kids[i], 1, padding.top + (cellSize.y + spacing.y) * y, cellSize.y);
            }
        }
    }

    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }
        [SerializeField] protected FitMode m_HorizontalFit, m_VerticalFit;
        public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; } }
        public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; } }
        RectTransform rectTransform { get { return transform as RectTransform; } }

        void Fit(int axis, FitMode mode)
        {
            if (mode == FitMode.Unconstrained) return;
            float size = mode == FitMode.MinSize ? LayoutUtility.GetMinSize(rectTransform, axis) : LayoutUtility.GetPreferredSize(rectTransform, axis);
            rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
        }
        public virtual void SetLayoutHorizontal() { Fit(0, m_HorizontalFit); }
        public virtual void SetLayoutVertical() { Fit(1, m_VerticalFit); }
        protected virtual void LateUpdate() { SetLayoutHorizontal(); SetLayoutVertical(); }
        public void SetDirty() { }
    }

    public static class LayoutRebuilder
    {
        /// Lays out the subtree now: layout groups from the leaves up, then size fitters.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            var groups = layoutRoot.GetComponentsInChildren<LayoutGroup>().Reverse().ToList();
            foreach (var g in groups) { g.Relayout(); foreach (var f in g.GetComponents<ContentSizeFitter>()) { f.SetLayoutHorizontal(); f.SetLayoutVertical(); } }
            foreach (var f in layoutRoot.GetComponentsInChildren<ContentSizeFitter>()) { f.SetLayoutHorizontal(); f.SetLayoutVertical(); }
            foreach (var g in groups) g.Relayout();
        }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }

    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler, ICanvasElement, ILayoutElement, ILayoutGroup
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
        public enum ScrollbarVisibility { Permanent = 0, AutoHide = 1, AutoHideAndExpandViewport = 2 }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        /// <summary>
        /// The viewport and the scrollbars are not serialized here, unlike in Unity, so they hold
        /// values only when set from code.
        /// </summary>
        RectTransform m_Viewport;
        Scrollbar m_HorizontalScrollbar, m_VerticalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 m_PointerStartLocalCursor, m_ContentStartPosition, m_Velocity, m_PrevPosition;
        bool m_Dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        /// <summary>
        /// The elasticity value is never read, so Elastic content gets no spring-back. After an
        /// inertia step, only the non-Unrestricted check clamps it back into range. Unity eases
        /// Elastic content back toward its bounds over time and damps overscroll while dragging.
        /// </summary>
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        /// <summary>
        /// Both visibility settings are never read, so scrollbars are never hidden and the viewport
        /// is never resized. Unity does both for the AutoHide modes.
        /// </summary>
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        /// Content and view rectangles in the view's local space.
        void GetBounds(out Rect view, out Rect contentRect)
        {
            view = viewRect.rect;
            contentRect = view;
            if (m_Content == null) return;
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (var c in corners)
            {
                Vector2 p = viewRect.InverseTransformPoint(c);
                min = Vector2.Min(min, p); max = Vector2.Max(max, p);
            }
            contentRect = Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }

        float GetNormalized(int axis)
        {
            Rect view, c; GetBounds(out view, out c);
            float hidden = c.size[axis] - view.size[axis];
            if (hidden <= 0f) return view.min[axis] > c.min[axis] ? 1f : 0f;
            return (view.min[axis] - c.min[axis]) / hidden;
        }
        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            Rect view, c; GetBounds(out view, out c);
            float hidden = c.size[axis] - view.size[axis];
            float newMin = view.min[axis] - value * hidden;
            float delta = newMin - c.min[axis];
            if (Mathf.Abs(delta) <= 0.01f) return;
            MoveContent(axis == 0 ? new Vector2(delta, 0f) : new Vector2(0f, delta));
        }
        void MoveContent(Vector2 deltaInView)
        {
            var world = viewRect.TransformVector(deltaInView);
            var p = m_Content.parent;
            Vector3 local = p != null ? p.InverseTransformVector(world) : world;
            m_Content.localPosition += local;
            m_OnValueChanged.Invoke(normalizedPosition);
            UpdateScrollbars();
        }
        void UpdateScrollbars()
        {
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.SetValueWithoutNotify(horizontalNormalizedPosition);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(verticalNormalizedPosition);
        }

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalizedPosition(value, 1); } }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        public virtual void StopMovement() { m_Velocity = Vector2.zero; }
        public override bool IsActive() { return base.IsActive() && m_Content != null; }

        Vector2 LocalCursor(PointerEventData e)
        {
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, e.position, e.pressEventCamera, out local);
            return local;
        }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { m_Velocity = Vector2.zero; }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            m_PointerStartLocalCursor = LocalCursor(eventData);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            var delta = LocalCursor(eventData) - m_PointerStartLocalCursor;
            if (!horizontal) delta.x = 0f;
            if (!vertical) delta.y = 0f;
            var target = m_ContentStartPosition + delta;
            var step = target - m_Content.anchoredPosition;
            if (step.sqrMagnitude > 0f) MoveContent(step);
            if (movementType == MovementType.Clamped) normalizedPosition = new Vector2(Mathf.Clamp01(horizontalNormalizedPosition), Mathf.Clamp01(verticalNormalizedPosition));
        }
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive()) return;
            var d = data.scrollDelta; d.y *= -1f;
            if (!horizontal) d.x = 0f;
            if (!vertical) d.y = 0f;
            MoveContent(d * scrollSensitivity);
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            var pos = m_Content.anchoredPosition;
            if (m_Dragging && inertia && dt > 0f) m_Velocity = Vector2.Lerp(m_Velocity, (pos - m_PrevPosition) / dt, dt * 10f);
            else if (!m_Dragging && m_Velocity != Vector2.zero)
            {
                if (inertia && dt > 0f)
                {
                    m_Velocity *= Mathf.Pow(decelerationRate, dt);
                    if (m_Velocity.magnitude < 1f) m_Velocity = Vector2.zero;
                    else
                    {
                        var step = m_Velocity * dt;
                        if (!horizontal) step.x = 0f;
                        if (!vertical) step.y = 0f;
                        MoveContent(step);
                        if (movementType != MovementType.Unrestricted)
                        {
                            float h = horizontalNormalizedPosition, v = verticalNormalizedPosition;
                            if (h < 0f || h > 1f || v < 0f || v > 1f) { normalizedPosition = new Vector2(Mathf.Clamp01(h), Mathf.Clamp01(v)); m_Velocity = Vector2.zero; }
                        }
                    }
                }
                else m_Velocity = Vector2.zero;
            }
            m_PrevPosition = m_Content.anchoredPosition;
        }

        /// <summary>
        /// Rebuild and the SetLayout calls are empty here, so scrollbars are refreshed only through
        /// MoveContent. Unity's ScrollRect updates its bounds, scrollbar sizes and values, and
        /// viewport layout in these calls.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return -1f; } }
        public virtual float preferredWidth { get { return -1f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return -1f; } }
        public virtual float preferredHeight { get { return -1f; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return -1; } }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
        protected void SetDirty() { }
    }
}

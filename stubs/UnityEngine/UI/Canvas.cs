// Stand-in for UnityEngine's Canvas, CanvasGroup, CanvasRenderer and RectTransformUtility and for
// UnityEngine.UI's CanvasScaler and GraphicRaycaster. Nothing is drawn: a root screen-space canvas sizes and
// places its RectTransform over the screen (overlay: world units are screen pixels; camera: in front of the
// camera, filling its view), so screen points and UI rectangles can be compared, which is what raycasts and
// the game's pointer code need.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Canvas.Place runs on enable, in LateUpdate and whenever renderMode, worldCamera or
    /// scaleFactor changes, and CanvasScaler feeds it scaleFactor each Update. GraphicRaycaster
    /// tests a pointer position against each Graphic's rectangle through RectTransformUtility,
    /// which casts a ray from the event camera, or straight along z without one, onto the rect's
    /// plane and checks the local point.
    /// </summary>
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    [Flags] public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    public sealed class Canvas : Behaviour
    {
        RenderMode mode;
        Camera cam;
        float scale = 1f;

        public RenderMode renderMode { get { return mode; } set { mode = value; Place(); } }
        public Camera worldCamera { get { return cam; } set { cam = value; Place(); } }
        public float scaleFactor { get { return scale; } set { scale = Math.Max(0.0001f, value); Place(); } }
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int renderOrder { get { return sortingOrder; } }
        public int targetDisplay { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public bool isRootCanvas { get { var p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas
        {
            get { var c = this; for (var p = transform.parent; p != null; p = p.parent) { var pc = p.GetComponent<Canvas>(); if (pc != null) c = pc; } return c; }
        }
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
        /// <summary>
        /// Does nothing here; Unity runs pending layout and graphic rebuilds on all canvases.
        /// </summary>
        public static void ForceUpdateCanvases() { }

        void OnEnable() { Place(); }

        /// Sizes and places a root screen-space canvas over the screen (as Unity does every frame).
        internal void Place()
        {
            if (gameObject == null || !isRootCanvas || mode == RenderMode.WorldSpace) return;
            var rt = transform as RectTransform;
            if (rt == null) return;
            rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.zero; rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / scale, Screen.height / scale);
            if (mode == RenderMode.ScreenSpaceCamera && cam != null)
            {
                float unitsPerPixel = cam.orthographic ? 2f * cam.orthographicSize / Screen.height
                    : 2f * planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;
                rt.position = cam.transform.position + cam.transform.forward * planeDistance;
                rt.rotation = cam.transform.rotation;
                rt.localScale = Vector3.one * (unitsPerPixel * scale);
            }
            else
            {
                rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
                rt.rotation = Quaternion.identity;
                rt.localScale = Vector3.one * scale;
            }
        }
        void LateUpdate() { Place(); }
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        float a = 1f;
        public float alpha { get { return a; } set { a = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
    }

    public sealed class CanvasRenderer : Component
    {
        Color color = Color.white;
        float alpha = 1f;
        public bool cull { get; set; }
        public bool hasMoved { get { return false; } }
        public int materialCount { get; set; }
        public int absoluteDepth { get { return transform.GetSiblingIndex(); } }
        public void SetColor(Color c) { color = c; }
        public Color GetColor() { return color; }
        public void SetAlpha(float a) { alpha = a; }
        public float GetAlpha() { return alpha; }
        /// Alpha after the CanvasGroups above this renderer (what Unity would draw with).
        public float GetInheritedAlpha()
        {
            float r = alpha;
            for (var t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var g in t.GetComponents<CanvasGroup>()) { if (!g.enabled) continue; r *= g.alpha; if (g.ignoreParentGroups) stop = true; }
                if (stop) break;
            }
            return r;
        }
        public void Clear() { }
        public void SetMaterial(Material material, int index) { }
        public void SetTexture(Texture texture) { }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            return cam.WorldToScreenPoint(worldPoint);
        }

        /// Where the ray through the screen point meets the rect's plane (orthographic/overlay: straight along z).
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            if (rect == null) return false;
            Vector3 origin, dir;
            if (cam == null) { origin = new Vector3(screenPoint.x, screenPoint.y, -1000f); dir = Vector3.forward; }
            else
            {
                origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, cam.nearClipPlane));
                dir = cam.orthographic ? cam.transform.forward : (origin - cam.transform.position).normalized;
            }
            var normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(dir, normal);
            if (Math.Abs(denom) < 1e-6f) return false;
            float t = Vector3.Dot(rect.position - origin, normal) / denom;
            worldPoint = origin + dir * t;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }

        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            var corners = new Vector3[4];
            var rt = child as RectTransform;
            if (rt == null) return new Bounds(Vector3.zero, Vector3.zero);
            rt.GetWorldCorners(corners);
            var b = new Bounds(root.InverseTransformPoint(corners[0]), Vector3.zero);
            for (int i = 1; i < 4; i++) b.Encapsulate(root.InverseTransformPoint(corners[i]));
            return b;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public enum Unit { Centimeters = 0, Millimeters = 1, Inches = 2, Points = 3, Picas = 4 }

        public ScaleMode uiScaleMode { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public Unit physicalUnit { get; set; } = Unit.Points;
        public float fallbackScreenDPI { get; set; } = 96f;
        public float defaultSpriteDPI { get; set; } = 96f;
        public float dynamicPixelsPerUnit { get; set; } = 1f;

        protected override void OnEnable() { Handle(); }
        protected virtual void Update() { Handle(); }

        protected virtual void Handle()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace) return;
            float s = scaleFactor;
            // ConstantPhysicalSize falls through to the plain scaleFactor here; Unity derives that
            // mode's scale from the screen DPI, fallbackScreenDPI and physicalUnit.
            if (uiScaleMode == ScaleMode.ScaleWithScreenSize)
            {
                float w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
                switch (screenMatchMode)
                {
                    case ScreenMatchMode.Expand: s = Math.Min(w, h); break;
                    case ScreenMatchMode.Shrink: s = Math.Max(w, h); break;
                    default: s = Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), matchWidthOrHeight)); break;
                }
            }
            if (canvas.scaleFactor != s) canvas.scaleFactor = s;
            canvas.referencePixelsPerUnit = referencePixelsPerUnit;
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }
        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; }
        Canvas canvas { get { return GetComponent<Canvas>(); } }

        public override Camera eventCamera
        {
            get { var c = canvas; return c == null || c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null) ? null : c.worldCamera; }
        }
        public override int sortOrderPriority { get { var c = canvas; return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority; } }

        /// Every active raycast-target Graphic under this canvas whose rectangle holds the point (and whose filters pass).
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // Unlike Unity's GraphicRaycaster, blockingObjects and ignoreReversedGraphics are
            // never consulted, and hits are appended in hierarchy order with depth set to that
            // order, not sorted by drawing depth.
            var c = canvas;
            if (c == null) return;
            var cam = eventCamera;
            var graphics = GetComponentsInChildren<Graphic>();
            for (int i = 0; i < graphics.Length; i++)
            {
                var g = graphics[i];
                if (!g.raycastTarget || !g.isActiveAndEnabled || g.canvas != c) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam)) continue;
                if (!g.Raycast(eventData.position, cam)) continue;
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = g.gameObject, module = this, distance = cam == null ? 0f : Vector3.Distance(cam.transform.position, g.transform.position),
                    index = resultAppendList.Count, depth = i, sortingLayer = c.sortingLayerID, sortingOrder = c.sortingOrder, screenPosition = eventData.position
                });
            }
        }
    }
}

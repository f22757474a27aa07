// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic, Image, RawImage, Text, Mask, RectMask2D, Shadow and
// Outline (plus the text enums of UnityEngine): no mesh is built or drawn; each holds the state the game sets
// and reads (colour, sprite, fill, text...), CrossFadeAlpha/CrossFadeColor run over game time, and a Graphic
// answers raycasts by its RectTransform's screen rectangle.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }
    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }
    public interface IMaskable { void RecalculateMasking(); }
    public interface IClippable { GameObject gameObject { get; } void RecalculateClipping(); }
    public interface IMaterialModifier { Material GetModifiedMaterial(Material baseMaterial); }
    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }

    /// Vertex stream a mesh effect edits; the stand-in builds no mesh, so it stays empty.
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        public int currentVertCount { get { return verts.Count; } }
        public void Clear() { verts.Clear(); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }
        public void AddVert(UIVertex v) { verts.Add(v); }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(verts); }
        public void AddUIVertexTriangleStream(List<UIVertex> stream) { verts.AddRange(stream); }
        public void Dispose() { verts.Clear(); }
    }

    public struct UIVertex
    {
        public Vector3 position; public Vector3 normal; public Color32 color; public Vector2 uv0; public Vector2 uv1;
        public static UIVertex simpleVert { get { return new UIVertex { color = new Color32(255, 255, 255, 255), normal = Vector3.back }; } }
    }

    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        protected Material m_Material;
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        Coroutine fadeAlpha, fadeColor;

        public static Material defaultGraphicMaterial { get { return s_Default ?? (s_Default = new Material(Shader.Find("UI/Default"))); } }
        static Material s_Default;

        public virtual Color color { get { return m_Color; } set { if (m_Color == value && m_Color.Equals(value)) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public CanvasRenderer canvasRenderer { get { var r = GetComponent<CanvasRenderer>(); return r != null ? r : gameObject.AddComponent<CanvasRenderer>(); } }
        /// <summary>
        /// Sibling index within the parent; Unity's Graphic.depth is the CanvasRenderer's absolute
        /// depth across the canvas, and -1 when the graphic is not drawn.
        /// </summary>
        public int depth { get { return transform.GetSiblingIndex(); } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; SetMaterialDirty(); } }
        public virtual Material materialForRendering { get { return material; } }
        public virtual Texture mainTexture { get { return null; } }

        /// Counts of dirty marks, kept so a caller can see that a redraw was asked for.
        public int verticesDirtyCount { get; private set; }
        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        /// <summary>
        /// Layout and material dirtying and Rebuild do nothing here, where Unity queues the graphic
        /// for a rebuild; only SetVerticesDirty leaves a trace, in verticesDirtyCount.
        /// </summary>
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { verticesDirtyCount++; }
        public virtual void SetMaterialDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        public virtual void SetNativeSize() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
        protected virtual void UpdateGeometry() { }

        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            var t = transform;
            bool ignoreParentGroups = false, continueTraversal = true;
            while (t != null)
            {
                foreach (var c in t.GetComponents<Component>())
                {
                    var canvasC = c as Canvas;
                    if (canvasC != null && canvasC.overrideSorting) continueTraversal = false;
                    var filter = c as ICanvasRaycastFilter;
                    if (filter == null) continue;
                    var b = c as Behaviour;
                    if (b != null && !b.isActiveAndEnabled) continue;
                    var group = c as CanvasGroup;
                    if (group != null)
                    {
                        if (!ignoreParentGroups && group.ignoreParentGroups) { ignoreParentGroups = true; if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false; }
                        else if (!ignoreParentGroups && !filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                    }
                    else if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                t = continueTraversal ? t.parent : null;
            }
            return true;
        }

        public float canvasRendererAlpha { get { return canvasRenderer.GetAlpha(); } }

        /// Tweens the CanvasRenderer's alpha (not color) to alpha over duration seconds of game (or real) time.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // Alpha and colour fades run as separate coroutines here, so one does not stop the
            // other; in Unity CrossFadeAlpha goes through CrossFadeColor on one shared tween, and
            // starting either stops the running fade.
            if (fadeAlpha != null) StopCoroutine(fadeAlpha);
            fadeAlpha = null;
            var r = canvasRenderer;
            if (duration <= 0f || !isActiveAndEnabled) { r.SetAlpha(alpha); return; }
            fadeAlpha = StartCoroutine(Fade(r.GetAlpha(), alpha, duration, ignoreTimeScale, a => r.SetAlpha(a)));
        }
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (fadeColor != null) StopCoroutine(fadeColor);
            fadeColor = null;
            var r = canvasRenderer;
            var from = r.GetColor();
            Color to = new Color(useRGB ? targetColor.r : from.r, useRGB ? targetColor.g : from.g, useRGB ? targetColor.b : from.b, useAlpha ? targetColor.a : from.a);
            if (duration <= 0f || !isActiveAndEnabled) { r.SetColor(to); return; }
            fadeColor = StartCoroutine(Fade(0f, 1f, duration, ignoreTimeScale, t => r.SetColor(Color.Lerp(from, to, t))));
        }
        static IEnumerator Fade(float from, float to, float duration, bool unscaled, Action<float> apply)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                apply(Mathf.Lerp(from, to, elapsed / duration));
            }
        }
    }

    public abstract class MaskableGraphic : Graphic, IMaskable, IClippable, IMaterialModifier
    {
        [Serializable] public class CullStateChangedEvent : Events.UnityEvent<bool> { }
        public CullStateChangedEvent onCullStateChanged = new CullStateChangedEvent();
        public bool maskable { get; set; } = true;
        /// <summary>
        /// Returns the material unchanged and Cull does nothing: unlike Unity, no stencil material
        /// is made for a masked graphic and onCullStateChanged is never raised.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
        public virtual void RecalculateClipping() { }
        public virtual void RecalculateMasking() { }
        public virtual void Cull(Rect clipRect, bool validRect) { }
        public virtual void SetClipRect(Rect clipRect, bool validRect) { }
    }

    public class Image : MaskableGraphic, ILayoutElement, ICanvasRaycastFilter
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
        public enum OriginHorizontal { Left = 0, Right = 1 }
        public enum OriginVertical { Bottom = 0, Top = 1 }
        public enum Origin90 { BottomLeft = 0, TopLeft = 1, TopRight = 2, BottomRight = 3 }
        public enum Origin180 { Bottom = 0, Left = 1, Top = 2, Right = 3 }
        public enum Origin360 { Bottom = 0, Right = 1, Top = 2, Left = 3 }

        [SerializeField] Sprite m_Sprite;
        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; SetAllDirty(); } }
        public Type type { get; set; }
        public bool preserveAspect { get; set; }
        public bool fillCenter { get; set; } = true;
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public bool useSpriteMesh { get; set; }
        public float pixelsPerUnitMultiplier { get; set; } = 1f;
        public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }
        public bool hasBorder { get { return overrideSprite != null && overrideSprite.border.sqrMagnitude > 0f; } }
        public float pixelsPerUnit
        {
            get
            {
                float sp = overrideSprite != null ? overrideSprite.pixelsPerUnit : 100f;
                var c = canvas; float rp = c != null ? c.referencePixelsPerUnit : 100f;
                return sp / rp;
            }
        }

        public override void SetNativeSize()
        {
            var s = overrideSprite;
            if (s == null) return;
            var r = rectTransform;
            r.anchorMax = r.anchorMin;
            r.sizeDelta = new Vector2(s.rect.width / pixelsPerUnit, s.rect.height / pixelsPerUnit);
            SetAllDirty();
        }

        /// <summary>
        /// Passes any point when a sprite is set, and fails with a positive threshold and no
        /// sprite; Unity instead passes when there is no sprite, fails above a threshold of 1, and
        /// otherwise tests the sprite's pixel alpha.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return alphaHitTestMinimumThreshold <= 0f || overrideSprite != null; }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }
        /// <summary>
        /// Ignores type: for sliced and tiled images Unity uses the sprite's border size instead of
        /// its full rect.
        /// </summary>
        public virtual float preferredWidth { get { return overrideSprite == null ? 0f : overrideSprite.rect.width / pixelsPerUnit; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return overrideSprite == null ? 0f : overrideSprite.rect.height / pixelsPerUnit; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get { return m_Texture; } set { if (m_Texture == value) return; m_Texture = value; SetAllDirty(); } }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public override Texture mainTexture { get { return m_Texture; } }
        public override void SetNativeSize()
        {
            if (m_Texture == null) return;
            var r = rectTransform;
            r.anchorMax = r.anchorMin;
            // Unity rounds both sizes to whole pixels; here a 100-pixel texture with uvRect width
            // 0.333 gives 33.3, not 33.
            r.sizeDelta = new Vector2(m_Texture.width * uvRect.width, m_Texture.height * uvRect.height);
        }
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] protected string m_Text = string.Empty;
        public virtual string text
        {
            get { return m_Text; }
            set { var v = value ?? string.Empty; if (m_Text == v) return; m_Text = v; SetVerticesDirty(); SetLayoutDirty(); }
        }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool alignByGeometry { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public float pixelsPerUnit { get { var c = canvas; return c == null ? 1f : c.scaleFactor; } }
        public override Texture mainTexture { get { return font != null ? font.material != null ? font.material.mainTexture : null : null; } }

        // Rough metrics from the character count (there is no font rasteriser): half the font size per character.
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }
        public virtual float preferredWidth { get { return LongestLine() * fontSize * 0.5f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return LineCount() * fontSize * lineSpacing; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }
        int LineCount() { return string.IsNullOrEmpty(m_Text) ? 0 : m_Text.Split('\n').Length; }
        int LongestLine() { int m = 0; foreach (var l in (m_Text ?? "").Split('\n')) m = Math.Max(m, l.Length); return m; }
    }

    public class Mask : UIBehaviour, ICanvasRaycastFilter, IMaterialModifier
    {
        [SerializeField] bool m_ShowMaskGraphic = true;
        public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Graphic graphic { get { return GetComponent<Graphic>(); } }
        public virtual bool MaskEnabled() { return IsActive() && graphic != null; }
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
        /// <summary>
        /// Returns the material unchanged; Unity's Mask builds stencil materials here, so nothing
        /// is masked in this stub.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
    }

    public class RectMask2D : UIBehaviour, ICanvasRaycastFilter
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Rect canvasRect { get { return rectTransform.rect; } }
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        protected Graphic graphic { get { return GetComponent<Graphic>(); } }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;
        /// <summary>
        /// Adds no vertices, unlike Unity's Shadow, which appends an offset copy of the mesh;
        /// Outline inherits this, so neither effect changes anything.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class Outline : Shadow { }
}

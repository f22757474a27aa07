// Stand-in for the RectTransform helper extensions the game calls (x.rectTransform(), GetWidth/GetHeight/SetWidth/SetHeight).
namespace UnityEngine
{
    public static class RectTransformExtensions
    {
        public static RectTransform rectTransform(this Component component) { return component == null ? null : component.transform as RectTransform; }
        public static RectTransform rectTransform(this GameObject gameObject) { return gameObject == null ? null : gameObject.transform as RectTransform; }
        public static float GetWidth(this RectTransform rt) { return rt.rect.width; }
        public static float GetHeight(this RectTransform rt) { return rt.rect.height; }
        public static void SetWidth(this RectTransform rt, float width) { rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width); }
        public static void SetHeight(this RectTransform rt, float height) { rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height); }
    }
}

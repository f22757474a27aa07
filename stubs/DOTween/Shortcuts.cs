// Stand-in for DOTween's shortcut extensions (ShortcutExtensions and the DOTweenModuleUI/Sprite/TMP modules):
// the DO* calls the game makes on Transform, Camera, Material, Graphic/Image/TMP text, CanvasGroup and ScrollRect.
// Each returns a tween whose target is the receiver (so DOKill finds it).
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make<T>(object target, DOGetter<T> g, DOSetter<T> s, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        { return Tweening.To(g, s, end, duration, lerp, add).SetTarget(target); }
        static Tweener F(object target, DOGetter<float> g, DOSetter<float> s, float end, float duration)
        { return Make(target, g, s, end, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b); }
        static Tweener V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration)
        { return Make(target, g, s, end, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b); }
        static Tweener C(object target, DOGetter<Color> g, DOSetter<Color> s, Color end, float duration)
        { return Make(target, g, s, end, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b); }

        // Transform
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return V3(t, () => t.position, v => t.position = v, endValue, duration); }
        /// <summary>
        /// snapping is ignored by these shortcuts and by the Transform ones below that take it, so
        /// values always move smoothly; in DOTween, snapping set to true rounds the tweened values
        /// to whole numbers.
        /// </summary>
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.position.x, x => { var p = t.position; p.x = x; t.position = p; }, endValue, duration); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration); }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        { return V3(t, () => t.localScale, v => t.localScale = v, endValue, duration); }
        public static Tweener DOScale(this Transform t, float endValue, float duration)
        { return V3(t, () => t.localScale, v => t.localScale = v, new Vector3(endValue, endValue, endValue), duration); }

        // Moves localPosition by byValue, adding to (not overwriting) other moves of the same transform.
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 applied = Vector3.zero;
            var tw = new Tweener(duration, () => applied = Vector3.zero, f =>
            {
                var next = byValue * f;
                t.localPosition = t.localPosition + (next - applied);
                applied = next;
            });
            return tw.SetTarget(t);
        }

        // Punches localScale: an oscillation of vibrato swings that decays and ends at the start scale.
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // elasticity is ignored in this stub: the swing is a sine of vibrato half-waves scaled
            // down by (1 - f); in DOTween, elasticity sets how far each swing goes back past the
            // start scale.
            Vector3 start = Vector3.zero;
            var tw = new Tweener(duration, () => start = t.localScale, f =>
                t.localScale = f >= 1f ? start : start + punch * ((float)Math.Sin(f * Math.PI * Math.Max(1, vibrato)) * (1f - f)));
            tw.ease = Ease.OutQuad;
            return tw.SetTarget(t);
        }

        // Shakes localPosition randomly within strength, fading out, and ends at the start position.
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        { return Shake(t, t, duration, strength, vibrato, fadeOut); }
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        { return Shake(t, t, duration, new Vector3(strength, strength, strength), vibrato, fadeOut); }

        /// <summary>
        /// randomness is not passed in from either overload, so each of the vibrato steps picks an
        /// independent offset per axis, uniform within plus or minus strength; in DOTween,
        /// randomness sets how far each new shake direction may turn from the previous one.
        /// </summary>
        static Tweener Shake(object target, Transform t, float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            Vector3 start = Vector3.zero;
            var rnd = new System.Random();
            int lastStep = -1;
            Vector3 offset = Vector3.zero;
            var tw = new Tweener(duration, () => start = t.localPosition, f =>
            {
                if (f >= 1f) { t.localPosition = start; return; }
                int step = (int)(f * Math.Max(1, vibrato));
                if (step != lastStep)
                {
                    lastStep = step;
                    float k = fadeOut ? 1f - f : 1f;
                    offset = new Vector3(strength.x * (float)(rnd.NextDouble() * 2 - 1), strength.y * (float)(rnd.NextDouble() * 2 - 1), strength.z * (float)(rnd.NextDouble() * 2 - 1)) * k;
                }
                t.localPosition = start + offset;
            });
            tw.ease = Ease.Linear;
            return tw.SetTarget(target);
        }

        // Jumps localPosition to endValue: x/z (and the base height) move evenly, y rises jumpPower numJumps times.
        public static Sequence DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            int jumps = Math.Max(1, numJumps);
            var move = new Tweener(duration, () => start = t.localPosition, f =>
            {
                if (f >= 1f) { t.localPosition = endValue; return; }
                var p = start + (endValue - start) * f;
                float phase = f * jumps;
                phase -= (float)Math.Floor(phase);
                p.y += jumpPower * (float)Math.Sin(phase * Math.PI);
                t.localPosition = p;
            });
            move.ease = Ease.Linear;
            var seq = DOTween.Sequence().Append(move);
            return seq.SetTarget(t);
        }

        // Camera
        public static Tweener DOOrthoSize(this Camera c, float endValue, float duration)
        { return F(c, () => c.orthographicSize, v => c.orthographicSize = v, endValue, duration); }
        public static Tweener DOShakePosition(this Camera c, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        { return Shake(c, c.transform, duration, strength, vibrato, fadeOut); }
        public static Tweener DOShakePosition(this Camera c, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        { return Shake(c, c.transform, duration, new Vector3(strength, strength, strength), vibrato, fadeOut); }

        // Material
        public static Tweener DOFloat(this Material m, float endValue, string property, float duration)
        { return F(m, () => m.GetFloat(property), v => m.SetFloat(property, v), endValue, duration); }
        public static Tweener DOColor(this Material m, Color endValue, string property, float duration)
        { return C(m, () => m.GetColor(property), v => m.SetColor(property, v), endValue, duration); }

        // UI: Graphic (Image, TextMeshProUGUI), CanvasGroup, ScrollRect
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        { return F(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration); }
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        { return F(g, () => g.alpha, a => g.alpha = a, endValue, duration); }
        public static Tweener DOVerticalNormalizedPos(this ScrollRect s, float endValue, float duration, bool snapping = false)
        { return F(s, () => s.verticalNormalizedPosition, v => s.verticalNormalizedPosition = v, endValue, duration); }
        public static Tweener DOHorizontalNormalizedPos(this ScrollRect s, float endValue, float duration, bool snapping = false)
        { return F(s, () => s.horizontalNormalizedPosition, v => s.horizontalNormalizedPosition = v, endValue, duration); }

        // Kills the tweens started from this object's shortcuts.
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOKill(this Material target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}

using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Welravia.Tests
{
    public class RelationArrowTests : ScreenTest
    {
        public RelationArrowTests() : base(false) { }

        static RelationArrow Arrow(out UIArrowRenderer renderer, params Vector2[] points)
        {
            var go = new GameObject("Arrow");
            renderer = go.AddComponent<UIArrowRenderer>();
            go.SetActive(false);
            var arrow = go.AddComponent<RelationArrow>();
            arrow.paths = new RectTransform[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                var p = (RectTransform)new GameObject("P" + i).transform;
                p.SetParent(go.transform, false);
                p.anchoredPosition = points[i];
                arrow.paths[i] = p;
            }
            return arrow;
        }

        // JOBS 10.7: enabling with shouldSetPoints draws the whole line at once; with shouldPlayAnim the line grows
        // one segment after another until it passes through every point; each flag acts once.
        [Fact]
        public void ArrowIsDrawnAtOnceOrGrowsSegmentBySegment()
        {
            UIArrowRenderer renderer;
            var arrow = Arrow(out renderer, new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, 50));
            arrow.shouldSetPoints = true;
            arrow.gameObject.SetActive(true);
            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, 50) }, renderer.Points);
            Assert.False(arrow.shouldSetPoints);

            arrow.gameObject.SetActive(false);
            arrow.shouldPlayAnim = true;
            arrow.gameObject.SetActive(true);
            Assert.Equal(2, renderer.Points.Length);
            Assert.Equal(new Vector2(0, 0), renderer.Points[1]);      // the first segment starts at its origin
            Engine.RunSeconds(2f);
            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, 50) }, renderer.Points);

            arrow.gameObject.SetActive(false);
            arrow.gameObject.SetActive(true);                        // no flag: the line stays as it is
            Assert.Equal(3, renderer.Points.Length);
        }
    }
}

using TMPro;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class UIBehaviourTests : GameTest
    {
        public UIBehaviourTests() : base(false) { }

        // JOBS 30.6
        [Fact]
        public void TwinkleTextShowsTheLabelAfterItsCoroutineWaitsAndADestroyedOneStopsCleanly()
        {
            var label = new GameObject("TapToStart").AddComponent<TextMeshProUGUI>();
            label.gameObject.AddComponent<TwinkleText>();
            Assert.False(label.enabled);                     // hidden in Awake
            Engine.RunSeconds(1.1f);
            Assert.False(label.enabled);
            Engine.RunSeconds(0.3f);
            Assert.True(label.enabled);

            var other = new GameObject("Other").AddComponent<TextMeshProUGUI>();
            other.gameObject.AddComponent<TwinkleText>();
            Engine.RunSeconds(0.5f);
            Object.Destroy(other.gameObject);
            Engine.RunSeconds(1.5f);                         // its coroutine ends with it
            Assert.True(other == null);
        }

        // JOBS 30.6
        [Fact]
        public void FloatingMoveBobsUpThenDownEachFrameAndStopsWhenInactive()
        {
            var rect = (RectTransform)new GameObject("Arrow").AddComponent<FloatingMoveForUI>().transform;
            Engine.RunSeconds(0.8f);                         // angle 0..160: rising
            var top = rect.anchoredPosition.y;
            Assert.True(top > 5f, "rose to " + top);
            Engine.RunSeconds(1f);                           // angle 160..360: falling back
            Assert.True(rect.anchoredPosition.y < top - 5f);
            Assert.Equal(0f, rect.anchoredPosition.x);

            rect.gameObject.SetActive(false);
            var y = rect.anchoredPosition.y;
            Engine.RunSeconds(0.5f);
            Assert.Equal(y, rect.anchoredPosition.y);
        }
    }
}

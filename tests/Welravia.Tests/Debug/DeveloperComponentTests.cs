/*
 * Builds a TestGump and its two curtains by hand, without booting the game, then steps frames and
 * seconds to check the positions its Start and its button tween produce. The curtain fields must
 * be set before the first frame so that Start sees them.
 */
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class DeveloperComponentTests : GameTest
    {
        /// <summary>
        /// Passing false skips the boot; the base class only resets the engine and points it at the
        /// fresh data folder.
        /// </summary>
        public DeveloperComponentTests() : base(false) { }

        // TestGump puts the left curtain one width left at Start, and its button tweens both curtains
        // half a screen apart over three seconds.
        [Fact]
        public void TestGumpOpensTheCurtains()
        {
            var root = new GameObject("Gump");
            var left = new GameObject("CurtainLeft");
            var right = new GameObject("CurtainRight");
            left.transform.SetParent(root.transform);
            right.transform.SetParent(root.transform);
            ((RectTransform)left.transform).sizeDelta = new Vector2(400, 720);
            // The fields are filled right after AddComponent and before any frame runs, so Start
            // reads both curtains.
            var gump = root.AddComponent<TestGump>();
            gump.curtainLeft = left.transform;
            gump.curtainRight = right.transform;

            // One frame runs Start: a left curtain 400 wide moves to x = -400.
            Engine.RunFrames(1);
            Assert.Equal(-400f, ((RectTransform)left.transform).anchoredPosition.x);

            gump.OnButtonClicked();
            Run(1.5f);
            // At 1.5 of the 3 seconds, the right curtain lies strictly between its start and its
            // end, which shows a tween rather than a jump.
            Assert.InRange(right.transform.localPosition.x, 1f, Screen.width / 2 - 1f);
            Run(1.6f);
            // After 3.1 seconds in all the tween has finished. Screen.width / 2 is integer
            // division, which matches what the curtains reach.
            Assert.Equal(-Screen.width / 2, left.transform.localPosition.x);
            Assert.Equal(Screen.width / 2, right.transform.localPosition.x);
        }
    }
}

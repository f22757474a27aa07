using TMPro;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class MinigameOverlayTests : MinigameLevel
    {
        // The run-away the Phantom starts in a new game shows its timer, which blinks from 10 s and times
        // out into the fail fade; behind it the next try starts (Erik back at his start, the timer again), won at the goal.
        [Fact]
        public void TheRunawayTimerCountsDownBlinksAndTimesOutIntoTheFailFadeAndTheNextTry()
        {
            var ui = Object.FindObjectOfType<MinigameUIView>().transform;
            var time = ui.Find("TimerPanel/PnlTimer/Time").GetComponent<TextMeshProUGUI>();
            var blink = time.GetComponent<Animator>();
            var timeups = Record<MinigameTimeupEvent>();
            var overs = Record<MinigameOverEvent>();
            var finishes = Record<FinishMinigameCommand>();
            var clears = Record<AnalyticsMinigameClearEvent>();

            TalkTo("Phantom");
            Assert.True(RunUntil(() => time.text == "0:30", 5f), "timer shown");
            Assert.True(ui.Find("TimerPanel").gameObject.activeInHierarchy);
            Assert.False(blink.GetBool("Blink"));
            Assert.True(RunUntil(() => blink.GetBool("Blink"), 25f));
            Assert.Equal("0:11", time.text);                                        // from 10 s left
            Assert.True(RunUntil(() => timeups.Count > 0, 12f));
            Assert.Single(overs);
            Assert.False(ui.Find("TimerPanel").gameObject.activeSelf);
            var fade = Object.FindObjectOfType<UICameraFxControllerVC>();
            Run(1f);
            Assert.True(fade.uiColorFilterFull_active);                              // the black fade, then back
            Assert.True(RunUntil(() => time.text == "0:30", 1f), "the next try");
            Assert.Equal(new Vector3(3, 0, 3), Iso(Field("Characters/Erik")));       // at Position_Erik again
            Run(3.5f);
            Assert.False(fade.uiColorFilterFull_active);
            Assert.Equal(GameStatus.Minigame, GameManager.GameStatus);

            WalkTo(Iso(Field("Minigames/RunawayGoal_1")));
            Assert.Single(finishes);
            Assert.Single(clears);                                                   // the second try's MinigameState
            TalkToTheEnd();
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 3f), "back to normal");
        }
    }
}

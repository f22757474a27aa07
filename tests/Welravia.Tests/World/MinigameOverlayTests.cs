using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class MinigameOverlayTests : GameTest
    {
        // JOBS 19.1
        [Fact]
        public void CountdownThenTimerThatBlinksAndTimesOutIntoTheFailFadeAndCallbacks()
        {
            WorldLevel.Load();
            var ui = Object.FindObjectOfType<MinigameUIView>().transform;
            var prepare = ui.Find("TimerPanel/PrepareTime").gameObject;
            var time = ui.Find("TimerPanel/PnlTimer/Time").GetComponent<TextMeshProUGUI>();
            int timeups = 0, overs = 0, between = 0, gameOver = 0;
            uFrameKernel.EventAggregator.GetEvent<MinigameTimeupEvent>().Subscribe(_ => timeups++);
            uFrameKernel.EventAggregator.GetEvent<MinigameOverEvent>().Subscribe(_ => overs++);
            MinigameUIView.CallbackBetweenFade = () => between++;

            bool started = false;
            Publish(new PrepareMinigameCommand { MinigameStartCallback = () => started = true, MinigameOverCallback = () => gameOver++ });
            Run(0.5f);
            Assert.True(prepare.activeInHierarchy && prepare.transform.Find("3").gameObject.activeSelf);
            Assert.False(started);
            Run(2.7f);
            Assert.True(started);
            Assert.False(prepare.activeInHierarchy);

            Publish(new SetMinigameTimerCommand { Time = 12 });
            Assert.Equal("0:12", time.text);
            Assert.False(time.GetComponent<Animator>().GetBool("Blink"));
            Run(1.1f);
            Assert.Equal("0:11", time.text);
            Assert.True(time.GetComponent<Animator>().GetBool("Blink"));   // from 10 s left
            Assert.True(RunUntil(() => timeups > 0, 12f));
            Assert.Equal(1, overs);
            Assert.False(ui.Find("TimerPanel").gameObject.activeSelf);

            // Over: black UI fade, the between-fade callback, fade back, then the game-over callback.
            var fade = Object.FindObjectOfType<UICameraFxControllerVC>();
            Run(1f);
            Assert.True(fade.uiColorFilterFull_active);
            Assert.Equal(0, between);
            Run(0.6f);
            Assert.Equal(1, between);
            Run(0.5f);
            Assert.Equal(0, gameOver);
            Run(1.2f);
            Assert.Equal(1, gameOver);
            Assert.False(fade.uiColorFilterFull_active);

            // Success stops the timer and drops the callbacks.
            Publish(new SetMinigameTimerCommand { Time = 30 });
            Run(1f);
            Publish(new MinigameSuccessEvent());
            Assert.Null(MinigameUIView.CallbackBetweenFade);
            Assert.False(ui.Find("TimerPanel").gameObject.activeSelf);
            Run(2f);
            Assert.True(string.IsNullOrEmpty(time.text));                // the timer coroutine stopped
            Assert.Equal(1, timeups);
        }
    }
}

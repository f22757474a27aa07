using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using Xunit;

namespace Welravia.Tests
{
    public class AnalyticsAndTutorialTests : GameTest
    {
        // JOBS 16.3: quest end, hint use and purchase events are logged to Firebase under their names and parameters.
        [Fact]
        public void AnalyticsEventsAreLoggedWithTheirParameters()
        {
            Publish(new AnalyticsQuestEndEvent { EventID = "Quest_1" });
            Publish(new AnalyticsHintUseEvent { EventID = "Quest_1_2" });
            Publish(new AnalyticsIAPPurchaseEvent { EventID = "Quest_1", ProductID = "dorvivex.thephantomoftheopera.currency600" });

            var logged = FirebaseAnalytics.LoggedEvents.Select(e => e.Name + "(" + string.Join(",", e.Parameters.Select(p => p.ToString())) + ")");
            Assert.Equal(new[]
            {
                "Quest_1_end()",
                "hint_use(event_full_id=Quest_1_2)",
                "custom_in_app_purchase(product_id=dorvivex.thephantomoftheopera.currency600,event_id=Quest_1)",
            }, logged);
        }

        // JOBS 17.3 (with 1.10): the dialogue's ShowTutorial("Move") queues the tutorial, which opens at the next Normal
        // status; a player who has seen the ending twice gets no tutorial.
        [Fact]
        public void StoryTutorialOpensAtTheNextNormalStatusUnlessTheEndingWasSeenTwice()
        {
            var opened = new List<string>();
            uFrameKernel.EventAggregator.GetEvent<OpenTutorialCommand>().Subscribe(c => opened.Add(c.Category));

            Lua.Run("ShowTutorial('Move')");
            Assert.Empty(opened);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Run(0.1f);
            Assert.Equal(new[] { "Move" }, opened);

            new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount = 2;
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            Lua.Run("ShowTutorial('Talk')");
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Run(0.1f);
            Assert.Equal(new[] { "Move" }, opened);
        }
    }
}

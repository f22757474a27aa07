using System.Linq;
using Firebase.Analytics;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using Xunit;

namespace Welravia.Tests
{
    public class AnalyticsAndTutorialTests : LevelUITest
    {
        // Quest end, hint use and purchase events are logged to Firebase under their names and parameters.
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

        // In a level, the dialogue's ShowTutorial("Move") queues the tutorial, which opens once the
        // game is back in Normal status (here: the pause popup opened and closed); a player who has seen the ending twice
        // gets no tutorial.
        [Fact]
        public void StoryTutorialOpensAtTheNextNormalStatusUnlessTheEndingWasSeenTwice()
        {
            PlayToLevel();
            var tutorial = View<TutorialUIView>();

            Lua.Run("ShowTutorial('Move')");
            Assert.False(tutorial.uiContainer.activeInHierarchy);
            PauseAndResume();
            Assert.True(tutorial.uiContainer.activeInHierarchy);
            Tap(Find<UnityEngine.UI.Button>(tutorial, "ButtonClose").gameObject);

            new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount = 2;
            Lua.Run("ShowTutorial('Move')");
            PauseAndResume();
            Assert.False(tutorial.uiContainer.activeInHierarchy);
        }

        static void PauseAndResume()
        {
            Run(0.1f);
            Tap(Hud + "ButtonPause");
            Tap("_GameSceneRoot/GameUICanvas/PauseUI/UIContainer/ButtonClose");
            Run(0.1f);
        }
    }
}

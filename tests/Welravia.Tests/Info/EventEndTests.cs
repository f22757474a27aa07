using Host;
using PixelCrushers.DialogueSystem;
using Xunit;

namespace Welravia.Tests
{
    public class EventEndTests : ScreenTest
    {
        // JOBS 12.7: completing the last entry of the ending quest (Quest_63, conversation Quest/Daroga) goes to the
        // EndingScene with a 2.5 s fade, ahead of the chapter card whose GDE direction condition holds as well.
        [Fact]
        public void CompletingTheEndingQuestGoesToTheEndingScene()
        {
            Assert.True(RunUntil(() => Boot.OpenConsentButton() != null), "intro did not wait for consent");
            DialogueLua.SetVariable("CurQuestMainName", "Quest_63");
            var transitions = Record<SceneTransitionCommand>();
            var chapters = Record<ChangeChapterCommand>();

            DialogueManager.PlaySequence("StartEvent(Quest/Daroga)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
            Run(0.5f);

            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_63"));
            var toEnding = Assert.Single(transitions);
            Assert.Equal("EndingScene", toEnding.LoadSceneName);
            Assert.Equal(2.5f, toEnding.FadeOutDuration);
            Assert.Empty(chapters);
        }
    }
}

/*
 * Exercises the game's Lua functions by evaluating Lua expressions and reading back the Lua
 * variables and the quest, actor and location fields they read or write. Query tests check an
 * answer, set the value it reads through DialogueLua or QuestLog, then check again. Setter tests
 * run the function through Lua.Run and read the changed field directly. Other tests capture the
 * commands the functions publish (toasts, illustration unlocks, tutorial openings) and change the
 * game-data flags that the meta queries read.
 */
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using Xunit;

namespace Welravia.Tests
{
    public class LuaFunctionTests : GameTest
    {
        /// <summary>
        /// Evaluates the string as a Lua condition, so each query can be checked as a plain true or
        /// false.
        /// </summary>
        static bool IsTrue(string lua) { return Lua.IsTrue(lua); }

        [Fact]
        public void ChapterQueriesReadTheChapterVariables()
        {
            // The query is false before CurChapter is set to 2, so the later true comes from the
            // variable and not from a default.
            Assert.False(IsTrue("IsCurChapter(2)"));
            DialogueLua.SetVariable("CurChapter", 2);
            DialogueLua.SetVariable("LastCompletedChapterByStoryOrder", 3);
            Assert.True(IsTrue("IsCurChapter(2)"));
            Assert.True(IsTrue("IsLastCompletedChapterByStoryOrder(3)"));
            Assert.False(IsTrue("IsLastCompletedChapterByStoryOrder(2)"));
            // False until the Lua variable of the same name is set to true just below.
            Assert.False(IsTrue("ShouldChapterChange()"));
            DialogueLua.SetVariable("ShouldChapterChange", true);
            Assert.True(IsTrue("ShouldChapterChange()"));
        }

        [Fact]
        public void EventQueriesReadQuestStatesAndCheckEventConditionGatesEntries()
        {
            // Before anything is changed, Quest_1 counts as both unassigned and unlocked.
            Assert.True(IsTrue("IsEventUnassigned(\"Quest_1\")"));
            Assert.True(IsTrue("IsEventUnlocked(\"Quest_1\")"));
            // Only entry 2 is marked a success, so entry 1 must still read as not done: the query
            // checks the one entry number it is given.
            QuestLog.SetQuestEntryState("Quest_1", 2, QuestState.Success);
            Assert.True(IsTrue("IsEventEntryDone(\"Quest_1\", 2)"));
            Assert.False(IsTrue("IsEventEntryDone(\"Quest_1\", 1)"));
            DialogueLua.SetVariable("CurLevelName", "Hall1910");
            Assert.True(IsTrue("IsCurLevel(\"Hall1910\")"));
            // The last completed entry is stored as a single name joining the quest and the entry
            // number. The query matches both parts, so entry 1 of the same quest fails.
            DialogueLua.SetVariable("LastCompletedQuestFullName", "Quest_1_2");
            Assert.True(IsTrue("IsLastCompletedQuestEntry(\"Quest_1\", 2)"));
            Assert.False(IsTrue("IsLastCompletedQuestEntry(\"Quest_1\", 1)"));

            // the conversation's first entry has the condition CheckEventCondition("Quest_1_1"): the quest must be
            // the current one, and off-quest only entry 1 of an unassigned event passes
            Assert.False(DialogueManager.ConversationHasValidEntry("Quest/Erik"));
            // Making Quest_1 the current quest is what turns the conversation's first entry valid.
            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            Assert.True(IsTrue("IsCurQuest(\"Quest_1\")"));
            Assert.True(DialogueManager.ConversationHasValidEntry("Quest/Erik"));
            // Entry 2 still fails with Quest_1 current, so being the current quest alone does not
            // pass every entry.
            Assert.False(IsTrue("CheckEventCondition(\"Quest_1_2\")"));
        }

        [Fact]
        public void SetEventDoneAndUnlockEventChangeTheQuest()
        {
            // The field is cleared first, so the true read afterwards can only come from
            // UnlockEvent.
            DialogueLua.SetQuestField("Quest_1", "IsEventUnlocked", false);
            Lua.Run("UnlockEvent(\"Quest_1\")");
            Assert.True(DialogueLua.GetQuestField("Quest_1", "IsEventUnlocked").AsBool);
            Assert.False(IsTrue("IsEventDone(\"Quest_1\")"));
            // SetEventDone marks the whole quest a success, which IsEventDone then reports.
            Lua.Run("SetEventDone(\"Quest_1\")");
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_1"));
            Assert.True(IsTrue("IsEventDone(\"Quest_1\")"));
        }

        [Fact]
        public void ActorFunctionsSetTheActorFieldsOfAbsentObjects()
        {
            // None of these names needs to be in a level: each function writes an actor field in
            // the Lua tables, and the test reads it back through DialogueLua.
            Lua.Run("SetObjectStatus(\"Character\", \"Erik\", 5)");
            Assert.Equal(5, DialogueLua.GetActorField("Erik", "Status").AsInt);
            Lua.Run("SetFellow(\"Erik\", true)");
            Assert.True(DialogueLua.GetActorField("Erik", "IsPlayer").AsBool);
            // SetEquip writes the field named after its item number, here Item_2.
            Lua.Run("SetEquip(\"Erik\", 2, true)");
            Assert.True(DialogueLua.GetActorField("Erik", "Item_2").AsBool);
            Lua.Run("SetCharacterUnlocked(\"Raoul\", true)");
            Assert.True(DialogueLua.GetActorField("Raoul", "IsUnlocked").AsBool);
            Lua.Run("SetPortalUnlocked(\"Portal_Stage\", true)");
            Assert.True(DialogueLua.GetActorField("Portal_Stage", "IsUnlocked").AsBool);
            // Erik is not a player character even though SetFellow set his IsPlayer field, so
            // IsPlayerCharacter does not go by that field.
            Assert.True(IsTrue("IsPlayerCharacter(\"Christine\")"));
            Assert.False(IsTrue("IsPlayerCharacter(\"Erik\")"));
        }

        [Fact]
        public void UnlockingMapAreasSetsTheLocationAndQueuesAToast()
        {
            // Each function builds its location name from the argument: "Opera1910" becomes
            // LevelGroup_Opera1910 and "1910" becomes WorldGroup1910. Each call queues one toast,
            // in call order, including the call that locks.
            var toasts = Record<EnqueueGameMessageCommand>();
            DialogueLua.SetLocationField("LevelGroup_Opera1910", "IsUnlocked", false);
            Lua.Run("SetLevelGroupUnlocked(\"Opera1910\", true)");
            Lua.Run("SetWorldGroupUnlocked(\"1910\", false)");
            Assert.True(DialogueLua.GetLocationField("LevelGroup_Opera1910", "IsUnlocked").AsBool);
            Assert.False(DialogueLua.GetLocationField("WorldGroup1910", "IsUnlocked").AsBool);
            Assert.Equal(2, toasts.Count);
            Assert.Equal(GameMessageType.LevelGroup, toasts[0].MessageInfo.MessageType);
            // The level group's toast shows a display name, while the world group's toast shows
            // the argument as given.
            Assert.Equal("Opera House", toasts[0].MessageInfo.Message);
            Assert.Equal(GameMessageType.WorldGroup, toasts[1].MessageInfo.MessageType);
            Assert.Equal("1910", toasts[1].MessageInfo.Message);
        }

        [Fact]
        public void MetaQueriesReadEndingCountAndRating()
        {
            Assert.False(IsTrue("HaveSeenEndingMoreThan(1)"));
            Assert.False(IsTrue("DidRateApp()"));
            // With an ending count of 1, HaveSeenEndingMoreThan(1) holds but (2) does not, so the
            // count is compared inclusively.
            new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount = 1;
            new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable).didRateApp = true;
            Assert.True(IsTrue("HaveSeenEndingMoreThan(1)"));
            Assert.False(IsTrue("HaveSeenEndingMoreThan(2)"));
            Assert.True(IsTrue("DidRateApp()"));
            Assert.False(IsTrue("IsTestMode()"));
        }

        [Fact]
        public void UnlockIllustPublishesAndShowTutorialWaitsForNormalStatus()
        {
            var illusts = Record<UnlockIllustCommand>();
            var tutorials = Record<OpenTutorialCommand>();
            Lua.Run("UnlockIllust(\"Illust_4\")");
            // UnlockIllust publishes its command at once, carrying the ID exactly as given.
            Assert.Equal("Illust_4", Assert.Single(illusts).IllustID);

            // The tutorial is not opened while the game status is unchanged. Only after a change
            // to Normal is published does an OpenTutorialCommand arrive.
            Lua.Run("ShowTutorial(\"Interaction\")");
            Run(0.5f);
            Assert.Empty(tutorials);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Assert.True(RunUntil(() => tutorials.Count > 0, 3f));
            Assert.Equal("Interaction", tutorials[0].Category);
        }
    }
}

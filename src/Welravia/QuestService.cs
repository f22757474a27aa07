/*
 * Starts a quest from a StartQuestCommand: it clears and fades out menu music, optionally resets
 * the quest's progress, writes Dialogue System Lua variables, and then works out the scene,
 * character and spawn point to load. StartOver selects either the fresh-start path or the resume
 * path in every helper. The quest's saved state is read from Lua quest fields keyed by the quest's
 * MainName.
 */
using System;
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Serialization;
using uFrame.Kernel;
using uFrame.IOC;
using UniRx;

using PixelCrushers.DialogueSystem;

using Welravia;

namespace Welravia
{
    public class QuestService : QuestServiceBase
    {
        public override void Setup()
        {
            base.Setup();
            this.OnEvent<StartQuestCommand>().Subscribe(StartQuest).DisposeWith(this);
        }

        /// <summary>
        /// The reset runs before the variables are written and the scene is chosen, so those steps
        /// see the cleared quest state.
        /// </summary>
        void StartQuest(StartQuestCommand cmd)
        {
            this.Publish(new ClearMusicCommand() { SoundLayer = SoundLayer.Menu });
            this.Publish(new FadeOutMusicCommand() { FadeOutDuration = 1f });

            if (cmd.StartOver)
            {
                ResetQuestEvent(cmd.EventDetailInfo);
            }
            SetDialogueVariable(cmd.EventDetailInfo, cmd.StartOver);
            LoadQuestScene(cmd.EventDetailInfo, cmd.StartOver, cmd.LoadingType);
        }

        void SetDialogueVariable(EventDetailInfo eventDetailInfo, bool startOver)
        {
            // CurQuestMainName is the value ConversationService.CheckEventCondition compares
            // against a quest entry's MainName.
            DialogueLua.SetVariable("CurChapter", eventDetailInfo.GetField("Chapter").AsInt);
            DialogueLua.SetVariable("CurQuestMainName", eventDetailInfo.MainName);
            // Starting over blanks the saved scene, character, position, last completed event and
            // music point, so nothing is resumed from them.
            if (startOver)
            {
                DialogueLua.SetQuestField(eventDetailInfo.MainName, "LastSceneName", string.Empty);
                DialogueLua.SetQuestField(eventDetailInfo.MainName, "LastPlayerCharacter", string.Empty);
                DialogueLua.SetQuestField(eventDetailInfo.MainName, "LastPlayerPosition", string.Empty);
                DialogueLua.SetQuestField(eventDetailInfo.MainName, "LastEventFullNameJustCompleted", string.Empty);
                DialogueLua.SetQuestField(eventDetailInfo.MainName, "LastEventMusicPlayPoint", string.Empty);
            }
            else
            {
                DialogueLua.SetVariable("LastCompletedQuestMainName", eventDetailInfo.MainName);
                // The full name is MainName, an underscore and the last successful entry number;
                // quest "Q" with entry 4 as its last success gives "Q_4".
                DialogueLua.SetVariable("LastCompletedQuestFullName", eventDetailInfo.MainName + "_" + eventDetailInfo.GetLastSuccessEntryNum());
            }
        }

        /// <summary>
        /// Starting over loads "Level_" plus the quest's Entry_1_Level field with the start
        /// character and the named start position. Resuming loads LastSceneName with the saved
        /// character (the start character if that is empty) and the saved position string.
        /// </summary>
        void LoadQuestScene(EventDetailInfo eventDetailInfo, bool startOver, LoadingType loadingType)
        {
            string nextSceneName = null;
            string nextPlayerCharacter = null;
            string nextPlayerPosition = null;
            string nextPlayerPositionName = null;

            if (startOver)
            {
                nextSceneName = ("Level_" + DialogueLua.GetQuestField(eventDetailInfo.MainName, "Entry_1_Level").AsString);
                nextPlayerCharacter = DialogueLua.GetQuestField(eventDetailInfo.MainName, "StartPlayerCharacter").AsString;
                nextPlayerPositionName = DialogueLua.GetQuestField(eventDetailInfo.MainName, "StartPlayerPositionName").AsString;
            }
            else
            {
                nextSceneName = DialogueLua.GetQuestField(eventDetailInfo.MainName, "LastSceneName").AsString;
                var tempNextPlayerCharacter = DialogueLua.GetQuestField(eventDetailInfo.MainName, "LastPlayerCharacter").AsString;
                nextPlayerCharacter = string.IsNullOrEmpty(tempNextPlayerCharacter) ? DialogueLua.GetQuestField(eventDetailInfo.MainName, "StartPlayerCharacter").AsString : tempNextPlayerCharacter;
                nextPlayerPosition = DialogueLua.GetQuestField(eventDetailInfo.MainName, "LastPlayerPosition").AsString;
            }
            Debug.LogFormat("nextSceneName : {0}, nextPlayerCharacter : {1}, nextPlayerPosition : {2}, nextPlayerPositionName : {3}", nextSceneName, nextPlayerCharacter, nextPlayerPosition, nextPlayerPositionName);
            this.Publish(new RefreshQuestCommand() { Argument = eventDetailInfo });
            this.Publish(new QuestStartEvent() { QuestMainName = eventDetailInfo.MainName, StartOver = startOver });
            // When nextPlayerPosition is empty, the spawn point comes from the position name and
            // playerPos is null; otherwise the parsed vector is used and the name is null. On the
            // start-over path nextPlayerPosition stays null, so the named position is always used.
            this.Publish(new SceneTransitionCommand()
            {
                UnloadSceneName = "MainMenuScene",
                LoadSceneName = nextSceneName,
                LoadingType = loadingType,
                SceneSettings = new LevelSceneSettings()
                {
                    prevSceneName = "MainMenuScene",
                        playerCharacter = MMTools.ConvertStringToEnum<PlayableCharacter>(nextPlayerCharacter),
                        playerPosName = string.IsNullOrEmpty(nextPlayerPosition) ? nextPlayerPositionName : null,
                        playerPos = string.IsNullOrEmpty(nextPlayerPosition) ? (Vector3?) null : nextPlayerPosition.ToVector3(),
                }
            });
        }

        /// <summary>
        /// Reads the quest's EventOrder and asks DSManager for the last event order of that quest.
        /// For every order in that inclusive range, each entry from 1 to its count and the quest
        /// itself are set to Unassigned. Example: EventOrder 5 with last order 7 resets events 5, 6
        /// and 7.
        /// </summary>
        void ResetQuestEvent(EventDetailInfo eventDetailInfo)
        {
            var iapQuestMainName = eventDetailInfo.MainName;
            Debug.Log("ResetEventInIAPQuestEvent. targetIAPQuestMainName : " + iapQuestMainName);
            var targetEventGameOrder = DialogueLua.GetQuestField(iapQuestMainName, "EventOrder").AsInt;
            var targetLastEventGameOrderInQuest = DSManager.GetLastEventOrderInQuest(targetEventGameOrder);
            Debug.LogFormat("targetEventGameOrder : {0}, targetLastEventGameOrderInQuest : {1}", targetEventGameOrder, targetLastEventGameOrderInQuest);
            for (int i = targetEventGameOrder; i <= targetLastEventGameOrderInQuest; i++)
            {
                Item eventItem = DSManager.GetEventItemByEventOrder(i);
                Debug.LogFormat("{0} - {1}", i, eventItem.Name);
                int entryCount = QuestLog.GetQuestEntryCount(eventItem.Name);
                if (entryCount > 0)
                {
                    for (int j = 1; j <= entryCount; j++)
                    {
                        QuestLog.SetQuestEntryState(eventItem.Name, j, QuestState.Unassigned);
                    }
                }
                QuestLog.SetQuestState(eventItem.Name, QuestState.Unassigned);
            }

            // The list of entries completed at least once is cleared only when the event has never
            // been completed.
            if (!eventDetailInfo.IsEventCompletedAtLeastOnce())
            {
                eventDetailInfo.ResetEntryCompletedAtLeastOnceList();
            }

            // A null argument publishes a refresh that is not tied to any particular event.
            this.Publish(new RefreshQuestCommand() { Argument = null });
        }
    }
}

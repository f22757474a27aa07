/*
 * Turns conversation start and end notifications from the Dialogue System into game-wide events
 * and, for conversations that are events, decides what happens afterwards. A finished event
 * conversation takes one of two paths. If it was cancelled, it publishes a Cancel event and
 * returns the game to Normal status. Otherwise it records the completed event in a quest field,
 * publishes the CompleteEvent, End, Save and PostEnd stages in that order, and switches status to
 * EventEnd; it then returns to Normal play or moves to a chapter scene, the ending or the main
 * menu. Lua variables and quest fields hold the shared state, and the recorded event name is
 * cleared whenever status goes back to Normal.
 */
using UnityEngine;
using uFrame.Kernel;
using System.Collections;
using PixelCrushers.DialogueSystem;
using UniRx;
using System;

public class ConversationCallback : uFrameComponent
{
    public override void KernelLoaded()
    {
        base.KernelLoaded();

        // Only changes into Normal status pass the filter, and each one clears the just-completed
        // event name that ProcessEventType stored in the quest.
        this.OnEvent<Welravia.GameStatusChangedEvent>().Where(a => a.Status == Welravia.GameStatus.Normal).Subscribe(_ => 
        {
            OnGameStatusNormalChanged();
        });
    }

    /// <summary>
    /// The actor argument is ignored; the Start stage is published for every conversation, event or
    /// not, using the conversation manager's current info.
    /// </summary>
    public void OnConversationStart(Transform actor)
    {
        Debug.Log("---- OnConversationStart ----");

        var conversationInfo = MMTools.ConversationManager.CurConversationInfo;

        Publish<Welravia.ConversationEvent>(new Welravia.ConversationEvent()
        {
            State = Welravia.ConversationEventState.Start,
            ConversationType = conversationInfo.Type,
            ConversationInfo = conversationInfo
        });
    }

    public void OnConversationEnd(Transform actor)
    {
        Debug.Log("---- OnConversationEnd ----");

        var conversationInfo = MMTools.ConversationManager.CurConversationInfo;

        // Only event conversations are post-processed; any other conversation ends without
        // publishing anything here.
        if(conversationInfo.IsEvent())
        {
            // Runs as a coroutine because the not-completed branch in ProcessEventType waits one
            // frame.
            StartCoroutine(ProcessEventType(conversationInfo));
        }
    }

    public IEnumerator ProcessEventType(Welravia.ConversationInfo lastConversationInfo)
    {
        Debug.Log("ConversationType : " + lastConversationInfo.Type);

        // This Lua flag is read before anything is recorded, so a cancelled event never reaches
        // the completion path or the quest field write.
        var isConversationCanceled = DialogueLua.GetVariable("IsConversationCanceled").AsBool;

        if (isConversationCanceled)
        {
            Debug.Log("---- ConversationEvent - Cancel ----");

            Publish<Welravia.ConversationEvent>(new Welravia.ConversationEvent()
            {
                State = Welravia.ConversationEventState.Cancel,
                ConversationType = lastConversationInfo.Type,
                ConversationInfo = lastConversationInfo
            });

            // Reset here so the next conversation does not start out marked as cancelled.
            DialogueLua.SetVariable("IsConversationCanceled", false);

            Publish<Welravia.GameStatusChangeCommand>(new Welravia.GameStatusChangeCommand() { NextStatus = Welravia.GameStatus.Normal });
        }
        else if (lastConversationInfo.IsEvent())
        {
            // The finished event's full name is written into the current main quest before any
            // stage is published, so handlers of the events below can read it;
            // OnGameStatusNormalChanged blanks it again.
            var curQuestMainName = DialogueLua.GetVariable("CurQuestMainName").AsString;
            DialogueLua.SetQuestField(curQuestMainName, "LastEventFullNameJustCompleted", lastConversationInfo.EventDetailInfo.FullName);

            Debug.Log("---- ConversationEvent - CompleteEvent ----");

            Publish<Welravia.ConversationEvent>(new Welravia.ConversationEvent()
            {
                State = Welravia.ConversationEventState.CompleteEvent,
                ConversationType = lastConversationInfo.Type,
                ConversationInfo = lastConversationInfo
            });

            Debug.Log("---- ConversationEvent - End ----");

            Publish<Welravia.ConversationEvent>(new Welravia.ConversationEvent()
            {
                State = Welravia.ConversationEventState.End,
                ConversationType = lastConversationInfo.Type,
                ConversationInfo = lastConversationInfo
            });

            Debug.Log("---- ConversationEvent - Save ----");

            Publish<Welravia.ConversationEvent>(new Welravia.ConversationEvent()
            {
                State = Welravia.ConversationEventState.Save,
                ConversationType = lastConversationInfo.Type,
                ConversationInfo = lastConversationInfo
            });

            Debug.Log("---- ConversationEvent - PostEnd ----");

            // Handlers of PostEnd receive only the conversation type, with no ConversationInfo.
            Publish<Welravia.ConversationEvent>(new Welravia.ConversationEvent()
            {
                State = Welravia.ConversationEventState.PostEnd,
                ConversationType = lastConversationInfo.Type,
            });

            // EventEnd is the status that the check further down requires; if the status has
            // changed by then, post-processing is skipped.
            Publish<Welravia.GameStatusChangeCommand>(new Welravia.GameStatusChangeCommand() { NextStatus = Welravia.GameStatus.EventEnd });

            // For an event that is not yet completed, a sequence trigger is tried and the
            // coroutine waits one frame, so the trigger's handlers can change the game status
            // before the EventEnd check.
            if (!lastConversationInfo.EventDetailInfo.IsCompleted())
            {
                Publish<TrySequenceTriggerCommand>(default(TrySequenceTriggerCommand));

                yield return null;
            }

            if (MMTools.GameManager.GameStatus == Welravia.GameStatus.EventEnd)
            {
                EventEndPostProcess(lastConversationInfo);
            }
        }
    }

    void OnGameStatusNormalChanged()
    {
        var curQuestMainName = DialogueLua.GetVariable("CurQuestMainName").AsString;
        DialogueLua.SetQuestField(curQuestMainName, "LastEventFullNameJustCompleted", string.Empty);
    }

    void EventEndPostProcess(Welravia.ConversationInfo conversationInfo)
    {
        Debug.Log("OnConversationEndEvent");

        var evInfo = conversationInfo.EventDetailInfo;

        // Only a completed quest event leads to a scene change; any other event type, or an
        // incomplete quest event, refreshes music (fade out 1.5, fade in 1.0) and returns to
        // Normal.
        if (evInfo.EventType == Welravia.EventType.Quest && evInfo.IsCompleted())
        {
            var gdeChapterDirectionData = GetGDEChapterDirectionData();

            // The ending check comes first, so an ending event goes to EndingScene even when a
            // chapter direction entry matches.
            if (evInfo.IsEndingEvent())
            {
                GoToEnding();
            }
            else if (gdeChapterDirectionData != null)
            {
                // The chapter change is published before the transition and uses the matched
                // entry's number; the same entry is handed on to ChapterScene.
                Publish<Welravia.ChangeChapterCommand>(new Welravia.ChangeChapterCommand() { Chapter = gdeChapterDirectionData.chapterNum });

                GoToChapterDirection(gdeChapterDirectionData);
            }
            else
            {
                // With no chapter entry whose condition holds, the player is sent to
                // MainMenuScene.
                GoToMainMenu();
            }
        }
        else
        {
            Publish<Welravia.RefreshMusicCommand>(
               new Welravia.RefreshMusicCommand
               {
                   FadeInDuration = 1.0f,
                   FadeOutDuration = 1.5f
               });

            Publish<Welravia.GameStatusChangeCommand>(new Welravia.GameStatusChangeCommand() { NextStatus = Welravia.GameStatus.Normal });
        }
    }

    /// <summary>
    /// Publish SceneTransitionCommand to Go To MainMenu Scene~
    /// </summary>
    void GoToMainMenu()
    {
        // The scene to unload is whatever the CurSceneName Lua variable holds; the main menu fades
        // out in 1.5, while the chapter and ending transitions use 2.5.
        var unloadSceneName = DialogueLua.GetVariable("CurSceneName").AsString;

        var command = new Welravia.SceneTransitionCommand();
        command.UnloadSceneName = unloadSceneName;
        command.LoadSceneName = "MainMenuScene";
        command.IsFadeOut = true;
        command.FadeOutDuration = 1.5f;
        command.LoadingType = Welravia.LoadingType.BlackScreen;

        Publish<Welravia.SceneTransitionCommand>(command);
    }

    void GoToChapterDirection(GameDataEditor.GDEChapterDirectionData gdeChapterDirectionData)
    {
        var unloadSceneName = DialogueLua.GetVariable("CurSceneName").AsString;

        var command = new Welravia.SceneTransitionCommand();
        command.UnloadSceneName = unloadSceneName;
        command.LoadSceneName = "ChapterScene";
        command.IsFadeOut = true;
        command.FadeOutDuration = 2.5f;
        command.LoadingType = Welravia.LoadingType.BlackScreen;
        // The matched entry travels in ChapterSceneSettings, so the loaded chapter scene receives
        // it.
        command.SceneSettings = new Welravia.ChapterSceneSettings()
        {
            gdeChapterDirectionData = gdeChapterDirectionData
        };

        Publish<Welravia.SceneTransitionCommand>(command);
    }

    void GoToEnding()
    {
        var command = new Welravia.SceneTransitionCommand();
        command.UnloadSceneName = DialogueLua.GetVariable("CurSceneName").AsString;
        command.LoadSceneName = "EndingScene";
        command.IsFadeOut = true;
        command.FadeOutDuration = 2.5f;
        command.LoadingType = Welravia.LoadingType.BlackScreen;

        Publish<Welravia.SceneTransitionCommand>(command);
    }

    GameDataEditor.GDEChapterDirectionData GetGDEChapterDirectionData()
    {
        // Returns the first ChapterDirection entry, in key order, whose Lua condition is true, or
        // null when none is. Example: for keys A, B and C where only B and C are true, B is
        // returned and C is never evaluated.
        GameDataEditor.GDEDataManager.GetAllDataKeysBySchema(GameDataEditor.GDESchemaKeys.ChapterDirection, out var keys);

        for (int i = 0; i < keys.Count; ++i)
        {
            var gde = new GameDataEditor.GDEChapterDirectionData(keys[i]);
            Debug.LogFormat("key : {0}, condition : {1}", gde.Key, gde.condition);

            if (Lua.IsTrue(gde.condition))
            {
                Debug.Log("condition == true");

                return gde;
            }
        }

        return null;
    }

}

/*
 * Gives Dialogue System Lua scripts access to game state by registering the public methods of one
 * service as Lua functions when the component is enabled and removing the same names when it is
 * disabled. Most of these functions read or write values kept in the Lua environment, such as
 * variables, actor and location fields, and quest states and fields. Some act on scene objects
 * found through MMTools when those are present. Others hand work to the rest of the game by
 * publishing uFrame commands for messages, illustrations and tutorials. Lua numbers reach C# as
 * double, so numeric parameters are doubles that are cast to int or compared as doubles.
 */
using System;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;


using UnityEngine.UI;



namespace Welravia
{
    /// <summary>
    /// Holds no game state of its own beyond the injected field. Every query goes back to
    /// DialogueLua, QuestLog, MMTools or stored user data each time it is called.
    /// </summary>
    public class BaseDialogueScriptService : BaseDialogueScriptServiceBase

   {		[uFrame.IOC.Inject("GameManager")]
												public GameManagerViewModel gameManager;
        public BaseDialogueScriptService()
        {
        }

        /// <summary>
        /// Unity calls this whenever the component becomes enabled. Each lambda only lets
        /// GetMethodInfo pick out the method, so its dummy arguments (0, "", false) are never
        /// evaluated. Lua calls are then bound to this instance.
        /// </summary>
        void OnEnable()
        {
            // The chapter argument is declared double because that is the type Lua numbers arrive
            // as. Registering a method with an int parameter would change how the call has to
            // convert.
            Lua.RegisterFunction("IsCurChapter", this, SymbolExtensions.GetMethodInfo(() => IsCurChapter(0)));
            Lua.RegisterFunction("IsLastCompletedChapterByStoryOrder", this, SymbolExtensions.GetMethodInfo(() => IsLastCompletedChapterByStoryOrder(0)));
            Lua.RegisterFunction("ShouldChapterChange", this, SymbolExtensions.GetMethodInfo(() => ShouldChapterChange()));
            Lua.RegisterFunction("SetObjectStatus", this, SymbolExtensions.GetMethodInfo(() => SetObjectStatus("", "", 0)));
            Lua.RegisterFunction("SetEquip", this, SymbolExtensions.GetMethodInfo(() => SetEquip("", 0, false)));
            Lua.RegisterFunction("SetFellow", this, SymbolExtensions.GetMethodInfo(() => SetFellow("", false)));
            Lua.RegisterFunction("SetCharacterUnlocked", this, SymbolExtensions.GetMethodInfo(() => SetCharacterUnlocked("", false)));
            Lua.RegisterFunction("IsPlayerCharacter", this, SymbolExtensions.GetMethodInfo(() => IsPlayerCharacter("")));
            Lua.RegisterFunction("SetPortalUnlocked", this, SymbolExtensions.GetMethodInfo(() => SetPortalUnlocked("", false)));

            Lua.RegisterFunction("SetWorldGroupUnlocked", this, SymbolExtensions.GetMethodInfo(() => SetWorldGroupUnlocked("", false)));
            Lua.RegisterFunction("SetLevelGroupUnlocked", this, SymbolExtensions.GetMethodInfo(() => SetLevelGroupUnlocked("", false)));
            Lua.RegisterFunction("IsCurLevel", this, SymbolExtensions.GetMethodInfo(() => IsCurLevel("")));
            Lua.RegisterFunction("SetEventDone", this, SymbolExtensions.GetMethodInfo(() => SetEventDone("")));
            Lua.RegisterFunction("IsEventUnlocked", this, SymbolExtensions.GetMethodInfo(() => IsEventUnlocked("")));
            Lua.RegisterFunction("IsEventUnassigned", this, SymbolExtensions.GetMethodInfo(() => IsEventUnassigned("")));
            Lua.RegisterFunction("IsEventActive", this, SymbolExtensions.GetMethodInfo(() => IsEventActive("")));
            Lua.RegisterFunction("IsEventDone", this, SymbolExtensions.GetMethodInfo(() => IsEventDone("")));
            Lua.RegisterFunction("IsEventDoneAtLeastOnce", this, SymbolExtensions.GetMethodInfo(() => IsEventDoneAtLeastOnce("")));
            Lua.RegisterFunction("IsEventEntryUnassigned", this, SymbolExtensions.GetMethodInfo(() => IsEventEntryUnassigned("", 0)));
            Lua.RegisterFunction("IsEventEntryActive", this, SymbolExtensions.GetMethodInfo(() => IsEventEntryActive("", 0)));
            Lua.RegisterFunction("IsEventEntryDone", this, SymbolExtensions.GetMethodInfo(() => IsEventEntryDone("", 0)));
            Lua.RegisterFunction("IsJustEventEntryDone", this, SymbolExtensions.GetMethodInfo(() => IsJustEventEntryDone("",0)));
            Lua.RegisterFunction("UnlockEvent", this, SymbolExtensions.GetMethodInfo(() => UnlockEvent("")));
            Lua.RegisterFunction("IsCurQuest", this, SymbolExtensions.GetMethodInfo(() => IsCurQuest("")));
            Lua.RegisterFunction("IsLastCompletedQuestEntry", this, SymbolExtensions.GetMethodInfo(() => IsLastCompletedQuestEntry("", 0)));
            Lua.RegisterFunction("DidRateApp", this, SymbolExtensions.GetMethodInfo(() => DidRateApp()));
            Lua.RegisterFunction("UnlockIllust", this, SymbolExtensions.GetMethodInfo(() => UnlockIllust("")));
            Lua.RegisterFunction("HaveSeenEndingMoreThan", this, SymbolExtensions.GetMethodInfo(() => HaveSeenEndingMoreThan(0)));
            Lua.RegisterFunction("ShowTutorial", this, SymbolExtensions.GetMethodInfo(() => ShowTutorial("")));
            Lua.RegisterFunction("IsTestMode", this, SymbolExtensions.GetMethodInfo(() => IsTestMode()));
        }

        /// <summary>
        /// Removes exactly the 30 names registered in OnEnable. When a function is added above, it
        /// must also be added here, or its name stays registered after this component is disabled.
        /// </summary>
        void OnDisable()
        {
            Lua.UnregisterFunction("IsCurChapter");
            Lua.UnregisterFunction("IsLastCompletedChapterByStoryOrder");
            Lua.UnregisterFunction("ShouldChapterChange");
            Lua.UnregisterFunction("SetObjectStatus");
            Lua.UnregisterFunction("SetEquip");
            Lua.UnregisterFunction("SetFellow");
            Lua.UnregisterFunction("IsPlayerCharacter");
            Lua.UnregisterFunction("SetCharacterUnlocked");
            Lua.UnregisterFunction("SetPortalUnlocked");
            Lua.UnregisterFunction("SetWorldGroupUnlocked");
            Lua.UnregisterFunction("SetLevelGroupUnlocked");
            Lua.UnregisterFunction("IsCurLevel");
            Lua.UnregisterFunction("SetEventDone");
            Lua.UnregisterFunction("IsEventUnlocked");
            Lua.UnregisterFunction("IsEventUnassigned");
            Lua.UnregisterFunction("IsEventActive");
            Lua.UnregisterFunction("IsEventDone");
            Lua.UnregisterFunction("IsEventDoneAtLeastOnce");
            Lua.UnregisterFunction("IsEventEntryUnassigned");
            Lua.UnregisterFunction("IsEventEntryActive");
            Lua.UnregisterFunction("IsEventEntryDone");
            Lua.UnregisterFunction("IsJustEventEntryDone");
            Lua.UnregisterFunction("IsCurQuest");
            Lua.UnregisterFunction("IsLastCompletedQuestEntry");

            Lua.UnregisterFunction("UnlockEvent");
            Lua.UnregisterFunction("HaveSeenEndingMoreThan");
            Lua.UnregisterFunction("UnlockIllust");
            Lua.UnregisterFunction("DidRateApp");
            Lua.UnregisterFunction("ShowTutorial");
            Lua.UnregisterFunction("IsTestMode");

        }

        /// <summary>
        /// (Luaから使用) : 現在のチャプターかどうかを確認
        /// </summary>
        public bool IsCurChapter(double chapter)
        {
            Debug.Log("chapter : " + chapter);
            // The int from AsInt is widened to double before the comparison. For example,
            // CurChapter 3 matches an argument of 3.0, but no fractional argument such as 3.5 can
            // ever match.
            return (DialogueLua.GetVariable("CurChapter").AsInt == chapter);
        }

        /// <summary>
        /// (Luaから使用) : ストーリー順で最後に完了したチャプターかどうかを確認
        /// </summary>
        public bool IsLastCompletedChapterByStoryOrder(double chapter)
        {
            Debug.Log("chapter : " + chapter);
            // Works like IsCurChapter but checks a different Lua variable, so the same rules for
            // whole-number matching apply.
            return (DialogueLua.GetVariable("LastCompletedChapterByStoryOrder").AsInt == chapter);
        }

        /// <summary>
        /// (Luaから使用) : チャプターが変わるか確認
        /// </summary>
        /// <returns></returns>
        public bool ShouldChapterChange()
        {
            // Only reads the flag. Nothing in this class sets ShouldChapterChange.
            return DialogueLua.GetVariable("ShouldChapterChange").AsBool;
        }

        /// <summary>
        /// (Luaから使用) : オブジェクトのステータス設定
        /// </summary>
        public void SetObjectStatus(string objType, string objName, double status)
        {
            Debug.Log ("[SetObjectStatus]");
            Debug.LogFormat("objType : {0}, objName : {1}, status : {2}", objType, objName, status);

            // The current status is looked up by objName alone, in the Lua actor table. objType is
            // used only afterwards, to find the scene object.
            Lua.Result result = DialogueLua.GetActorField (objName, "Status");

            // When the stored status already equals the request, nothing is written. For example,
            // a stored 2 and a requested 2.0 return here without touching the scene or Lua.
            if (result.AsInt == status) {
                Debug.LogWarning ("Same status! terminate function.");
                return;
            }

            // objType must be text that ConvertStringToEnum can turn into an ObjectType value. The
            // object is then looked up by that type and name.
            GameObject obj = MMTools.GetObject(MMTools.ConvertStringToEnum<ObjectType>(objType), objName);

            // With no matching object in the scene, the status is written straight to the Lua
            // actor field so the change is still recorded. When the object does exist, only its
            // BaseObject is updated here.
            if (obj == null) {
                Debug.LogWarning ("Could not find obj : " + objName);
                DialogueLua.SetActorField (objName, "Status", status);
                return;
            }

            // The object must carry a BaseObjectView. The double is truncated toward zero, so a
            // status of 2.9 is stored as 2.
            obj.GetComponent<BaseObjectView> ().BaseObject.Status = (int)status;
        }

        /// <summary>
        /// (Luaから使用) : Playerが特定のキャラかどうか確認
        /// </summary>
        public  bool IsPlayerCharacter(string playerCharacter)
        {
            Debug.Log ("[IsPlayerCharacter] " + playerCharacter);
            Lua.Result result = DialogueLua.GetActorField ("Player", "PlayerCharacter");

            // This is an exact, case-sensitive comparison against the Player actor's
            // PlayerCharacter field.
            return string.Equals (result.AsString, playerCharacter);
        }

        /// <summary>
        /// (Luaから使用) : 仲間のステータス設定
        /// </summary>
        public void SetFellow(string characterName, bool isFellow)
        {
            Debug.Log("[SetFellow]");
            Debug.LogFormat("characterName : {0}, isFellow: {1}", characterName, isFellow);

			// The flag is stored in the actor's "IsPlayer" field, which is the field later reads
			// of this state must use.
			DialogueLua.SetActorField (characterName, "IsPlayer", isFellow);
    
        }

        /// <summary>
        /// (Luaから使用) : キャラのアイテム装備設定
        /// </summary>
        public void SetEquip(string characterName, double itemIndex, bool isEquipped)
        {
            Debug.LogFormat("[SetEquip] characterName : {0}, itemIndex : {1}, isEquipped : {2}", characterName, itemIndex, isEquipped);

            // The field name is built from the truncated index. For example, itemIndex 3.0 writes
            // the boolean to the field "Item_3" of that actor.
            DialogueLua.SetActorField(characterName, "Item_" + (int)itemIndex, isEquipped);
        }

        /// <summary>
        /// (Luaから使用) : キャラの解放状態設定
        /// </summary>
        public void SetCharacterUnlocked(string characterName, bool isUnlocked)
        {
            Debug.Log("[SetCharacterUnlocked]");
            Debug.LogFormat("characterName : {0}, isUnlocked: {1}", characterName, isUnlocked);

            // The value is only written to the Lua actor field. Nothing is published and no scene
            // object is touched.
            DialogueLua.SetActorField(characterName, "IsUnlocked", isUnlocked);


        }

        /// <summary>
        /// (Luaから使用) : WorldGroup解放設定
        /// </summary>
        public void SetWorldGroupUnlocked(string worldGroupName, bool isUnlocked)
        {
            Debug.LogFormat("worldGroupName : {0}, isUnlocked : {1}", worldGroupName, isUnlocked);
            // The prefix has no underscore, unlike the LevelGroup one. For example, "A" becomes
            // the location name "WorldGroupA", and that location must exist in the master database
            // for the message lookup below.
            worldGroupName = "WorldGroup" + worldGroupName;
            DialogueLua.SetLocationField(worldGroupName, "IsUnlocked", isUnlocked);
            // A WorldGroup game message with the location's localized name is queued whether
            // isUnlocked is true or false.
            Publish(new EnqueueGameMessageCommand() 
            {
                MessageInfo = new GameMessageInfo()
                {
                    MessageType = GameMessageType.WorldGroup,
                    Message = DialogueManager.MasterDatabase.GetLocation(worldGroupName).LocalizedName
                }
            });
        }

        /// <summary>
        /// (Luaから使用) : LevelGroup解放設定
        /// </summary>
        public void SetLevelGroupUnlocked(string levelGroupName, bool isUnlocked)
        {
            Debug.LogFormat("levelGroupName : {0}, isUnlocked : {1}", levelGroupName, isUnlocked);

            // The prefix includes an underscore. For example, "B" becomes "LevelGroup_B", and that
            // name is used for both the Lua field and the database lookup.
            levelGroupName = "LevelGroup_" + levelGroupName;

            DialogueLua.SetLocationField(levelGroupName, "IsUnlocked", isUnlocked);

            // As with world groups, the message is published for both true and false values of
            // isUnlocked.
            Publish(new EnqueueGameMessageCommand() 
            {
                MessageInfo = new GameMessageInfo()
                {
                    MessageType = GameMessageType.LevelGroup,
                    Message = DialogueManager.MasterDatabase.GetLocation(levelGroupName).LocalizedName
                }
            });
        }

        /// <summary>
        /// (Luaから使用) : Portal解放設定
        /// </summary>
        public void SetPortalUnlocked(string portalName, bool isUnlocked)
        {
            Debug.Log("[SetPortalUnlocked]");
            Debug.LogFormat("portalName : {0}, isUnlocked : {1}", portalName, isUnlocked);


            // Portals are looked up as scene objects first, in the same way SetObjectStatus
            // handles objects.
            GameObject portal = MMTools.GetObject(ObjectType.Portal, portalName);


            // Unity's object bool test is false for a missing or destroyed object. In that case
            // the flag goes to the Lua actor field, not a location field, under the portal's name.
            if (portal)
            {

                // The portal object must carry a BasePortalView, and the value is set on its
                // BasePortal model.
                portal.GetComponent<BasePortalView>().BasePortal.IsUnlocked = isUnlocked;
            }
            else
            {
                DialogueLua.SetActorField(portalName, "IsUnlocked", isUnlocked);
            }
        }


        /// <summary>
        /// (Luaから使用) : 現在のLevel確認
        /// </summary>
        public bool IsCurLevel(string levelName)
        {
            Debug.Log ("levelName : " + levelName);
            // CurLevelName is compared exactly, including case, with the requested name.
            Lua.Result result = DialogueLua.GetVariable ("CurLevelName");

            return string.Equals (result.AsString, levelName);
        }

        /// <summary>
        /// EventをDoneで変更
        /// </summary>
        public void SetEventDone(string eventMainName)
        {
            Debug.Log ("SetEventDone");

            // Sets the quest state to Success. IsEventDone reads this same state back through
            // QuestLog.IsQuestSuccessful.
            QuestLog.SetQuestState (eventMainName, QuestState.Success);

        }


        /// <summary>
        /// Event解放状態確認
        /// </summary>
        public bool IsEventUnlocked (string eventMainName)
        {
            Debug.Log ("eventNum : " + eventMainName);
            // This reads the quest field that UnlockEvent sets to true.
            return DialogueLua.GetQuestField (eventMainName, "IsEventUnlocked").AsBool;
        }

        /// <summary>
        /// Eventのステータスを見てUnassignedか確認
        /// </summary>
        public bool IsEventUnassigned (string eventMainName)
        {
            // The unassigned state is queried twice, once for the log and once for the return
            // value.
            Debug.LogFormat ("eventName : {0}, Unassigned : {1}", eventMainName, QuestLog.IsQuestUnassigned (eventMainName));
            return QuestLog.IsQuestUnassigned (eventMainName);
        }

        /// <summary>
        /// Eventのステータスを見てActiveかを確認
        /// </summary>
        public bool IsEventActive (string eventMainName)
        {
            Debug.LogFormat ("eventName : {0}", eventMainName);
            return QuestLog.IsQuestActive (eventMainName);
        }

        /// <summary>
        /// Eventのステータスを見てDoneか確認
        /// </summary>
        public bool IsEventDone (string eventMainName)
        {
            Debug.LogFormat ("eventName : {0}", eventMainName);
            return QuestLog.IsQuestSuccessful (eventMainName);
        }

        /// <summary>
        /// 少なくとも一回Doneなったことあるか
        /// </summary>
        public bool IsEventDoneAtLeastOnce(string eventMainName)
        {
            Debug.LogFormat("eventName : {0}", eventMainName);
            // This reads a quest field that nothing in this class writes. SetEventDone changes
            // only the quest state, not this field.
            return DialogueLua.GetQuestField(eventMainName, "IsCompletedAtLeastOnce").AsBool;
        }

        /// <summary>
        /// Event.EntryのステータスだけみてActiveか確認
        /// </summary>
        public bool IsEventEntryActive (string eventMainName, double entryNum)
        {
            Debug.LogFormat ("eventName : {0}, entryNum : {1}", eventMainName, entryNum);
            // The entry number is truncated to int before lookup, so 1.0 and 1.9 both check entry
            // 1.
            return QuestLog.GetQuestEntryState (eventMainName, (int)entryNum) == QuestState.Active;
        }

        /// <summary>
        /// Event.EntryのステータスだけみてUnassignedか確認
        /// </summary>
        public bool IsEventEntryUnassigned (string eventMainName, double entryNum)
        {
            Debug.LogFormat ("eventName : {0}, entryNum : {1}", eventMainName, entryNum);
            // This checks only the entry's own state, not the state of the main quest.
            return QuestLog.GetQuestEntryState (eventMainName, (int)entryNum) == QuestState.Unassigned;
        }

        /// <summary>
        /// Event.EntryのステータスだけみてDoneか確認
        /// </summary>
        public bool IsEventEntryDone (string eventMainName, double entryNum)
        {
            Debug.LogFormat ("eventName : {0}, entryNum : {1}", eventMainName, entryNum);
            // Success is treated as done here, the same state SetEventDone assigns to a whole
            // quest.
            return QuestLog.GetQuestEntryState (eventMainName, (int)entryNum) == QuestState.Success;
        }


        /// <summary>
        /// これが終わったばかりのEvent.Entryか確認
        /// </summary>
        public bool IsJustEventEntryDone (string eventMainName, double entryNum)
        {
            Debug.LogFormat ("eventName : {0}, entryNum : {1}", eventMainName, entryNum);
            // The current quest name decides which quest's LastEventFullNameJustCompleted field is
            // consulted, so the answer depends on CurQuestMainName being set beforehand.
            var result = DialogueLua.GetVariable ("CurQuestMainName");
            string curQuestMainName = result.AsString;

            // An unset, empty or nil current quest is logged as an error and treated as "not just
            // done".
            if (MMTools.IsNullOrEmptyOrNil (curQuestMainName)) {
                Debug.LogError ("Should not ouccr!!. curQuestMainName is null or empty or nil");
                return false;
            }

            string lastEventFullNameJustCompleted = DialogueLua.GetQuestField (curQuestMainName, "LastEventFullNameJustCompleted").AsString;

            // A whole double converts to text without decimals. For example, "Ev" and 2.0 build
            // "Ev_2", which must equal the stored field exactly.
            return string.Equals (eventMainName + "_" + entryNum, lastEventFullNameJustCompleted);
        }

        /// <summary>
        /// Event Unlock
        /// </summary>
        public void UnlockEvent(string eventMainName)
        {
            Debug.Log ("UnlockEvent : " + eventMainName);
            // Sets the quest field that IsEventUnlocked reads. This does not change the quest's
            // state.
            DialogueLua.SetQuestField (eventMainName, "IsEventUnlocked", true);
        }

        /// <summary>
        /// 現在のQuestか確認
        /// </summary>
        public bool IsCurQuest(string questMainName)
        {
            // This is an exact comparison against the same CurQuestMainName variable that
            // IsJustEventEntryDone relies on.
            return string.Equals (questMainName, DialogueLua.GetVariable ("CurQuestMainName").AsString);
        }

        /// <summary>
        /// 現在終わったばかりのQuestEntryか確認
        /// </summary>
        public bool IsLastCompletedQuestEntry(string questMainName, double entryNum)
        {
            Debug.Log ("IsLastCompletedQuestEntry");
            Debug.LogFormat ("questMainName : {0}, entryNum : {1}", questMainName, entryNum);
            // The full name is expected to hold a main name and an entry number, which
            // EventDetailInfo separates into MainName and EntryNum below.
            string lastCompletedQuestFullName = DialogueLua.GetVariable("LastCompletedQuestFullName").AsString;
            Debug.Log ("LastCompletedQuestFullName : " + lastCompletedQuestFullName);
            // An empty or unset value returns false before any parsing is attempted.
            if (string.IsNullOrEmpty (lastCompletedQuestFullName)) {
                Debug.Log ("lastCompletedQuestFullName is nulll or empty");
                return false;
            }
                

            var eventDetailInfo = new EventDetailInfo (lastCompletedQuestFullName);

            // Both parts must match. A quest with the same main name but a different entry number
            // gives false.
            return string.Equals (eventDetailInfo.MainName, questMainName) && eventDetailInfo.EntryNum == entryNum;
        }

        /// <summary>
        /// (Luaから使用) : EndingをTh回以上見たかどうかを確認
        /// </summary>
        public bool HaveSeenEndingMoreThan(double times)
        {
            Debug.Log ("[HaveSeenEndingMoreThan]");
            // The count is truncated before it is passed on, so 1.9 is checked as 1.
            return MMTools.HaveSeenEndingMoreThan ((int)times);
        }

        /// <summary>
        /// 'App評価'したかどうかを確認
        /// </summary>
        public bool DidRateApp()
        {
            // The flag is read each time from the persistent GameDataEditor user-info item,
            // identified by its generated key.
            var userInfoNonDeletableData = new GDEUserInfo_NonDeletableData (GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);

            return userInfoNonDeletableData.didRateApp;
        }

        /// <summary>
        /// 解放イラストをアンロック
        /// </summary>
        public void UnlockIllust(string illustID)
        {
            Debug.Log ("illustID : " + illustID);

            // The unlock itself is left to whichever handler receives the published command.
            var cmd = new UnlockIllustCommand();

            cmd.IllustID = illustID;

            this.Publish (cmd);
        }

        /// <summary>
        /// チュートリアル表示
        /// </summary>
        public void ShowTutorial(string category)
        {
            //엔딩2번 이상 본 유저는 튜토리얼을 못보도록
            if (MMTools.HaveSeenEndingMoreThan(1))
                return;


            // Reached only when the ending check above did not return early. A blocked call
            // therefore logs nothing.
            Debug.Log ("ShowTutorial : " + category);

            // The command is not published here. It is wrapped in an action tagged Tutorial and
            // added to the normal-status action queue, and it is published only when that action
            // runs.
            var cmd = new OpenTutorialCommand ();
            cmd.Category = category;

            var naInfo = new NormalStatusActionInfo (){ 
                NormalStatusActionType = NormalStatusActionType.Tutorial,
                Action = () => this.Publish(cmd)
            };

            this.Publish (new AddActionToNormalStatusActionCommand () {
                NormalStatusActionInfo = naInfo
            });
        }


        /// <summary>
        /// 테스트 모드인지 확인 합니다.
        /// </summary>
        /// <returns><c>true</c> if this instance is test mode; otherwise, <c>false</c>.</returns>
        public bool IsTestMode()
        {
            // This is a constant, so Lua conditions that depend on IsTestMode always take the
            // false branch.
            return false;
        }
    }
}

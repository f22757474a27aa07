/*
 * Tracks which direction event and entry the direction manager view model is running, and keeps
 * that in step with conversation events and save data. Direction conversations complete the
 * current entry on CompleteEvent and settle it on PostEnd. A save-ready event stores the current
 * direction's full name in a Dialogue System Lua variable, and a load-completed event reads that
 * name back and refreshes from it. Refresh always resets first and then adopts the given info only
 * when its event is Active, so after a refresh CurDirectionInfo is either null or an Active event
 * at entry 0.
 */
using System;
using PixelCrushers.DialogueSystem;
using UniRx;
using uFrame.MVVM;

namespace Welravia
{
    public class DirectionManagerController : DirectionManagerControllerBase
    {
        public DirectionManagerController () { }

        public override void Setup () {
            base.Setup ();
            
            // DisposeWith ties every subscription here to the DirectionManager view model's
            // lifetime. Only the CompleteEvent state of Direction conversations triggers
            // completion, so Quest conversations pass through.
            OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.CompleteEvent && a.ConversationType == ConversationType.Direction).Subscribe(_ =>
            {
                ConversationManager.DirectionManager.ExecuteCompleteDirection();
            }).DisposeWith(ConversationManager.DirectionManager);
            
            OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.PostEnd && a.ConversationType == ConversationType.Direction).Subscribe(_ =>
            {
                OnDirectionPostEnd();
            }).DisposeWith(ConversationManager.DirectionManager);
            
            OnEvent<LoadDSDataEvent>().Where(a => a.State == EventState.Completed).Subscribe(_ =>
            {
                OnLoadGameDataCompleted();
            }).DisposeWith(ConversationManager.DirectionManager);
            
            OnEvent<SaveDSDataEvent>().Where(a => a.State == EventState.Ready).Subscribe(_ =>
            {
                OnSaveGameDataReady();
            }).DisposeWith(ConversationManager.DirectionManager);
            
            // The command's Argument goes to the view model's RefreshDirection command unchanged,
            // including a null argument.
            OnEvent<RefreshDirectionCommand>().Subscribe(a =>
            {
                ConversationManager.DirectionManager.ExecuteRefreshDirection(a.Argument);
            }).DisposeWith(ConversationManager.DirectionManager);
        }

        public override void SetupDirection (DirectionManagerViewModel directionManager, EventDetailInfo directionInfo) {
            base.SetupDirection (directionManager, directionInfo);
            
            UnityEngine.Debug.Log("SetupDirection");

            // Entry number 1 replaces the held info with the incoming object. Any later entry
            // keeps the held object and only moves its entry number, so CurDirectionInfo must
            // already be set. For example, entries 1, 2 and 3 of one direction all work on the
            // object stored at entry 1.
            if (directionInfo.EntryNum == 1)
            {
                directionManager.CurDirectionInfo = directionInfo;
            }
            else
            {
                directionManager.CurDirectionInfo.SetEntryNum(directionInfo.EntryNum);
            }
            
            // The entry is marked Active on the held object rather than on directionInfo, and the
            // two differ for entries after 1.
            directionManager.CurDirectionInfo.SetEventEntryState(directionInfo.EntryNum, QuestState.Active, true);
        }

        public override void CompleteDirection (DirectionManagerViewModel directionManager) {
            base.CompleteDirection (directionManager);
            
            UnityEngine.Debug.Log("CompleteDirection");
        
            var directionInfo = directionManager.CurDirectionInfo;

            UnityEngine.Debug.LogFormat("stoneNum : {0}, stoneSize : {1}, type : {2}", directionInfo.EntryNum, directionInfo.EntrySize, directionInfo.EventProgressType.ToString());
            
            // The finished direction's names are stored as Dialogue System Lua variables before
            // its entry state changes.
            DialogueLua.SetVariable("LastCompletedDirectionMainName", directionManager.CurDirectionInfo.MainName);
            DialogueLua.SetVariable("LastCompletedDirectionFullName", directionManager.CurDirectionInfo.FullName);

            // Loop directions return the entry to Unassigned instead of Success, so a looping
            // entry never stays completed.
            if (directionInfo.EventProgressType == EventProgressType.Loop)
            {
                directionInfo.SetEventEntryState(directionInfo.EntryNum, QuestState.Unassigned, true);
            }
            else
            {
                directionInfo.SetEventEntryState(directionInfo.EntryNum, QuestState.Success, true);
            }
        }

        public override void ResetDirection (DirectionManagerViewModel directionManager) {
            base.ResetDirection (directionManager);
            
            UnityEngine.Debug.Log("[ResetDirection]");
            
            directionManager.CurDirectionInfo = null;
        }

        public override void RefreshDirection (DirectionManagerViewModel directionManager, EventDetailInfo directionDetailInfo) {
            base.RefreshDirection (directionManager, directionDetailInfo);
            
            // Resetting first clears CurDirectionInfo, so a null argument or an event that is not
            // Active leaves no current direction.
            directionManager.ExecuteResetDirection();

            if (directionDetailInfo != null && directionDetailInfo.GetEventState() == QuestState.Active)
            {
                directionManager.CurDirectionInfo = directionDetailInfo;
                // The adopted info restarts at entry 0, the same value OnDirectionPostEnd sets for
                // an unfinished direction.
                directionManager.CurDirectionInfo.SetEntryNum(0);
            }
        }

        private void OnSaveGameDataReady()
        {
            var curDirectionInfo = ConversationManager.DirectionManager.CurDirectionInfo;
            // Runs while the save is being prepared, so this Lua variable carries the current
            // direction's full name into the save, or an empty string when no direction is held.
            DialogueLua.SetVariable("LastSavedDirectionFullName", curDirectionInfo == null ? string.Empty : curDirectionInfo.FullName);
        }

        private void OnLoadGameDataCompleted()
        {
            var result = DialogueLua.GetVariable("LastSavedDirectionFullName");
            string lastSavedDirectionFullName = result.AsString;

            EventDetailInfo eventArgument = null;
            // An empty, null or nil name yields a null argument, which the refresh turns into a
            // plain reset. Otherwise a new EventDetailInfo is built from the full name alone.
            if (!MMTools.IsNullOrEmptyOrNil(lastSavedDirectionFullName))
            {
                eventArgument = new EventDetailInfo(lastSavedDirectionFullName);
            }
            
            ConversationManager.DirectionManager.ExecuteRefreshDirection(eventArgument);
        }

        private void OnResetGameData()
        {
            ConversationManager.DirectionManager.ExecuteResetDirection();
        }
        
        private void OnDirectionPostEnd()
        {
            // After a direction conversation ends, an unfinished direction stays held with its
            // entry number set to 0, and a completed one is dropped. CurDirectionInfo must be
            // non-null here.
            if (!ConversationManager.DirectionManager.CurDirectionInfo.IsCompleted())
            {
                ConversationManager.DirectionManager.CurDirectionInfo.SetEntryNum(0);
            }
            else
            {
                ConversationManager.DirectionManager.CurDirectionInfo = null;
            }
        }
    }
}

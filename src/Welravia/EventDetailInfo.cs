/*
 * Wraps one Dialogue System quest, named by a key such as "Quest_5_2", so the game can read and
 * change the quest's state, its numbered entries and its custom Lua fields. Setup splits the key
 * and loads the progress type and entry count, and the other members depend on the MainName and
 * EntrySize it sets. Every quest call uses MainName, so all entries of one event share state,
 * while EntryNum and FullName only label one entry. Entry successes are also kept in a
 * comma-separated Lua field that entry resets leave alone.
 */
namespace Welravia
{
    using PixelCrushers.DialogueSystem;
    using System;
    using System.Linq;

    public class EventDetailInfo : EventDetailInfoBase
    {
        #region Basic

        public EventDetailInfo()
            : base()
        {
        }

        public EventDetailInfo(string questName)
            : base()
        {
            Setup(questName);
        }

        /// <summary>
        /// For "Quest_05_2" this gives EventNum 5, EntryNum 2, MainName "Quest_5" and FullName
        /// "Quest_5_2"; for "Quest_5" EntryNum defaults to 0 and FullName is "Quest_5_0".
        /// Non-numeric parts make Int32.Parse throw FormatException.
        /// </summary>
        public void Setup(string questName)
        {
            var subString = questName.Split('_');
            this.EventType = MMTools.ConvertStringToEnum<EventType>(subString[0]);
            this.EventNum = Int32.Parse(subString[1]);
            this.EntryNum = subString.Length > 2 ? Int32.Parse(subString[2]) : 0;
            this.MainName = subString[0] + "_" + EventNum;
            this.FullName = MainName + "_" + EntryNum;

            var progressType = DialogueLua.GetQuestField(MainName, "EventProgressType").AsString;
            // When the quest has no usable EventProgressType field, the event is treated as
            // Linear.
            this.EventProgressType = MMTools.IsNullOrEmptyOrNil(progressType) ? EventProgressType.Linear : MMTools.ConvertStringToEnum<EventProgressType>(progressType);
            // Entries are numbered 1 through EntrySize everywhere in this class.
            this.EntrySize = QuestLog.GetQuestEntryCount(MainName);
        }

        #endregion Basic

        #region Check

        /// <summary>
        /// Linear events need every entry at Success, so one with no entries counts as complete;
        /// Optional events need only their last entry, number EntrySize, at Success; any other
        /// progress type never completes.
        /// </summary>
        public bool IsCompleted()
        {
            if (EventProgressType == EventProgressType.Linear)
                return GetCompletedEntryCount() == EntrySize;
            else if (EventProgressType == EventProgressType.Optional)
                return GetEventEntryState(EntrySize) == PixelCrushers.DialogueSystem.QuestState.Success;
            else
                return false;
        }

        public bool IsEventCompletedAtLeastOnce()
        {
            return DialogueLua.GetQuestField(MainName, "IsCompletedAtLeastOnce").AsBool;
        }

        public bool IsEntryCompletedAtLeastOnce(int entryNum)
        {
            var completedList = DialogueLua.GetQuestField(MainName, "EntryCompletedAtLeastOnceList").AsString;

            if (string.IsNullOrEmpty(completedList))
                return false;

            // Whole tokens are compared, so with the list "12,3" entry 1 is not found but entry 3
            // is.
            var subString = completedList.Split(',');

            return subString.Contains(entryNum.ToString());
        }

        public bool IsEndingEvent()
        {
            // Only the event key is compared, so any entry of that event counts as the ending.
            return string.Equals(MainName, "Quest_63");
        }

        public bool IsIAPEvent()
        {
            return DialogueLua.GetQuestField(MainName, "IsIAPEvent").AsBool;
        }

        public bool IsEventUnlocked()
        {
            return DialogueLua.GetQuestField(MainName, "IsEventUnlocked").AsBool;
        }

        public bool HasEntry()
        {
            return EntrySize > 0;
        }

        #endregion Check

        #region Set

        public void SetEntryNum(int entryNum)
        {
            this.EntryNum = entryNum;
            this.FullName = MainName + "_" + EntryNum;
        }

        /// <summary>
        /// For Unassigned or Success the same state can be pushed to every entry; any other state
        /// changes only the quest itself.
        /// </summary>
        public void SetEventState(PixelCrushers.DialogueSystem.QuestState questState, bool applyToEntryState = false)
        {
            QuestLog.SetQuestState(MainName, questState);

            if (questState == PixelCrushers.DialogueSystem.QuestState.Unassigned)
            {
                if (applyToEntryState)
                {
                    // Resets go straight through QuestLog, so the completed-at-least-once list
                    // keeps its numbers.
                    for (int i = 1; i <= EntrySize; i++)
                        QuestLog.SetQuestEntryState(MainName, i, questState);
                }
            }
            else if (questState == PixelCrushers.DialogueSystem.QuestState.Success)
            {
                if (applyToEntryState)
                {
                    // Going through SetEventEntryState also records each entry as completed at
                    // least once; applyToEventState stays false, so this method is not re-entered.
                    for (int i = 1; i <= EntrySize; i++)
                        SetEventEntryState(i, questState);
                }

                DialogueLua.SetQuestField(MainName, "IsCompletedAtLeastOnce", true);
            }
        }

        public void SetEventEntryState(int entryNum, PixelCrushers.DialogueSystem.QuestState questState, bool applyToEventState = false)
        {
            QuestLog.SetQuestEntryState(MainName, entryNum, questState);

            if (questState == PixelCrushers.DialogueSystem.QuestState.Success)
            {
                // Adds the entry number unless it is already listed: with "1,3", entry 2 gives
                // "1,3,2" and entry 3 leaves it unchanged.
                var completedList = DialogueLua.GetQuestField(MainName, "EntryCompletedAtLeastOnceList").AsString;

                if (MMTools.IsNullOrEmptyOrNil(completedList))
                    completedList = entryNum.ToString();
                else
                {
                    var subString = completedList.Split(',');

                    if (!subString.Contains(entryNum.ToString()))
                        completedList = completedList + "," + entryNum;
                }

                DialogueLua.SetQuestField(MainName, "EntryCompletedAtLeastOnceList", completedList);
            }

            if (applyToEventState)
            {
                // Derives the event state from its entries: Unassigned when no entry is Success
                // and this entry was reset, Success when IsCompleted holds, else Active. These
                // calls leave applyToEntryState false, so entries are not rewritten.
                if (GetCompletedEntryCount() == 0 && questState == PixelCrushers.DialogueSystem.QuestState.Unassigned)
                    SetEventState(PixelCrushers.DialogueSystem.QuestState.Unassigned);
                else if (IsCompleted())
                    SetEventState(PixelCrushers.DialogueSystem.QuestState.Success);
                else
                    SetEventState(PixelCrushers.DialogueSystem.QuestState.Active);
            }
        }

        #endregion Set

        #region Get

        public PixelCrushers.DialogueSystem.QuestState GetEventState()
        {
            return QuestLog.GetQuestState(MainName);
        }

        public PixelCrushers.DialogueSystem.QuestState GetEventEntryState(int entryNum)
        {
            return QuestLog.GetQuestEntryState(MainName, entryNum);
        }

        /// <summary>
        /// Counts entries at Success but stops at once when entry 1 is Unassigned: Success, Active,
        /// Success gives 2, while Unassigned, Success gives 0.
        /// </summary>
        public int GetCompletedEntryCount()
        {
            int result = 0;

            for (int i = 1; i <= EntrySize; i++)
            {
                if (i == 1 && GetEventEntryState(i) == PixelCrushers.DialogueSystem.QuestState.Unassigned)
                    break;

                if (GetEventEntryState(i) == PixelCrushers.DialogueSystem.QuestState.Success)
                    result++;
            }

            return result;
        }

        public int GetCompletedEntryAtLeastOnceCount()
        {
            var completedList = DialogueLua.GetQuestField(MainName, "EntryCompletedAtLeastOnceList").AsString;

            if (MMTools.IsNullOrEmptyOrNil(completedList))
                return 0;

            // The result is the number of stored tokens, so "1,3,2" gives 3 whatever the entries'
            // current states are.
            var subString = completedList.Split(',');

            return subString.Length;
        }

        public float GetProgressByCompletedEntry()
        {
            // Percentage of entries now at Success: 2 of 4 gives 50, and with EntrySize 0 the
            // float division gives NaN.
            return (float)GetCompletedEntryCount() / (float)EntrySize * 100;
        }

        public float GetProgressByCompletedEntryAtLeastOnceCount()
        {
            return (float)GetCompletedEntryAtLeastOnceCount() / (float)EntrySize * 100;
        }

        public PixelCrushers.DialogueSystem.Lua.Result GetField(string fieldName)
        {
            return DialogueLua.GetQuestField(MainName, fieldName);
        }

        #endregion Get

        #region ETC

        public void SetField(string fieldName, object value)
        {
            DialogueLua.SetQuestField(MainName, fieldName, value);
        }

        /// <summary>
        /// Returns the lowest Unassigned entry number, or 0 when no entry is Unassigned.
        /// </summary>
        public int GetFirstUnassignedEntryNum()
        {
            int result = 0;

            for (int i = 1; i <= EntrySize; i++)
            {
                if (GetEventEntryState(i) == PixelCrushers.DialogueSystem.QuestState.Unassigned)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        public int GetLastSuccessEntryNum()
        {
            int result = 0;

            // Scanning downward makes the first match the highest Success entry; 0 means none
            // succeeded.
            for (int i = EntrySize; i >= 1; i--)
            {
                if (GetEventEntryState(i) == PixelCrushers.DialogueSystem.QuestState.Success)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        public void ResetEntryCompletedAtLeastOnceList()
        {
            // IsEntryCompletedAtLeastOnce then returns false for every entry until a new success
            // is recorded.
            DialogueLua.SetQuestField(MainName, "EntryCompletedAtLeastOnceList", string.Empty);
        }

        #endregion ETC
    }
}

// Stand-in for PixelCrushers.DialogueSystem.QuestLog and QuestState: quest and quest-entry states kept in the
// Lua Item table's "State" and "Entry n State" fields, as the Dialogue System stores them.
namespace PixelCrushers.DialogueSystem
{
    /// <summary>
    /// Only three states exist in this stub; the Dialogue System's QuestState also has Failure,
    /// Abandoned and others, so "failure" read from Lua becomes Unassigned here.
    /// </summary>
    public enum QuestState { Unassigned = 0, Active = 1, Success = 2 }

    public static class QuestLog
    {
        public static QuestState StringToState(string s)
        {
            switch (s)
            {
                case "active": return QuestState.Active;
                case "success":
                case "done": return QuestState.Success;
                default: return QuestState.Unassigned;
            }
        }

        public static string StateToString(QuestState state)
        {
            switch (state)
            {
                case QuestState.Active: return "active";
                case QuestState.Success: return "success";
                default: return "unassigned";
            }
        }

        public static QuestState GetQuestState(string questName)
        {
            return StringToState(DialogueLua.GetQuestField(questName, "State").AsString);
        }

        public static void SetQuestState(string questName, QuestState state)
        {
            DialogueLua.SetQuestField(questName, "State", StateToString(state));
        }

        public static bool IsQuestUnassigned(string questName) { return GetQuestState(questName) == QuestState.Unassigned; }
        public static bool IsQuestActive(string questName) { return GetQuestState(questName) == QuestState.Active; }
        public static bool IsQuestSuccessful(string questName) { return GetQuestState(questName) == QuestState.Success; }

        public static int GetQuestEntryCount(string questName)
        {
            return DialogueLua.GetQuestField(questName, "Entry Count").AsInt;
        }

        public static QuestState GetQuestEntryState(string questName, int entryNumber)
        {
            return StringToState(DialogueLua.GetQuestField(questName, "Entry " + entryNumber + " State").AsString);
        }

        public static void SetQuestEntryState(string questName, int entryNumber, QuestState state)
        {
            DialogueLua.SetQuestField(questName, "Entry " + entryNumber + " State", StateToString(state));
        }
    }
}

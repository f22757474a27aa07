/*
 * Dialogue System save helpers. GetCustomSaveData is handed to PersistentDataManager, which appends
 * the Lua it returns to every save: the Dialogue System saves quest states but not the other quest
 * fields, so the quest fields the game changes while playing (unlocks, completion marks, where a
 * quest was left) and the locations' IsUnlocked field are written here as Lua assignments, and
 * ApplySaveData runs them again with the rest of the save. ApplySaveData reads the save file that
 * older versions kept at /Resources/Data/SaveData.txt under the documents folder.
 */
using System.Text;
using PixelCrushers.DialogueSystem;

public static class DSTools
{
    private static readonly string[] _boolQuestFields = { "IsEventUnlocked", "IsCompletedAtLeastOnce" };

    private static readonly string[] _stringQuestFields =
    {
        "EntryCompletedAtLeastOnceList", "LastSceneName", "LastPlayerCharacter", "LastPlayerPosition",
        "LastEventMusicPlayPoint", "LastFellowName", "LastEventFullNameJustCompleted"
    };

    /// <summary>
    /// Lua such as Item["Quest_1"].IsEventUnlocked = true; Item["Quest_1"].LastSceneName = "Opera";
    /// for every item of the master database; string fields that are empty or nil are left out.
    /// </summary>
    public static string GetCustomSaveData()
    {
        var database = DialogueManager.MasterDatabase;
        if (database == null)
            return string.Empty;

        var sb = new StringBuilder();
        for (int i = 0; i < database.items.Count; i++)
        {
            string questName = database.items[i].Name;
            string tableIndex = ToTableIndex(questName);

            for (int f = 0; f < _boolQuestFields.Length; f++)
            {
                bool value = DialogueLua.GetQuestField(questName, _boolQuestFields[f]).AsBool;
                sb.AppendFormat("Item[\"{0}\"].{1} = {2}; ", tableIndex, _boolQuestFields[f], value ? "true" : "false");
            }

            for (int f = 0; f < _stringQuestFields.Length; f++)
            {
                string value = DialogueLua.GetQuestField(questName, _stringQuestFields[f]).AsString;
                if (MMTools.IsNullOrEmptyOrNil(value))
                    continue;

                sb.AppendFormat("Item[\"{0}\"].{1} = \"{2}\"; ", tableIndex, _stringQuestFields[f], ToLuaString(value));
            }
        }

        for (int i = 0; i < database.locations.Count; i++)
        {
            if (!database.locations[i].FieldExists("IsUnlocked"))
                continue;

            string locationName = database.locations[i].Name;
            bool isUnlocked = DialogueLua.GetLocationField(locationName, "IsUnlocked").AsBool;
            sb.AppendFormat("Location[\"{0}\"].IsUnlocked = {1}; ", ToTableIndex(locationName), isUnlocked ? "true" : "false");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Applies the save kept in the old save file; does nothing when the file is missing or empty.
    /// </summary>
    public static void ApplySaveData()
    {
        string saveData;
        MMTools.LoadTextFromFile(ResourceManager.SAVE_FILE_PATH, ResourceManager.SAVE_FILE_NAME, out saveData);

        if (!string.IsNullOrEmpty(saveData))
            PersistentDataManager.ApplySaveData(saveData);
    }

    /// <summary>
    /// The Dialogue System's Lua table key for a name: spaces and hyphens become underscores.
    /// </summary>
    private static string ToTableIndex(string name)
    {
        return name.Replace(' ', '_').Replace('-', '_');
    }

    private static string ToLuaString(string value)
    {
        return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r");
    }
}

// Stand-in for PixelCrushers.DialogueSystem.PersistentDataManager: saves the Lua state as Lua code (the whole
// Variable table, every actor's fields, each quest's State and "Entry n State" fields, like the Dialogue System's
// default settings) plus the game's custom save data, and applies such a save by resetting the database and running it.
using System.Globalization;
using System.Text;
using MoonSharp.Interpreter;

namespace PixelCrushers.DialogueSystem
{
    public delegate string GetCustomSaveDataDelegate();

    public static class PersistentDataManager
    {
        public static GetCustomSaveDataDelegate GetCustomSaveData = null;

        public static string GetSaveData()
        {
            if (DialogueManager.MasterDatabase == null) return string.Empty;   // loads the database and its Lua tables first
            var sb = new StringBuilder();
            sb.Append("Variable=");
            AppendTable(sb, DialogueLua.GetTable("Variable"));
            sb.Append("; ");
            foreach (var pair in DialogueLua.GetTable("Actor").Pairs)
            {
                sb.Append("Actor[").Append(Key(pair.Key)).Append("]=");
                AppendValue(sb, pair.Value);
                sb.Append("; ");
            }
            foreach (var pair in DialogueLua.GetTable("Item").Pairs)
            {
                if (pair.Value.Type != DataType.Table) continue;
                var item = "Item[" + Key(pair.Key) + "]";
                sb.Append(item).Append("=").Append(item).Append(" or {}; ");
                foreach (var field in pair.Value.Table.Pairs)
                {
                    var name = field.Key.Type == DataType.String ? field.Key.String : string.Empty;
                    if (name != "State" && !(name.StartsWith("Entry_") && name.EndsWith("_State"))) continue;
                    sb.Append(item).Append("[").Append(Key(field.Key)).Append("]=");
                    AppendValue(sb, field.Value);
                    sb.Append("; ");
                }
            }
            if (GetCustomSaveData != null) sb.Append(GetCustomSaveData());
            return sb.ToString();
        }

        /// <summary>
        /// Unlike the Dialogue System's ApplySaveData, this only resets the database and runs the
        /// saved Lua; it sends no OnApplyPersistentData message to objects in the scene.
        /// </summary>
        public static void ApplySaveData(string saveData, DatabaseResetOptions databaseResetOptions = DatabaseResetOptions.KeepAllLoaded)
        {
            if (string.IsNullOrEmpty(saveData)) return;
            DialogueManager.ResetDatabase(databaseResetOptions);
            Lua.Run(saveData);
        }

        static string Key(DynValue key)
        {
            return key.Type == DataType.Number ? Lua.NumberToString(key.Number) : Quote(key.CastToString());
        }

        static void AppendTable(StringBuilder sb, Table table)
        {
            sb.Append("{");
            foreach (var pair in table.Pairs)
            {
                if (pair.Value.Type == DataType.Function || pair.Value.Type == DataType.ClrFunction) continue;
                sb.Append("[").Append(Key(pair.Key)).Append("]=");
                AppendValue(sb, pair.Value);
                sb.Append(", ");
            }
            sb.Append("}");
        }

        static void AppendValue(StringBuilder sb, DynValue value)
        {
            switch (value.Type)
            {
                case DataType.String: sb.Append(Quote(value.String)); break;
                case DataType.Number: sb.Append(value.Number.ToString("R", CultureInfo.InvariantCulture)); break;
                case DataType.Boolean: sb.Append(value.Boolean ? "true" : "false"); break;
                case DataType.Table: AppendTable(sb, value.Table); break;
                default: sb.Append("nil"); break;
            }
        }

        static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
        }
    }
}

// Stand-in for PixelCrushers.DialogueSystem.DialogueLua: the Variable, Actor, Item (= Quest) and Location Lua
// tables built from the database, and the field accessors the game uses. Keys go through StringToTableIndex.
using System;
using System.Globalization;
using System.Text;
using MoonSharp.Interpreter;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueLua
    {
        /// <summary>A name as a Lua table key: spaces, hyphens and other punctuation become underscores.</summary>
        public static string StringToTableIndex(string s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            var sb = new StringBuilder(s.Length);
            foreach (var c in s) sb.Append(" -\"'()[]{}.,:;!?#/\\".IndexOf(c) >= 0 ? '_' : c);
            return sb.ToString();
        }

        /// <summary>Creates empty Variable/Actor/Item/Location tables (Quest is the Item table).</summary>
        public static void InitializeChatMapperVariables()
        {
            var g = Lua.Environment.Globals;
            var script = Lua.Environment;
            g["Variable"] = new Table(script);
            g["Actor"] = new Table(script);
            var items = new Table(script);
            g["Item"] = items;
            g["Quest"] = items;
            g["Location"] = new Table(script);
        }

        /// <summary>Adds the database's records to the Lua tables (records already there are kept).</summary>
        public static void AddChatMapperVariables(DialogueDatabase database)
        {
            if (database == null) return;
            if (!(Lua.Environment.Globals.Get("Variable").Type == DataType.Table)) InitializeChatMapperVariables();
            foreach (var v in database.variables)
            {
                var key = StringToTableIndex(v.Name);
                var table = GetTable("Variable");
                if (table.Get(key).IsNil()) table[key] = FieldToLua(Field.Lookup(v.fields, "Initial Value"));
            }
            foreach (var a in database.actors) AddAsset("Actor", a);
            foreach (var a in database.items) AddAsset("Item", a);
            foreach (var a in database.locations) AddAsset("Location", a);
        }

        static void AddAsset(string tableName, Asset asset)
        {
            var table = GetTable(tableName);
            var key = StringToTableIndex(asset.Name);
            if (string.IsNullOrEmpty(key) || !table.Get(key).IsNil()) return;
            var row = new Table(Lua.Environment);
            foreach (var f in asset.fields) row[StringToTableIndex(f.title)] = FieldToLua(f);
            table[key] = row;
        }

        static DynValue FieldToLua(Field f)
        {
            if (f == null) return DynValue.Nil;
            double d;
            if (f.type == FieldType.Number)
                return DynValue.NewNumber(double.TryParse(f.value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0);
            if (f.type == FieldType.Boolean) return DynValue.NewBoolean(string.Equals(f.value, "true", StringComparison.OrdinalIgnoreCase));
            return DynValue.NewString(f.value ?? string.Empty);
        }

        internal static Table GetTable(string tableName)
        {
            var t = Lua.Environment.Globals.Get(tableName);
            if (t.Type != DataType.Table) { InitializeChatMapperVariables(); t = Lua.Environment.Globals.Get(tableName); }
            return t.Table;
        }

        public static Lua.Result GetVariable(string variable)
        {
            return new Lua.Result(GetTable("Variable").Get(StringToTableIndex(variable)));
        }

        public static void SetVariable(string variable, object value)
        {
            GetTable("Variable")[StringToTableIndex(variable)] = Lua.ToLua(value);
        }

        public static Lua.Result GetTableField(string tableName, string element, string field)
        {
            var row = GetTable(tableName).Get(StringToTableIndex(element));
            return row.Type == DataType.Table ? new Lua.Result(row.Table.Get(StringToTableIndex(field))) : Lua.NoResult;
        }

        public static void SetTableField(string tableName, string element, string field, object value)
        {
            var table = GetTable(tableName);
            var key = StringToTableIndex(element);
            var row = table.Get(key);
            if (row.Type != DataType.Table) { row = DynValue.NewTable(Lua.Environment); table[key] = row; }
            row.Table[StringToTableIndex(field)] = Lua.ToLua(value);
        }

        static Lua.Result GetLocalizedTableField(string tableName, string element, string field)
        {
            if (!string.IsNullOrEmpty(Localization.Language))
            {
                var localized = GetTableField(tableName, element, field + " " + Localization.Language);
                if (!localized.IsNull && !string.IsNullOrEmpty(localized.AsString)) return localized;
            }
            return GetTableField(tableName, element, field);
        }

        public static Lua.Result GetActorField(string actor, string field) { return GetTableField("Actor", actor, field); }
        public static void SetActorField(string actor, string field, object value) { SetTableField("Actor", actor, field, value); }
        public static Lua.Result GetQuestField(string quest, string field) { return GetTableField("Item", quest, field); }
        public static void SetQuestField(string quest, string field, object value) { SetTableField("Item", quest, field, value); }
        public static Lua.Result GetLocalizedQuestField(string quest, string field) { return GetLocalizedTableField("Item", quest, field); }
        public static Lua.Result GetLocationField(string location, string field) { return GetTableField("Location", location, field); }
        public static void SetLocationField(string location, string field, object value) { SetTableField("Location", location, field, value); }
    }
}

// Stand-in for the Dialogue System's DialogueDatabase asset (actors, items/quests, locations, variables,
// conversations with dialogue entries and links). The data is read from a plain JSON file (see FromJson).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace PixelCrushers.DialogueSystem
{
    public class DialogueDatabase : UnityEngine.ScriptableObject
    {
        public List<Actor> actors = new List<Actor>();
        public List<Item> items = new List<Item>();
        public List<Location> locations = new List<Location>();
        public List<Variable> variables = new List<Variable>();
        public List<Conversation> conversations = new List<Conversation>();

        public Actor GetActor(int id) { return actors.Find(a => a.id == id); }
        public Actor GetActor(string actorName) { return Find(actors, actorName); }
        public Item GetItem(string itemName) { return Find(items, itemName); }
        public Location GetLocation(string locationName) { return Find(locations, locationName); }
        public Conversation GetConversation(int id) { return conversations.Find(c => c.id == id); }
        public Conversation GetConversation(string title)
        {
            return string.IsNullOrEmpty(title) ? null : conversations.Find(c => string.Equals(c.Title, title));
        }

        public DialogueEntry GetDialogueEntry(Link link)
        {
            if (link == null) return null;
            var conversation = GetConversation(link.destinationConversationID);
            return conversation != null ? conversation.GetDialogueEntry(link.destinationDialogueID) : null;
        }

        static T Find<T>(List<T> list, string name) where T : Asset
        {
            return string.IsNullOrEmpty(name) ? null : list.Find(a => string.Equals(a.Name, name));
        }

        /// <summary>Adds the other database's assets that this one doesn't have yet (the master database merge).</summary>
        public void Add(DialogueDatabase other)
        {
            if (other == null) return;
            foreach (var a in other.actors) if (GetActor(a.Name) == null) actors.Add(a);
            foreach (var a in other.items) if (GetItem(a.Name) == null) items.Add(a);
            foreach (var a in other.locations) if (GetLocation(a.Name) == null) locations.Add(a);
            foreach (var a in other.variables) if (variables.Find(v => v.Name == a.Name) == null) variables.Add(a);
            foreach (var c in other.conversations) if (GetConversation(c.id) == null) conversations.Add(c);
        }

        public void Remove(DialogueDatabase other)
        {
            if (other == null) return;
            actors.RemoveAll(other.actors.Contains);
            items.RemoveAll(other.items.Contains);
            locations.RemoveAll(other.locations.Contains);
            variables.RemoveAll(other.variables.Contains);
            conversations.RemoveAll(other.conversations.Contains);
        }

        /// <summary>
        /// Reads the stand-in's database file:
        /// { "actors"|"items"|"locations": [ { "id": 1, "fields": { "Name": "Player", "IsPlayer": true, ... } } ],
        ///   "variables": { "Name": initialValue, ... },
        ///   "conversations": [ { "id": 1, "title": "...", "actorID": 1, "conversantID": 2, "fields": {...},
        ///     "entries": [ { "id": 0, "title": "START", "actorID": 1, "conversantID": 2, "dialogueText": "", "menuText": "",
        ///       "sequence": "", "conditions": "", "script": "", "isGroup": false, "fields": {...},
        ///       "links": [ 1, { "conversationID": 2, "dialogueID": 0 } ] } ] } ] }
        /// Field values keep their JSON kind (string = Text, number = Number, true/false = Boolean).
        /// </summary>
        public static DialogueDatabase FromJson(string json)
        {
            var db = new DialogueDatabase();
            db.name = "DialogueDatabase";
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                var root = doc.RootElement;
                JsonElement e;
                if (root.TryGetProperty("actors", out e)) foreach (var a in e.EnumerateArray()) db.actors.Add(ReadAsset(new Actor(), a));
                if (root.TryGetProperty("items", out e)) foreach (var a in e.EnumerateArray()) db.items.Add(ReadAsset(new Item(), a));
                if (root.TryGetProperty("locations", out e)) foreach (var a in e.EnumerateArray()) db.locations.Add(ReadAsset(new Location(), a));
                if (root.TryGetProperty("variables", out e))
                {
                    int id = 1;
                    foreach (var p in e.EnumerateObject())
                    {
                        var v = new Variable { id = id++ };
                        v.fields.Add(new Field("Name", p.Name, FieldType.Text));
                        v.fields.Add(ReadField("Initial Value", p.Value));
                        db.variables.Add(v);
                    }
                }
                if (root.TryGetProperty("conversations", out e))
                    foreach (var c in e.EnumerateArray()) db.conversations.Add(ReadConversation(c));
            }
            return db;
        }

        public static DialogueDatabase Load(string path) { return FromJson(File.ReadAllText(path)); }

        static T ReadAsset<T>(T asset, JsonElement e) where T : Asset
        {
            JsonElement v;
            if (e.TryGetProperty("id", out v)) asset.id = v.GetInt32();
            if (e.TryGetProperty("name", out v)) asset.fields.Add(new Field("Name", v.GetString(), FieldType.Text));
            if (e.TryGetProperty("fields", out v)) ReadFields(asset.fields, v);
            return asset;
        }

        static void ReadFields(List<Field> fields, JsonElement obj)
        {
            foreach (var p in obj.EnumerateObject())
            {
                fields.RemoveAll(f => f.title == p.Name);
                fields.Add(ReadField(p.Name, p.Value));
            }
        }

        static Field ReadField(string title, JsonElement v)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.True: return new Field(title, "True", FieldType.Boolean);
                case JsonValueKind.False: return new Field(title, "False", FieldType.Boolean);
                case JsonValueKind.Number: return new Field(title, v.GetDouble().ToString("R", CultureInfo.InvariantCulture), FieldType.Number);
                case JsonValueKind.Null: return new Field(title, string.Empty, FieldType.Text);
                default: return new Field(title, v.ToString(), FieldType.Text);
            }
        }

        static string Str(JsonElement e, string name)
        {
            JsonElement v;
            return e.TryGetProperty(name, out v) && v.ValueKind != JsonValueKind.Null ? v.ToString() : string.Empty;
        }

        static Conversation ReadConversation(JsonElement c)
        {
            var conversation = new Conversation();
            JsonElement v;
            conversation.id = c.GetProperty("id").GetInt32();
            conversation.fields.Add(new Field("Title", Str(c, "title"), FieldType.Text));
            conversation.fields.Add(new Field("Actor", Str(c, "actorID"), FieldType.Number));
            conversation.fields.Add(new Field("Conversant", Str(c, "conversantID"), FieldType.Number));
            if (c.TryGetProperty("fields", out v)) ReadFields(conversation.fields, v);
            if (!c.TryGetProperty("entries", out v)) return conversation;
            foreach (var en in v.EnumerateArray())
            {
                var entry = new DialogueEntry { conversationID = conversation.id, id = en.GetProperty("id").GetInt32() };
                entry.fields.Add(new Field("Title", Str(en, "title"), FieldType.Text));
                entry.fields.Add(new Field("Actor", en.TryGetProperty("actorID", out _) ? Str(en, "actorID") : Str(c, "actorID"), FieldType.Number));
                entry.fields.Add(new Field("Conversant", en.TryGetProperty("conversantID", out _) ? Str(en, "conversantID") : Str(c, "conversantID"), FieldType.Number));
                entry.fields.Add(new Field("Menu Text", Str(en, "menuText"), FieldType.Text));
                entry.fields.Add(new Field("Dialogue Text", Str(en, "dialogueText"), FieldType.Text));
                entry.fields.Add(new Field("Sequence", Str(en, "sequence"), FieldType.Text));
                JsonElement x;
                if (en.TryGetProperty("fields", out x)) ReadFields(entry.fields, x);
                entry.conditionsString = Str(en, "conditions");
                entry.userScript = Str(en, "script");
                // The stub treats only the entry with id 0 as a root and never reads a root flag
                // from the file. In the Dialogue System, isRoot is a stored field of each entry.
                entry.isRoot = entry.id == 0;
                entry.isGroup = en.TryGetProperty("isGroup", out x) && x.ValueKind == JsonValueKind.True;
                if (en.TryGetProperty("links", out x))
                    foreach (var l in x.EnumerateArray())
                    {
                        var link = new Link { originConversationID = conversation.id, originDialogueID = entry.id, destinationConversationID = conversation.id };
                        if (l.ValueKind == JsonValueKind.Number) link.destinationDialogueID = l.GetInt32();
                        else
                        {
                            JsonElement y;
                            if (l.TryGetProperty("conversationID", out y)) link.destinationConversationID = y.GetInt32();
                            link.destinationDialogueID = l.GetProperty("dialogueID").GetInt32();
                        }
                        entry.outgoingLinks.Add(link);
                    }
                conversation.dialogueEntries.Add(entry);
            }
            return conversation;
        }
    }
}

// Stand-in for the Dialogue System's database records: Field, Asset, Actor, Item (quests), Location, Variable,
// Conversation, DialogueEntry and Link, with the field lookups the game reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;

namespace PixelCrushers.DialogueSystem
{
    public enum FieldType { Text, Number, Boolean }

    public class Field
    {
        public string title;
        public string value;
        public FieldType type;

        public Field() { }
        public Field(string title, string value, FieldType type) { this.title = title; this.value = value; this.type = type; }

        public static Field Lookup(List<Field> fields, string title)
        {
            return fields == null || title == null ? null : fields.Find(f => string.Equals(f.title, title));
        }

        public static bool FieldExists(List<Field> fields, string title) { return Lookup(fields, title) != null; }

        public static string LookupValue(List<Field> fields, string title)
        {
            var field = Lookup(fields, title);
            return field != null ? field.value : null;
        }

        /// <summary>The field "title LANGUAGE" for Localization.Language, falling back to the plain field.</summary>
        public static string LookupLocalizedValue(List<Field> fields, string title)
        {
            if (!string.IsNullOrEmpty(Localization.Language))
            {
                var localized = LookupValue(fields, title + " " + Localization.Language);
                if (!string.IsNullOrEmpty(localized)) return localized;
            }
            return LookupValue(fields, title);
        }

        public static int LookupInt(List<Field> fields, string title)
        {
            double d;
            return double.TryParse(LookupValue(fields, title), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
        }

        public static float LookupFloat(List<Field> fields, string title)
        {
            float f;
            return float.TryParse(LookupValue(fields, title), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
        }

        public static bool LookupBool(List<Field> fields, string title)
        {
            return string.Equals(LookupValue(fields, title), "true", StringComparison.OrdinalIgnoreCase);
        }
    }

    public class Asset
    {
        public int id;
        public List<Field> fields = new List<Field>();

        public string Name { get { return Field.LookupValue(fields, "Name"); } }

        public bool FieldExists(string title) { return Field.FieldExists(fields, title); }
        public bool IsFieldAssigned(string title) { return !string.IsNullOrEmpty(LookupValue(title)); }
        public Field AssignedField(string title) { return IsFieldAssigned(title) ? Field.Lookup(fields, title) : null; }
        public string LookupValue(string title) { return Field.LookupValue(fields, title); }
        public string LookupLocalizedValue(string title) { return Field.LookupLocalizedValue(fields, title); }
        public int LookupInt(string title) { return Field.LookupInt(fields, title); }
        public float LookupFloat(string title) { return Field.LookupFloat(fields, title); }
        public bool LookupBool(string title) { return Field.LookupBool(fields, title); }
    }

    public class Actor : Asset
    {
        public bool IsPlayer { get { return LookupBool("IsPlayer"); } }

        /// <summary>The localized "Display Name", else "Display Name", else Name.</summary>
        public string LocalizedName
        {
            get
            {
                var display = Field.LookupLocalizedValue(fields, "Display Name");
                return !string.IsNullOrEmpty(display) ? display : Name;
            }
        }
    }

    public class Item : Asset { }

    public class Location : Asset
    {
        public string LocalizedName
        {
            get
            {
                var display = Field.LookupLocalizedValue(fields, "Display Name");
                return !string.IsNullOrEmpty(display) ? display : Name;
            }
        }
    }

    public class Variable : Asset { }

    public class Conversation : Asset
    {
        public List<DialogueEntry> dialogueEntries = new List<DialogueEntry>();

        public string Title { get { return LookupValue("Title"); } }
        public int ActorID { get { return LookupInt("Actor"); } }
        public int ConversantID { get { return LookupInt("Conversant"); } }

        public DialogueEntry GetDialogueEntry(int dialogueEntryID) { return dialogueEntries.Find(e => e.id == dialogueEntryID); }

        /// <summary>The START entry (id 0, else the first root entry).</summary>
        public DialogueEntry GetFirstDialogueEntry()
        {
            return GetDialogueEntry(0) ?? dialogueEntries.Find(e => e.isRoot);
        }
    }

    public class Link
    {
        public int originConversationID;
        public int originDialogueID;
        public int destinationConversationID;
        public int destinationDialogueID;
    }

    public class DialogueEntry
    {
        public int id;
        public int conversationID;
        public bool isRoot;
        public bool isGroup;
        public List<Field> fields = new List<Field>();
        public List<Link> outgoingLinks = new List<Link>();
        public string conditionsString = string.Empty;
        public string userScript = string.Empty;
        public UnityEvent onExecute = new UnityEvent();

        public string Title { get { return Field.LookupValue(fields, "Title"); } }
        public int ActorID { get { return Field.LookupInt(fields, "Actor"); } }
        public int ConversantID { get { return Field.LookupInt(fields, "Conversant"); } }
        public string DialogueText { get { return Field.LookupValue(fields, "Dialogue Text") ?? string.Empty; } }
        public string MenuText { get { return Field.LookupValue(fields, "Menu Text") ?? string.Empty; } }
        public string Sequence { get { return Field.LookupValue(fields, "Sequence") ?? string.Empty; } }

        /// <summary>"Dialogue Text LANGUAGE" for the current language ("" when there is none).</summary>
        public string LocalizedDialogueText
        {
            get { return string.IsNullOrEmpty(Localization.Language) ? string.Empty : Field.LookupValue(fields, "Dialogue Text " + Localization.Language) ?? string.Empty; }
        }

        /// <summary>The text shown as subtitle: the localized text if any, else the dialogue text.</summary>
        public string SubtitleText
        {
            get { var localized = LocalizedDialogueText; return !string.IsNullOrEmpty(localized) ? localized : DialogueText; }
        }
    }
}

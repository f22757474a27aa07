// Stand-in for the Dialogue System's conversation runtime data: CharacterType, CharacterInfo, FormattedText,
// Subtitle, Response and ConversationState.
using System.Text.RegularExpressions;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public enum CharacterType { PC, NPC }

    public class CharacterInfo
    {
        public int id;
        public string nameInDatabase;
        public CharacterType characterType;
        public Transform transform;

        public string Name { get; set; }
        public bool IsPlayer { get { return characterType == CharacterType.PC; } }

        public CharacterInfo(int id, string nameInDatabase, Transform transform, CharacterType characterType)
        {
            this.id = id;
            this.nameInDatabase = nameInDatabase;
            this.transform = transform;
            this.characterType = characterType;
            // Name is just the database name in this stub; the Dialogue System's CharacterInfo
            // uses the actor's display name when the actor has one.
            Name = nameInDatabase;
        }
    }

    /// <summary>Dialogue text with [var=Name] and [lua(code)] tags replaced by their values.</summary>
    public class FormattedText
    {
        public string text = string.Empty;

        public FormattedText(string text) { this.text = text ?? string.Empty; }

        /// <summary>
        /// Only [var=Name] and [lua(code)] tags are replaced in this stub; the Dialogue System's
        /// FormattedText.Parse also handles other markup codes, such as [em#] and [pic=#].
        /// </summary>
        public static FormattedText Parse(string rawText)
        {
            if (string.IsNullOrEmpty(rawText)) return new FormattedText(string.Empty);
            var s = Regex.Replace(rawText, @"\[var=([^\]]+)\]", m => DialogueLua.GetVariable(m.Groups[1].Value).AsString);
            s = Regex.Replace(s, @"\[lua\((.*?)\)\]", m => Lua.Run("return " + m.Groups[1].Value).AsString);
            return new FormattedText(s);
        }
    }

    public class Subtitle
    {
        public CharacterInfo speakerInfo;
        public CharacterInfo listenerInfo;
        public FormattedText formattedText;
        public string sequence;
        public DialogueEntry dialogueEntry;
        public string entrytag;

        public Subtitle(CharacterInfo speakerInfo, CharacterInfo listenerInfo, FormattedText formattedText, string sequence, DialogueEntry dialogueEntry, string entrytag)
        {
            this.speakerInfo = speakerInfo;
            this.listenerInfo = listenerInfo;
            this.formattedText = formattedText;
            this.sequence = sequence;
            this.dialogueEntry = dialogueEntry;
            this.entrytag = entrytag;
        }
    }

    public class Response
    {
        public FormattedText formattedText;
        public DialogueEntry destinationEntry;
        public bool enabled = true;

        public Response(FormattedText formattedText, DialogueEntry destinationEntry)
        {
            this.formattedText = formattedText;
            this.destinationEntry = destinationEntry;
        }
    }

    public class ConversationState
    {
        public Subtitle subtitle;
        public Response[] npcResponses;
        public Response[] pcResponses;

        public ConversationState(Subtitle subtitle, Response[] npcResponses, Response[] pcResponses)
        {
            this.subtitle = subtitle;
            this.npcResponses = npcResponses;
            this.pcResponses = pcResponses;
        }

        public bool HasNPCResponse { get { return npcResponses != null && npcResponses.Length > 0; } }
        public Response FirstNPCResponse { get { return HasNPCResponse ? npcResponses[0] : null; } }
        public bool HasPCResponses { get { return pcResponses != null && pcResponses.Length > 0; } }
        public bool HasAnyResponses { get { return HasNPCResponse || HasPCResponses; } }
    }
}

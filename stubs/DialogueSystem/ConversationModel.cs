// Stand-in for the Dialogue System's ConversationModel: builds conversation states from the database, running
// each entry's Script when it is reached and following links whose Conditions are true.
using System.Collections.Generic;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class ConversationModel
    {
        readonly DialogueDatabase _database;
        readonly Conversation _conversation;
        readonly Transform _actor;
        readonly Transform _conversant;
        readonly bool _allowLuaExceptions;
        readonly bool _startsAtEntry;
        readonly Dictionary<int, CharacterInfo> _characterInfoCache = new Dictionary<int, CharacterInfo>();

        public ConversationState FirstState { get; private set; }
        /// A conversation started at a chosen entry shows that entry itself, so it is valid with or without links.
        public bool HasValidEntry { get { return FirstState != null && (FirstState.HasAnyResponses || _startsAtEntry); } }
        public Conversation Conversation { get { return _conversation; } }
        public Transform Actor { get { return _actor; } }
        public Transform Conversant { get { return _conversant; } }

        public ConversationModel(DialogueDatabase database, string title, Transform actor = null, Transform conversant = null,
            bool allowLuaExceptions = false, int initialDialogueEntryID = -1)
        {
            _database = database;
            _actor = actor;
            _conversant = conversant;
            _allowLuaExceptions = allowLuaExceptions;
            _conversation = database != null ? database.GetConversation(title) : null;
            if (_conversation == null) return;
            var start = initialDialogueEntryID >= 0 ? _conversation.GetDialogueEntry(initialDialogueEntryID) : _conversation.GetFirstDialogueEntry();
            if (start == null) return;
            _startsAtEntry = initialDialogueEntryID >= 0;
            FirstState = GetState(start);
            if (initialDialogueEntryID < 0 && string.IsNullOrEmpty(FirstState.subtitle.sequence)) FirstState.subtitle.sequence = "None()";
        }

        /// <summary>The state at an entry: runs its Script and onExecute, then evaluates its links.</summary>
        public ConversationState GetState(DialogueEntry entry, bool includeLinks = true)
        {
            if (entry == null) return null;
            Lua.Run(entry.userScript, false, _allowLuaExceptions);
            entry.onExecute.Invoke();
            var speaker = GetCharacterInfo(entry.ActorID);
            var listener = GetCharacterInfo(entry.ConversantID);
            var actorName = speaker != null ? speaker.nameInDatabase : string.Empty;
            var entrytag = string.Format("{0}_{1}_{2}", DialogueLua.StringToTableIndex(actorName), entry.conversationID, entry.id);
            var subtitle = new Subtitle(speaker, listener, FormattedText.Parse(entry.SubtitleText), entry.Sequence, entry, entrytag);
            var npc = new List<Response>();
            var pc = new List<Response>();
            if (includeLinks) EvaluateLinks(entry, npc, pc, new HashSet<DialogueEntry>());
            return new ConversationState(subtitle, npc.ToArray(), pc.ToArray());
        }

        void EvaluateLinks(DialogueEntry entry, List<Response> npc, List<Response> pc, HashSet<DialogueEntry> visited)
        {
            if (!visited.Add(entry)) return;
            // Every valid link is collected in list order, whatever its priority. The Dialogue
            // System instead keeps only the links at the highest priority level that has any valid
            // link.
            foreach (var link in entry.outgoingLinks)
            {
                var destination = _database.GetDialogueEntry(link);
                if (destination == null || !Lua.IsTrue(destination.conditionsString, false, _allowLuaExceptions)) continue;
                if (destination.isGroup) { EvaluateLinks(destination, npc, pc, visited); continue; }
                var actor = _database.GetActor(destination.ActorID);
                var text = FormattedText.Parse(string.IsNullOrEmpty(destination.MenuText) ? destination.SubtitleText : destination.MenuText);
                (actor != null && actor.IsPlayer ? pc : npc).Add(new Response(text, destination));
            }
        }

        public CharacterInfo GetCharacterInfo(int actorID)
        {
            CharacterInfo info;
            if (_characterInfoCache.TryGetValue(actorID, out info)) return info;
            var actor = _database.GetActor(actorID);
            if (actor == null) return null;
            Transform t = null;
            if (_conversation != null && actorID == _conversation.ActorID) t = _actor;
            else if (_conversation != null && actorID == _conversation.ConversantID) t = _conversant;
            if (t == null && !string.IsNullOrEmpty(actor.Name))
            {
                var go = GameObject.Find(actor.Name);
                if (go != null) t = go.transform;
            }
            info = new CharacterInfo(actorID, actor.Name, t, actor.IsPlayer ? CharacterType.PC : CharacterType.NPC);
            var over = t != null ? t.GetComponent<OverrideActorName>() : null;
            info.Name = over != null && !string.IsNullOrEmpty(over.overrideName) ? over.overrideName : actor.LocalizedName;
            _characterInfoCache[actorID] = info;
            return info;
        }
    }
}

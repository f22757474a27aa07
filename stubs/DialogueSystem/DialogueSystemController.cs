// Stand-in for PixelCrushers.DialogueSystem.DialogueSystemController: the Dialogue Manager component. It loads the
// database (initialDatabase, else Resources/Data/dialogue_database.json), fills the Lua tables from it, and runs
// conversations, barks and sequences on its GameObject.
using System.Collections;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem.TextMeshPro;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public enum DatabaseResetOptions { RevertToDefault, KeepAllLoaded }

    public class DialogueSystemController : MonoBehaviour
    {
        public const string DefaultDatabasePath = "Data/dialogue_database";

        public DialogueDatabase initialDatabase;
        public DisplaySettings displaySettings = new DisplaySettings();

        DialogueDatabase _master;
        readonly List<DialogueDatabase> _loaded = new List<DialogueDatabase>();
        ConversationController _conversation;
        AbstractDialogueUI _dialogueUI;

        public DialogueDatabase MasterDatabase { get { EnsureDatabase(); return _master; } }
        public bool IsConversationActive { get { return _conversation != null && _conversation.IsActive; } }

        /// <summary>The dialogue UI: the one on displaySettings.dialogueUI (set here or by the UI itself), else one under this object, else one in the scene.</summary>
        public AbstractDialogueUI DialogueUI
        {
            get
            {
                if (displaySettings.dialogueUI != null && (_dialogueUI == null || _dialogueUI.gameObject != displaySettings.dialogueUI))
                    _dialogueUI = displaySettings.dialogueUI.GetComponentInChildren<AbstractDialogueUI>(true);
                if (_dialogueUI == null) _dialogueUI = GetComponentInChildren<AbstractDialogueUI>(true);
                if (_dialogueUI == null) _dialogueUI = FindObjectOfType<AbstractDialogueUI>();
                return _dialogueUI;
            }
            set
            {
                _dialogueUI = value;
                displaySettings.dialogueUI = value != null ? value.gameObject : null;
            }
        }

        void Awake()
        {
            if (DialogueManager.instance != null && DialogueManager.instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DialogueManager.instance = this;
            if (transform.parent == null) DontDestroyOnLoad(gameObject);
            if (!string.IsNullOrEmpty(displaySettings.localizationSettings.language)) Localization.Language = displaySettings.localizationSettings.language;
            EnsureDatabase();
        }

        void OnDestroy()
        {
            if (DialogueManager.instance == this) DialogueManager.instance = null;
        }

        void EnsureDatabase()
        {
            if (_master != null) return;
            if (initialDatabase == null) initialDatabase = Resources.Load<DialogueDatabase>(DefaultDatabasePath);
            _loaded.Clear();
            _loaded.Add(initialDatabase);
            RebuildMaster();
        }

        void RebuildMaster()
        {
            _master = new DialogueDatabase();
            _master.name = "MasterDatabase";
            foreach (var db in _loaded) _master.Add(db);
            DialogueLua.InitializeChatMapperVariables();
            DialogueLua.AddChatMapperVariables(_master);
        }

        public void ResetDatabase(DatabaseResetOptions options)
        {
            EnsureDatabase();
            if (options == DatabaseResetOptions.RevertToDefault)
            {
                _loaded.Clear();
                _loaded.Add(initialDatabase);
            }
            RebuildMaster();
        }

        public void AddDatabase(DialogueDatabase database)
        {
            EnsureDatabase();
            if (database == null || _loaded.Contains(database)) return;
            _loaded.Add(database);
            _master.Add(database);
            DialogueLua.AddChatMapperVariables(database);
        }

        public void RemoveDatabase(DialogueDatabase database)
        {
            EnsureDatabase();
            if (database == null || !_loaded.Remove(database)) return;
            _master.Remove(database);
        }

        public void StartConversation(string title, Transform actor, Transform conversant, int initialDialogueEntryID = -1)
        {
            // This stub has no allowSimultaneousConversations option, so a second conversation is
            // always refused while one is active; the Dialogue System starts it anyway when that
            // option is on.
            if (IsConversationActive)
            {
                Debug.LogWarning("Dialogue System: Another conversation is already active. Not starting '" + title + "'.");
                return;
            }
            var model = new ConversationModel(MasterDatabase, title, actor, conversant, DialogueManager.AllowLuaExceptions, initialDialogueEntryID);
            if (model.Conversation == null)
            {
                Debug.LogWarning("Dialogue System: Conversation '" + title + "' not found in database.");
                return;
            }
            if (!model.HasValidEntry) return;
            _conversation = new ConversationController(this, model, DialogueUI);
            _conversation.Start();
        }

        public void StopConversation()
        {
            if (_conversation != null) _conversation.Close();
        }

        internal void OnConversationEnded(ConversationController controller)
        {
            if (_conversation == controller) _conversation = null;
        }

        public bool ConversationHasValidEntry(string title, Transform actor = null, Transform conversant = null)
        {
            return new ConversationModel(MasterDatabase, title, actor, conversant, DialogueManager.AllowLuaExceptions).HasValidEntry;
        }

        public Sequencer PlaySequence(string sequence, Transform speaker = null, Transform listener = null)
        {
            var sequencer = gameObject.AddComponent<Sequencer>();
            sequencer.PlaySequence(sequence, speaker, listener, true, true);
            return sequencer;
        }

        public void Bark(string conversationTitle, Transform speaker, Transform listener, BarkHistory barkHistory)
        {
            if (speaker == null) return;
            StartCoroutine(BarkRoutine(conversationTitle, speaker, listener, barkHistory ?? new BarkHistory(BarkOrder.Sequential)));
        }

        /// <summary>Says one valid line of the bark conversation over the speaker: OnBarkStart, OnBarkLine, then OnBarkEnd.</summary>
        IEnumerator BarkRoutine(string title, Transform speaker, Transform listener, BarkHistory barkHistory)
        {
            var model = new ConversationModel(MasterDatabase, title, speaker, listener, DialogueManager.AllowLuaExceptions);
            var first = model.FirstState;
            if (first == null || !first.HasAnyResponses) yield break;
            var responses = first.HasNPCResponse ? first.npcResponses : first.pcResponses;
            var state = model.GetState(responses[barkHistory.GetNextIndex(responses.Length)].destinationEntry, false);
            var subtitle = state.subtitle;
            // Only a TextMeshProBarkUI under the speaker shows the line in this stub; the Dialogue
            // System's barks use any bark UI implementing IBarkUI.
            var barkUI = speaker.GetComponentInChildren<TextMeshProBarkUI>(true);
            speaker.BroadcastMessage("OnBarkStart", listener ?? speaker, SendMessageOptions.DontRequireReceiver);
            if (listener != null && listener != speaker) listener.BroadcastMessage("OnBarkStart", speaker, SendMessageOptions.DontRequireReceiver);
            speaker.BroadcastMessage("OnBarkLine", subtitle, SendMessageOptions.DontRequireReceiver);
            if (barkUI != null) barkUI.Bark(subtitle);
            Sequencer sequencer = null;
            if (!string.IsNullOrEmpty(subtitle.sequence))
            {
                sequencer = gameObject.AddComponent<Sequencer>();
                sequencer.PlaySequence(subtitle.sequence, speaker, listener, false, true, subtitle.entrytag);
            }
            while ((barkUI != null && barkUI.IsPlaying) || (sequencer != null && sequencer.IsPlaying)) yield return null;
            if (speaker != null) speaker.BroadcastMessage("OnBarkEnd", listener ?? speaker, SendMessageOptions.DontRequireReceiver);
            if (listener != null && listener != speaker) listener.BroadcastMessage("OnBarkEnd", speaker, SendMessageOptions.DontRequireReceiver);
        }
    }
}

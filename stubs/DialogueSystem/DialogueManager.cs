// Stand-in for PixelCrushers.DialogueSystem.DialogueManager: static access to the scene's DialogueSystemController
// (created on a "Dialogue Manager" GameObject when the scene has none). Also registers the database loader for
// Resources.Load and clears the package's static state when the engine stand-in resets.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueManager
    {
        internal static DialogueSystemController instance;

        /// <summary>When true, Lua errors are thrown to the caller instead of logged.</summary>
        public static bool AllowLuaExceptions { get; set; }

        [ModuleInitializer]
        internal static void Initialize()
        {
            // Resources.Load<DialogueDatabase>(path) reads Resources/<path>.json (see DialogueDatabase.FromJson).
            Resources.RegisterLoader(typeof(DialogueDatabase), path =>
            {
                var file = System.IO.Path.Combine(Engine.ResourcesRoot, path + ".json");
                if (!System.IO.File.Exists(file)) return null;
                var database = DialogueDatabase.Load(file);
                database.name = System.IO.Path.GetFileName(path);
                return database;
            });
            Engine.Resetting += () =>
            {
                instance = null;
                AllowLuaExceptions = false;
                Lua.ResetEnvironment();
                Sequencer.ResetStatics();
                Localization.Language = string.Empty;
                DialogueTime.Mode = DialogueTime.TimeMode.Realtime;
                PersistentDataManager.GetCustomSaveData = null;
            };
        }

        public static DialogueSystemController Instance
        {
            get
            {
                if (instance == null) instance = Object.FindObjectOfType<DialogueSystemController>();
                if (instance == null) instance = new GameObject("Dialogue Manager").AddComponent<DialogueSystemController>();
                return instance;
            }
        }

        public static bool HasInstance { get { return instance != null || Object.FindObjectOfType<DialogueSystemController>() != null; } }
        public static DialogueDatabase MasterDatabase { get { return Instance.MasterDatabase; } }
        public static bool IsConversationActive { get { return HasInstance && Instance.IsConversationActive; } }

        public static AbstractDialogueUI DialogueUI
        {
            get { return Instance.DialogueUI; }
            set { Instance.DialogueUI = value; }
        }

        public static void StartConversation(string title, Transform actor, Transform conversant, int initialDialogueEntryID)
        {
            Instance.StartConversation(title, actor, conversant, initialDialogueEntryID);
        }

        public static void StartConversation(string title, Transform actor = null, Transform conversant = null)
        {
            Instance.StartConversation(title, actor, conversant);
        }

        public static void StopConversation() { Instance.StopConversation(); }

        public static bool ConversationHasValidEntry(string title, Transform actor = null, Transform conversant = null)
        {
            return Instance.ConversationHasValidEntry(title, actor, conversant);
        }

        public static void Bark(string conversationTitle, Transform speaker, Transform listener, BarkHistory barkHistory)
        {
            Instance.Bark(conversationTitle, speaker, listener, barkHistory);
        }

        public static Sequencer PlaySequence(string sequence) { return Instance.PlaySequence(sequence); }

        public static Sequencer PlaySequence(string sequence, Transform speaker, Transform listener)
        {
            return Instance.PlaySequence(sequence, speaker, listener);
        }

        public static void ResetDatabase(DatabaseResetOptions options) { Instance.ResetDatabase(options); }
        public static void AddDatabase(DialogueDatabase database) { Instance.AddDatabase(database); }
        public static void RemoveDatabase(DialogueDatabase database) { Instance.RemoveDatabase(database); }
    }
}

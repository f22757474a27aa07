// Stand-in for PixelCrushers.DialogueSystem.Sequencer: parses sequence strings
// ("[required] Command(a, b)[@seconds|@Message(m)][->Message(m)]; ...") and runs each command as a
// SequencerCommand<Name> component added to the sequencer's GameObject, starting it at its time or message and removing it
// once it stops.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public delegate void FinishedSequenceDelegate();

    public class Sequencer : MonoBehaviour
    {
        /// <summary>One parsed command of a sequence.</summary>
        public class QueuedCommand
        {
            public string command;
            public string[] parameters;
            public float delay;
            public string messageToWaitFor;
            public string endMessage;
            public bool required;
            public float startTime;
        }

        static readonly List<Sequencer> _sequencers = new List<Sequencer>();
        static readonly Dictionary<string, Type> _commandTypes = new Dictionary<string, Type>();

        readonly List<QueuedCommand> _queued = new List<QueuedCommand>();
        readonly List<SequencerCommand> _active = new List<SequencerCommand>();
        bool _informParticipants;
        bool _destroyWhenDone;

        public event FinishedSequenceDelegate FinishedSequenceHandler;
        public bool IsPlaying { get; private set; }
        public Transform Speaker { get; private set; }
        public Transform Listener { get; private set; }
        public string entrytag;

        internal static void ResetStatics() { _sequencers.Clear(); }

        /// <summary>Sends a message to every playing sequencer (starts commands waiting with @Message(message)).</summary>
        public static void Message(string message)
        {
            foreach (var s in _sequencers.ToArray()) if (s != null) s.OnSequencerMessage(message);
        }

        public void PlaySequence(string sequence, Transform speaker, Transform listener, bool informParticipants, bool destroyWhenDone, string entrytag = null)
        {
            Speaker = speaker;
            Listener = listener;
            this.entrytag = entrytag;
            _informParticipants = informParticipants;
            _destroyWhenDone = destroyWhenDone;
            if (!_sequencers.Contains(this)) _sequencers.Add(this);
            IsPlaying = true;
            if (informParticipants) Inform("OnSequenceStart");
            foreach (var cmd in Parse(sequence))
            {
                if (cmd.messageToWaitFor == null && cmd.delay <= 0) Activate(cmd);
                else { cmd.startTime = DialogueTime.time + cmd.delay; _queued.Add(cmd); }
            }
        }

        public void OnSequencerMessage(string message)
        {
            foreach (var cmd in _queued.ToArray())
                if (cmd.messageToWaitFor != null && string.Equals(cmd.messageToWaitFor, message))
                {
                    _queued.Remove(cmd);
                    Activate(cmd);
                }
        }

        void Update()
        {
            float now = DialogueTime.time;
            foreach (var cmd in _queued.ToArray())
                if (cmd.messageToWaitFor == null && now >= cmd.startTime)
                {
                    _queued.Remove(cmd);
                    Activate(cmd);
                }
            foreach (var c in _active.ToArray())
            {
                if (c != null && c.IsPlaying) continue;
                _active.Remove(c);
                if (c != null)
                {
                    Destroy(c);
                    if (!string.IsNullOrEmpty(c.endMessage)) Message(c.endMessage);
                }
            }
            if (IsPlaying && _queued.Count == 0 && _active.Count == 0) Finish();
        }

        /// <summary>Stops the sequence: queued required commands still run, the others are dropped; active commands are removed.</summary>
        public void Stop()
        {
            var kept = new List<SequencerCommand>();
            foreach (var cmd in _queued.ToArray()) if (cmd.required) kept.Add(Activate(cmd));
            _queued.Clear();
            foreach (var c in _active.ToArray())
            {
                if (c == null || kept.Contains(c)) continue;
                _active.Remove(c);
                Destroy(c);
                if (!string.IsNullOrEmpty(c.endMessage)) Message(c.endMessage);
            }
            if (_active.Count == 0 && IsPlaying) Finish();
        }

        /// <summary>Stops the sequence and removes the sequencer once any required commands have finished.</summary>
        public void StopAndDestroyWhenDone()
        {
            _destroyWhenDone = true;
            if (IsPlaying) Stop();
            else Destroy(this);
        }

        void Finish()
        {
            IsPlaying = false;
            if (_informParticipants) Inform("OnSequenceEnd");
            var handler = FinishedSequenceHandler;
            if (handler != null) handler();
            if (_destroyWhenDone && !IsPlaying) Destroy(this);
        }

        void OnDestroy()
        {
            foreach (var c in _active) if (c != null) Destroy(c);
            _active.Clear();
            _queued.Clear();
            _sequencers.Remove(this);
        }

        void Inform(string message)
        {
            if (Speaker != null) Speaker.BroadcastMessage(message, Speaker, SendMessageOptions.DontRequireReceiver);
            if (Listener != null && Listener != Speaker) Listener.BroadcastMessage(message, Listener, SendMessageOptions.DontRequireReceiver);
        }

        SequencerCommand Activate(QueuedCommand cmd)
        {
            var type = FindCommandType(cmd.command);
            if (type == null)
            {
                // Every command here needs a SequencerCommand component class; the Dialogue
                // System's Sequencer also runs built-in commands such as Camera and SetActive
                // internally, which this stub reports as not found.
                Debug.LogWarning("Dialogue System: Can't find any built-in sequencer command " + cmd.command + "() or a sequencer command component named SequencerCommand" + cmd.command + "()");
                if (!string.IsNullOrEmpty(cmd.endMessage)) Message(cmd.endMessage);
                return null;
            }
            var component = (SequencerCommand)gameObject.AddComponent(type);
            if (component == null) return null;
            component.Initialize(this, Speaker, Listener, cmd.endMessage, cmd.parameters);
            _active.Add(component);
            return component;
        }

        /// <summary>The SequencerCommand subclass named "SequencerCommand" + name (the Dialogue System's namespace first).</summary>
        public static Type FindCommandType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Type type;
            if (_commandTypes.TryGetValue(name, out type)) return type;
            var fullName = "SequencerCommand" + name;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                {
                    if (t.Name != fullName || !typeof(SequencerCommand).IsAssignableFrom(t)) continue;
                    if (type == null || t.Namespace == "PixelCrushers.DialogueSystem.SequencerCommands") type = t;
                }
            }
            if (type != null) _commandTypes[name] = type;
            return type;
        }

        /// <summary>Splits a sequence into commands (separated by ';' or new lines, outside parentheses and quotes).</summary>
        public static List<QueuedCommand> Parse(string sequence)
        {
            var result = new List<QueuedCommand>();
            if (string.IsNullOrEmpty(sequence)) return result;
            foreach (var part in SplitTopLevel(sequence, ";\n\r"))
            {
                var s = part.Trim();
                if (s.Length == 0 || s.StartsWith("--") || s.StartsWith("//")) continue;
                var cmd = new QueuedCommand();
                if (s.StartsWith("required ", StringComparison.OrdinalIgnoreCase)) { cmd.required = true; s = s.Substring(9).TrimStart(); }
                int open = s.IndexOf('(');
                int close = open >= 0 ? MatchingParen(s, open) : -1;
                if (open < 0 || close < 0) { cmd.command = s; cmd.parameters = new string[0]; result.Add(cmd); continue; }
                cmd.command = s.Substring(0, open).Trim();
                cmd.parameters = SplitTopLevel(s.Substring(open + 1, close - open - 1), ",").Select(p => Unquote(p.Trim())).ToArray();
                if (cmd.parameters.Length == 1 && cmd.parameters[0].Length == 0) cmd.parameters = new string[0];
                var rest = s.Substring(close + 1).Trim();
                int arrow = rest.IndexOf("->", StringComparison.Ordinal);
                if (arrow >= 0)
                {
                    cmd.endMessage = MessageArgument(rest.Substring(arrow + 2).Trim());
                    rest = rest.Substring(0, arrow).Trim();
                }
                if (rest.StartsWith("@"))
                {
                    rest = rest.Substring(1).Trim();
                    if (rest.StartsWith("Message", StringComparison.OrdinalIgnoreCase)) cmd.messageToWaitFor = MessageArgument(rest);
                    else float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out cmd.delay);
                }
                result.Add(cmd);
            }
            return result;
        }

        static string MessageArgument(string s)
        {
            int open = s.IndexOf('(');
            int close = s.LastIndexOf(')');
            return open >= 0 && close > open ? Unquote(s.Substring(open + 1, close - open - 1).Trim()) : s;
        }

        static string Unquote(string s)
        {
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }

        static int MatchingParen(string s, int open)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = open; i < s.Length; i++)
            {
                if (s[i] == '"') quoted = !quoted;
                else if (quoted) continue;
                else if (s[i] == '(') depth++;
                else if (s[i] == ')' && --depth == 0) return i;
            }
            return -1;
        }

        static List<string> SplitTopLevel(string s, string separators)
        {
            var parts = new List<string>();
            var sb = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (var c in s)
            {
                if (c == '"') quoted = !quoted;
                else if (!quoted && c == '(') depth++;
                else if (!quoted && c == ')') depth--;
                if (!quoted && depth == 0 && separators.IndexOf(c) >= 0) { parts.Add(sb.ToString()); sb.Clear(); continue; }
                sb.Append(c);
            }
            parts.Add(sb.ToString());
            return parts;
        }
    }
}

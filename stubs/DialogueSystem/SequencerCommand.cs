// Stand-in for PixelCrushers.DialogueSystem.SequencerCommands.SequencerCommand (the base of every sequencer
// command component) and the built-in None() and Delay(seconds) commands.
using System;
using System.Globalization;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommand : MonoBehaviour
    {
        protected Sequencer Sequencer { get; private set; }
        protected Transform speaker { get; private set; }
        protected Transform listener { get; private set; }
        protected string[] Parameters { get; private set; }
        public bool IsPlaying { get; private set; }
        public string endMessage;

        public void Initialize(Sequencer sequencer, Transform speaker, Transform listener, string endMessage, params string[] parameters)
        {
            Sequencer = sequencer;
            this.speaker = speaker;
            this.listener = listener;
            this.endMessage = endMessage;
            Parameters = parameters ?? new string[0];
            IsPlaying = true;
        }

        /// <summary>Ends the command; the sequencer removes it and sends its end message.</summary>
        protected virtual void Stop() { IsPlaying = false; }

        protected string GetParameters() { return string.Join(", ", Parameters ?? new string[0]); }

        protected string GetParameter(int i, string defaultValue = null)
        {
            return Parameters != null && i >= 0 && i < Parameters.Length ? Parameters[i] : defaultValue;
        }

        protected float GetParameterAsFloat(int i, float defaultValue = 0)
        {
            float f;
            return float.TryParse(GetParameter(i), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
        }

        protected int GetParameterAsInt(int i, int defaultValue = 0)
        {
            int n;
            return int.TryParse(GetParameter(i), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : defaultValue;
        }

        protected bool GetParameterAsBool(int i, bool defaultValue = false)
        {
            bool b;
            return bool.TryParse(GetParameter(i), out b) ? b : defaultValue;
        }

        protected T GetParameterAs<T>(int i, T defaultValue)
        {
            var s = GetParameter(i);
            if (string.IsNullOrEmpty(s)) return defaultValue;
            try
            {
                return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), s, true) : (T)Convert.ChangeType(s, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception) { return defaultValue; }
        }

        /// <summary>"speaker"/"listener", else the GameObject with that name.</summary>
        protected Transform GetSubject(int i, Transform defaultSubject = null)
        {
            var name = GetParameter(i);
            if (string.IsNullOrEmpty(name)) return defaultSubject;
            if (string.Equals(name, "speaker", StringComparison.OrdinalIgnoreCase)) return speaker;
            if (string.Equals(name, "listener", StringComparison.OrdinalIgnoreCase)) return listener;
            // GameObject.Find here sees only active objects; the Dialogue System's own subject
            // lookup can also find inactive ones by name.
            var go = GameObject.Find(name);
            return go != null ? go.transform : defaultSubject;
        }
    }

    /// <summary>None(): does nothing and ends at once.</summary>
    public class SequencerCommandNone : SequencerCommand
    {
        public void Start() { Stop(); }
    }

    /// <summary>Delay(seconds): ends after the given dialogue time.</summary>
    public class SequencerCommandDelay : SequencerCommand
    {
        float _stopTime;

        public void Start() { _stopTime = DialogueTime.time + GetParameterAsFloat(0); }

        public void Update() { if (DialogueTime.time >= _stopTime) Stop(); }
    }
}

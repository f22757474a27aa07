// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener and UnityEngine.Audio's AudioMixer,
// AudioMixerGroup and AudioMixerSnapshot. No audio device: a source records what it plays (clip, one-shots,
// volume...) and counts as playing until its clip's length has passed in game time (a looping one until
// stopped); a mixer keeps its parameters and the last snapshot transition.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
    public enum AudioClipLoadType { DecompressOnLoad = 0, CompressedInMemory = 1, Streaming = 2 }
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 2;
        /// Seconds; a blank placeholder clip (missing sound file) has length 0.
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        /// <summary>
        /// Always Loaded here, and the load methods below only return true, while Unity reports and
        /// changes the real load state.
        /// </summary>
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
        public AudioClipLoadType loadType { get { return AudioClipLoadType.DecompressOnLoad; } }
        public bool preloadAudioData { get { return true; } }
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt, pausedAt;
        readonly List<AudioClip> oneShots = new List<AudioClip>();
        readonly List<float> oneShotEnds = new List<float>();

        public AudioClip clip { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool bypassEffects { get; set; }

        /// What was played, in order (clip plays and one-shots), so a caller can see what would have been heard.
        public List<AudioClip> playedClips { get; } = new List<AudioClip>();

        float Elapsed { get { return ((paused ? pausedAt : Time.time) - startedAt) * Math.Abs(pitch); } }
        public bool isPlaying
        {
            get
            {
                if (playing && !paused && clip != null && !loop && Elapsed >= clip.length) playing = false;
                if (playing && !paused) return true;
                float now = Time.time;
                for (int i = oneShotEnds.Count - 1; i >= 0; i--) if (oneShotEnds[i] <= now) { oneShotEnds.RemoveAt(i); oneShots.RemoveAt(i); }
                return oneShots.Count > 0;
            }
        }
        public float time
        {
            get { if (!playing || clip == null) return 0f; float e = Elapsed; return loop && clip.length > 0f ? e % clip.length : Math.Min(e, clip.length); }
            set { startedAt = (paused ? pausedAt : Time.time) - value / Math.Max(0.0001f, Math.Abs(pitch)); }
        }
        public int timeSamples { get { return clip == null ? 0 : (int)(time * clip.frequency); } set { if (clip != null) time = (float)value / clip.frequency; } }

        void Awake() { if (playOnAwake && clip != null && enabled) Play(); }

        public void Play()
        {
            if (clip == null) return;
            playing = true; paused = false; startedAt = Time.time;
            playedClips.Add(clip);
        }
        /// <summary>
        /// These overloads ignore their timing and start at once, unlike Unity, which waits for the
        /// given delay or starts at the given DSP time.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); startedAt += delay; }
        public void PlayScheduled(double time) { Play(); }
        public void Stop() { playing = false; paused = false; oneShots.Clear(); oneShotEnds.Clear(); }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.time; } }
        public void UnPause() { if (paused) { paused = false; startedAt += Time.time - pausedAt; } }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            oneShots.Add(clip); oneShotEnds.Add(Time.time + clip.length / Math.Max(0.0001f, Math.Abs(pitch)));
            playedClips.Add(clip);
        }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var g = new GameObject("One shot audio");
            g.transform.position = position;
            var s = g.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume; s.Play();
            Destroy(g, clip == null ? 0f : clip.length);
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
        static AudioListener() { Engine.Resetting += () => { volume = 1f; pause = false; }; }
    }
}

namespace UnityEngine.Audio
{
    public enum AudioMixerUpdateMode { Normal = 0, UnscaledTime = 1 }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        readonly List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();
        protected AudioMixer() { }

        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioMixerUpdateMode updateMode { get; set; }
        /// The snapshot most recently transitioned to, and over how many seconds.
        public AudioMixerSnapshot currentSnapshot { get; internal set; }
        public float lastTransitionTime { get; internal set; }

        /// There is no mixer asset to list the exposed parameters: every name counts as exposed, starting at 0 dB.
        public bool SetFloat(string name, float value) { if (string.IsNullOrEmpty(name)) return false; parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value)
        {
            if (string.IsNullOrEmpty(name)) { value = 0f; return false; }
            if (!parameters.TryGetValue(name, out value)) value = 0f;
            return true;
        }
        public bool ClearFloat(string name) { return parameters.Remove(name); }

        /// Groups under the path ("BGM/MainBGM"); the asset's groups are not available, so a path asked for is
        /// answered by a blank group of that path (kept, so the same path gives the same group).
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            var found = groups.Where(g => g.path == subPath || g.path.EndsWith("/" + subPath) || g.path.StartsWith(subPath + "/")).ToArray();
            if (found.Length > 0 || string.IsNullOrEmpty(subPath)) return found;
            var group = new AudioMixerGroup(this, subPath);
            groups.Add(group);
            return new[] { group };
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            var s = snapshots.FirstOrDefault(x => x.name == name);
            if (s == null) { s = new AudioMixerSnapshot(this, name); snapshots.Add(s); }
            return s;
        }

        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            if (snapshots == null || snapshots.Length == 0) return;
            int best = 0;
            // Only the highest-weighted snapshot is recorded as current (the first one on ties or
            // when weights is null), unlike Unity, which blends all of them by their weights.
            for (int i = 1; i < snapshots.Length && weights != null && i < weights.Length; i++) if (weights[i] > weights[best]) best = i;
            currentSnapshot = snapshots[best]; lastTransitionTime = timeToReach;
        }
    }

    public class AudioMixerGroup : Object
    {
        protected AudioMixerGroup() { }
        internal AudioMixerGroup(AudioMixer mixer, string path) { audioMixer = mixer; this.path = path; name = path.Split('/').Last(); }
        public AudioMixer audioMixer { get; private set; }
        internal string path = "";
    }

    public class AudioMixerSnapshot : Object
    {
        protected AudioMixerSnapshot() { }
        internal AudioMixerSnapshot(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
        public AudioMixer audioMixer { get; private set; }
        public void TransitionTo(float timeToReach)
        {
            if (audioMixer == null) return;
            audioMixer.currentSnapshot = this;
            audioMixer.lastTransitionTime = timeToReach;
        }
    }
}

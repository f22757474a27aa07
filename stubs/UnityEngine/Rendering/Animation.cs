// Stand-in for UnityEngine's Animator (parameters, triggers and the played state held as state; no clips are
// sampled), RuntimeAnimatorController/AnimatorOverrideController, AnimationClip, Animation, and ParticleSystem
// (play/stop state over game time with its main/emission modules; no particles are simulated), plus Light.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; } = "";
        public AnimatorControllerParameterType type { get; set; }
        public int nameHash { get { return Animator.StringToHash(name); } }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public class AnimationClip : Object
    {
        public AnimationClip() { }
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool isLooping { get { return wrapMode == WrapMode.Loop; } }
    }

    /// A controller asset: its parameters and clips (there is no asset file, so whoever builds the object fills them).
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorControllerParameter> declaredParameters = new List<AnimatorControllerParameter>();
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int fullHash, shortHash;
        internal float len, norm;
        internal bool looping;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == fullHash || h == shortHash; }
        public int fullPathHash { get { return fullHash; } }
        public int shortNameHash { get { return shortHash; } }
        public int nameHash { get { return shortHash; } }
        public float normalizedTime { get { return norm; } }
        public float length { get { return len; } }
        /// <summary>
        /// Always 1 in this stub, unlike Unity, where it is the state's own playback speed as set
        /// in the controller.
        /// </summary>
        public float speed { get { return 1f; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return looping; } }
        /// <summary>
        /// Always false in this stub, unlike Unity, which matches the tag given to the state in the
        /// controller.
        /// </summary>
        public bool IsTag(string tag) { return false; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, string> names = new Dictionary<int, string>();
        string stateName;
        int stateHash;
        float stateStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool isInitialized { get { return runtimeAnimatorController != null; } }
        public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }
        /// <summary>
        /// Always 1 in this stub, whatever layers the controller has in Unity, so the layer
        /// arguments of the methods below have no effect.
        /// </summary>
        public int layerCount { get { return 1; } }

        RuntimeAnimatorController Source
        {
            get { var o = runtimeAnimatorController as AnimatorOverrideController; return o != null && o.runtimeAnimatorController != null ? o.runtimeAnimatorController : runtimeAnimatorController; }
        }
        public AnimatorControllerParameter[] parameters
        {
            get { var c = Source; return c == null ? new AnimatorControllerParameter[0] : c.declaredParameters.ToArray(); }
        }
        public int parameterCount { get { var c = Source; return c == null ? 0 : c.declaredParameters.Count; } }
        public AnimatorControllerParameter GetParameter(int index) { return parameters[index]; }

        /// Unity's name hash (CRC-32 of the UTF-8 name).
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        int Id(string name) { int h = StringToHash(name); names[h] = name; return h; }
        T Get<T>(Dictionary<int, T> d, int id, Func<AnimatorControllerParameter, T> fallback)
        {
            T v;
            if (d.TryGetValue(id, out v)) return v;
            var c = Source;
            var p = c == null ? null : c.declaredParameters.FirstOrDefault(x => x.nameHash == id);
            return p == null ? default(T) : fallback(p);
        }

        public void SetFloat(string name, float value) { floats[Id(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        /// <summary>
        /// The damped overload ignores dampTime and deltaTime and sets the value at once, unlike
        /// Unity, which moves the float toward the value over time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(Id(name)); }
        public float GetFloat(int id) { return Get(floats, id, p => p.defaultFloat); }
        public void SetInteger(string name, int value) { ints[Id(name)] = value; }
        public void SetInteger(int id, int value) { ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(Id(name)); }
        public int GetInteger(int id) { return Get(ints, id, p => p.defaultInt); }
        public void SetBool(string name, bool value) { bools[Id(name)] = value; }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { return GetBool(Id(name)); }
        public bool GetBool(int id) { return Get(bools, id, p => p.defaultBool); }
        /// A trigger stays set until ResetTrigger (no state machine consumes it here).
        public void SetTrigger(string name) { bools[Id(name)] = true; }
        public void SetTrigger(int id) { bools[id] = true; }
        public void ResetTrigger(string name) { bools[Id(name)] = false; }
        public void ResetTrigger(int id) { bools[id] = false; }
        public bool IsParameterControlledByCurve(string name) { return false; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName;
            stateHash = StringToHash(stateName);
            stateStart = Time.time - Math.Max(0f, normalizedTime) * StateLength();
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            string n; names.TryGetValue(stateNameHash, out n);
            stateName = n; stateHash = stateNameHash;
            stateStart = Time.time - Math.Max(0f, normalizedTime) * StateLength();
        }
        /// <summary>
        /// The cross-fades switch state at once without blending, unlike Unity, which transitions
        /// over the given duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { Play(stateName); }
        public void Rebind() { floats.Clear(); ints.Clear(); bools.Clear(); stateName = null; stateHash = 0; }
        /// <summary>
        /// Does nothing in this stub, while Unity steps the animator by deltaTime; normalized time
        /// here is read from game time instead.
        /// </summary>
        public void Update(float deltaTime) { }
        /// <summary>
        /// True only for the state now playing, unlike Unity, which reports whether the layer
        /// contains that state at all.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) { return stateID == stateHash; }
        public string GetLayerName(int layerIndex) { return "Base Layer"; }
        public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
        public float GetLayerWeight(int layerIndex) { return 1f; }
        public void SetLayerWeight(int layerIndex, float weight) { }
        /// <summary>
        /// Always false here, since no transition ever runs.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }

        /// <summary>
        /// A state's clip is taken to be the controller clip whose name equals the state name; in
        /// Unity, states are linked to their motions inside the controller asset.
        /// </summary>
        AnimationClip StateClip()
        {
            var c = runtimeAnimatorController;
            return c == null || stateName == null ? null : c.animationClips.FirstOrDefault(x => x != null && x.name == stateName);
        }
        float StateLength() { var clip = StateClip(); return clip != null && clip.length > 0f ? clip.length : 1f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len = StateLength();
            var clip = StateClip();
            return new AnimatorStateInfo
            {
                shortHash = stateHash, fullHash = stateName == null ? stateHash : StringToHash("Base Layer." + stateName),
                len = len, norm = stateName == null && stateHash == 0 ? 0f : (Time.time - stateStart) * speed / len, looping = clip != null && clip.isLooping
            };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var clip = StateClip();
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
        }
    }

    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string playing;
        float started;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public int GetClipCount() { return clips.Count; }
        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
        public void RemoveClip(string clipName) { clips.Remove(clipName); }
        public AnimationClip GetClip(string name) { AnimationClip c; return clips.TryGetValue(name, out c) ? c : null; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            var c = GetClip(animation) ?? (clip != null && clip.name == animation ? clip : null);
            if (c == null) return false;
            playing = animation; started = Time.time; return true;
        }
        /// <summary>
        /// The play mode is ignored, and CrossFade below plays without fading, unlike Unity.
        /// </summary>
        public bool Play(PlayMode mode) { return Play(); }
        public void CrossFade(string animation) { Play(animation); }
        public void Stop() { playing = null; }
        public void Stop(string name) { if (playing == name) playing = null; }
        public bool IsPlaying(string name) { return playing == name && isPlaying; }
        public bool isPlaying
        {
            get
            {
                if (playing == null) return false;
                var c = GetClip(playing) ?? clip;
                var mode = wrapMode != WrapMode.Default ? wrapMode : c != null ? c.wrapMode : WrapMode.Once;
                if (mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever && c != null && Time.time - started >= c.length) playing = null;
                return playing != null;
            }
        }
        public System.Collections.IEnumerator GetEnumerator() { return clips.Values.GetEnumerator(); }
    }

    public sealed class ParticleSystem : Component
    {
        public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
        public enum MinMaxCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

        public struct MinMaxCurve
        {
            public MinMaxCurveMode mode;
            public float constantMin, constantMax;
            public float curveMultiplier;
            public MinMaxCurve(float constant) { mode = MinMaxCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) { mode = MinMaxCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }
            public float constant { get { return constantMax; } set { constantMax = value; } }
            /// <summary>
            /// The curve modes return constantMax here, unlike Unity, which evaluates the curve at
            /// the given time.
            /// </summary>
            public float Evaluate(float time) { return mode == MinMaxCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, time) : constantMax; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color, colorMin, colorMax;
            public MinMaxGradient(Color color) { this.color = colorMin = colorMax = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.duration; } set { ps.duration = value; } }
            public bool loop { get { return ps.loop; } set { ps.loop = value; } }
            public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value; } }
            public MinMaxCurve startDelay { get { return ps.startDelay; } set { ps.startDelay = value; } }
            public MinMaxCurve startSpeed { get { return ps.startSpeed; } set { ps.startSpeed = value; } }
            public MinMaxCurve startSize { get { return ps.startSize; } set { ps.startSize = value; } }
            public MinMaxCurve startRotation { get { return ps.startRotation; } set { ps.startRotation = value; } }
            public MinMaxGradient startColor { get { return ps.startColor; } set { ps.startColor = value; } }
            public float simulationSpeed { get { return ps.simulationSpeed; } set { ps.simulationSpeed = value; } }
            public int maxParticles { get { return ps.maxParticles; } set { ps.maxParticles = value; } }
            public bool useUnscaledTime { get { return ps.unscaled; } set { ps.unscaled = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.rateOverTime; } set { ps.rateOverTime = value; } }
            public float rateOverTimeMultiplier { get { return ps.rateOverTime.constant; } set { var r = ps.rateOverTime; r.constant = value; ps.rateOverTime = r; } }
            public MinMaxCurve rateOverDistance { get { return ps.rateOverDistance; } set { ps.rateOverDistance = value; } }
        }

        float duration = 5f, simulationSpeed = 1f;
        bool loop = true, playOnAwake = true, unscaled, emissionEnabled = true;
        int maxParticles = 1000;
        MinMaxCurve startLifetime = 5f, startDelay = 0f, startSpeed = 5f, startSize = 1f, startRotation = 0f, rateOverTime = 10f, rateOverDistance = 0f;
        MinMaxGradient startColor = Color.white;

        bool playing, paused, emitting;
        float startedAt, stoppedAt, pausedAt, extraParticles;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool useAutoRandomSeed { get; set; } = true;
        public uint randomSeed { get; set; }

        float Now { get { return unscaled ? Time.unscaledTime : Time.time; } }
        float Elapsed { get { return ((paused ? pausedAt : Now) - startedAt) * simulationSpeed; } }
        /// The particles would live until the last emitted one dies: duration (unless looping) plus the start lifetime.
        bool Alive
        {
            get
            {
                if (!playing) return false;
                if (paused) return true;
                float life = startLifetime.constantMax;
                if (emitting) return loop || Elapsed < startDelay.constantMax + duration + life;
                return (Now - stoppedAt) * simulationSpeed < life && (loop || Elapsed < startDelay.constantMax + duration + life);
            }
        }
        public bool isPlaying { get { return Alive && !paused; } }
        public bool isEmitting { get { return Alive && emitting && !paused && (loop || Elapsed < startDelay.constantMax + duration); } }
        public bool isStopped { get { return !Alive; } }
        public bool isPaused { get { return playing && paused; } }
        public float time { get { return !playing ? 0f : loop && duration > 0f ? Elapsed % duration : Math.Min(Elapsed, duration); } set { startedAt = Now - value / Math.Max(0.0001f, simulationSpeed); } }
        /// <summary>
        /// An estimate from the emission rate times the elapsed time (capped at the start lifetime)
        /// plus the counts passed to Emit; Unity counts its live simulated particles.
        /// </summary>
        public int particleCount
        {
            get
            {
                if (!Alive) return 0;
                float e = Math.Min(Elapsed, startLifetime.constantMax);
                return Math.Min(maxParticles, (int)(emissionEnabled && emitting ? rateOverTime.constantMax * e : 0f) + (int)extraParticles);
            }
        }

        void Awake() { if (playOnAwake) Play(false); }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (ps.paused) { ps.paused = false; ps.startedAt += ps.Now - ps.pausedAt; continue; }
                if (ps.playing && ps.emitting && ps.Alive) continue;
                ps.playing = true; ps.emitting = true; ps.startedAt = ps.Now; ps.extraParticles = 0f;
            }
        }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (!ps.playing) continue;
                ps.emitting = false; ps.stoppedAt = ps.Now; ps.paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.playing = false;
            }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (var ps in Systems(withChildren)) if (ps.playing && !ps.paused) { ps.paused = true; ps.pausedAt = ps.Now; } }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (var ps in Systems(withChildren)) { ps.extraParticles = 0f; if (!ps.emitting) ps.playing = false; } }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return Systems(withChildren).Any(ps => ps.Alive); }
        public void Emit(int count)
        {
            if (!playing) { playing = true; emitting = false; startedAt = stoppedAt = Now; }
            extraParticles += count;
        }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (restart || !ps.playing) { ps.playing = true; ps.emitting = true; ps.startedAt = ps.Now; }
                ps.paused = true; ps.pausedAt = ps.Now; ps.startedAt -= t / Math.Max(0.0001f, ps.simulationSpeed);
            }
        }
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public int cullingMask { get; set; } = -1;
    }
}

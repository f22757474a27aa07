/*
 * Defines command payloads for music, volume and sound-effect requests. Each is a mutable struct
 * that converts its data to and from a JSON object through uFrame.Json. Serialize writes each data
 * property under a key equal to its name, and Deserialize reads the same keys back, so the key
 * strings in both methods must stay in step. EndAction callbacks are delegates and no Serialize
 * method writes them, so code must assign them after Deserialize.
 */
namespace Welravia {
    using System;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    
    
    /// <summary>
    /// Carries a fade-in duration, a fade-out duration and an optional callback. As a struct it is
    /// copied on assignment, so setting properties on a copy leaves the original unchanged.
    /// </summary>
    public struct RefreshMusicCommand : uFrame.MVVM.IJSonSerializable {
        
        private float _FadeInDuration;
        
        private float _FadeOutDuration;
        
        /// <summary>
        /// Kept out of the JSON. Deserialize leaves it as it was, which is null on a fresh struct.
        /// </summary>
        private System.Action _EndAction;
        
        public float FadeInDuration {
            get {
                return this._FadeInDuration;
            }
            set {
                this._FadeInDuration = value;
            }
        }
        
        public float FadeOutDuration {
            get {
                return this._FadeOutDuration;
            }
            set {
                this._FadeOutDuration = value;
            }
        }
        
        public System.Action EndAction {
            get {
                return this._EndAction;
            }
            set {
                this._EndAction = value;
            }
        }
        
        /// <summary>
        /// Builds a new JSONClass on each call and returns its string form, so the struct itself is
        /// not changed.
        /// </summary>
        public string Serialize() {
            uFrame.Json.JSONClass jSONClass = new uFrame.Json.JSONClass();
            // For example, FadeInDuration 1.5 and FadeOutDuration 0.5 give an object with those
            // two keys and values, and no EndAction entry.
            jSONClass.Add("FadeInDuration", new uFrame.Json.JSONData(this.FadeInDuration));
            jSONClass.Add("FadeOutDuration", new uFrame.Json.JSONData(this.FadeOutDuration));
            return jSONClass.ToString();
        }
        
        /// <summary>
        /// Deserialize changes this instance in place, so it must be called on a variable. Called
        /// on a copy returned by a property, the change is lost.
        /// </summary>
        public void Deserialize(string json) {
            uFrame.Json.JSONNode jSONNode = uFrame.Json.JSON.Parse(json);
            // When a key's lookup compares equal to null, its property keeps its current value.
            // For example, an object holding only FadeInDuration set to 2 updates FadeInDuration
            // and leaves FadeOutDuration as before.
            if ((jSONNode["FadeInDuration"] != null)) {
                this.FadeInDuration = jSONNode["FadeInDuration"].AsFloat;
            }
            if ((jSONNode["FadeOutDuration"] != null)) {
                this.FadeOutDuration = jSONNode["FadeOutDuration"].AsFloat;
            }
        }
    }
    
    /// <summary>
    /// Names a channel, a target volume and a duration for the change. It holds no callback, and
    /// Serialize writes all three properties.
    /// </summary>
    public struct SetVolumeCommand : uFrame.MVVM.IJSonSerializable {
        
        private string _ChannelName;
        
        private float _Duration;
        
        private float _Volume;
        
        public string ChannelName {
            get {
                return this._ChannelName;
            }
            set {
                this._ChannelName = value;
            }
        }
        
        public float Duration {
            get {
                return this._Duration;
            }
            set {
                this._Duration = value;
            }
        }
        
        public float Volume {
            get {
                return this._Volume;
            }
            set {
                this._Volume = value;
            }
        }
        
        /// <summary>
        /// Volume and Duration are written as floats and ChannelName as a string.
        /// </summary>
        public string Serialize() {
            uFrame.Json.JSONClass jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("ChannelName", new uFrame.Json.JSONData(this.ChannelName));
            jSONClass.Add("Duration", new uFrame.Json.JSONData(this.Duration));
            jSONClass.Add("Volume", new uFrame.Json.JSONData(this.Volume));
            return jSONClass.ToString();
        }
        
        /// <summary>
        /// Each field is updated only when its key is present. For example, deserializing
        /// {"Volume":0.8} into a command with Duration 1 gives Volume 0.8 and Duration 1.
        /// </summary>
        public void Deserialize(string json) {
            uFrame.Json.JSONNode jSONNode = uFrame.Json.JSON.Parse(json);
            if ((jSONNode["ChannelName"] != null)) {
                this.ChannelName = jSONNode["ChannelName"].AsString;
            }
            if ((jSONNode["Duration"] != null)) {
                this.Duration = jSONNode["Duration"].AsFloat;
            }
            if ((jSONNode["Volume"] != null)) {
                this.Volume = jSONNode["Volume"].AsFloat;
            }
        }
    }
    
    /// <summary>
    /// Holds a single fade-out duration and a callback; only the duration goes into the JSON.
    /// </summary>
    public struct FadeOutMusicCommand : uFrame.MVVM.IJSonSerializable {
        
        private float _FadeOutDuration;
        
        private System.Action _EndAction;
        
        public float FadeOutDuration {
            get {
                return this._FadeOutDuration;
            }
            set {
                this._FadeOutDuration = value;
            }
        }
        
        public System.Action EndAction {
            get {
                return this._EndAction;
            }
            set {
                this._EndAction = value;
            }
        }
        
        /// <summary>
        /// Only FadeOutDuration is written, so the JSON for this command and for FadeInMusicCommand
        /// differ only by key name.
        /// </summary>
        public string Serialize() {
            uFrame.Json.JSONClass jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("FadeOutDuration", new uFrame.Json.JSONData(this.FadeOutDuration));
            return jSONClass.ToString();
        }
        
        /// <summary>
        /// If the key is absent, FadeOutDuration keeps its current value, which is 0 on a new
        /// struct.
        /// </summary>
        public void Deserialize(string json) {
            uFrame.Json.JSONNode jSONNode = uFrame.Json.JSON.Parse(json);
            if ((jSONNode["FadeOutDuration"] != null)) {
                this.FadeOutDuration = jSONNode["FadeOutDuration"].AsFloat;
            }
        }
    }
    
    /// <summary>
    /// Combines a RefreshMusic flag with the two fade durations and a callback. The flag is written
    /// as a JSON boolean and read back with AsBool.
    /// </summary>
    public struct ClearAllMusicCommand : uFrame.MVVM.IJSonSerializable {
        
        private bool _RefreshMusic;
        
        private float _FadeInDuration;
        
        private float _FadeOutDuration;
        
        private System.Action _EndAction;
        
        public bool RefreshMusic {
            get {
                return this._RefreshMusic;
            }
            set {
                this._RefreshMusic = value;
            }
        }
        
        public float FadeInDuration {
            get {
                return this._FadeInDuration;
            }
            set {
                this._FadeInDuration = value;
            }
        }
        
        public float FadeOutDuration {
            get {
                return this._FadeOutDuration;
            }
            set {
                this._FadeOutDuration = value;
            }
        }
        
        public System.Action EndAction {
            get {
                return this._EndAction;
            }
            set {
                this._EndAction = value;
            }
        }
        
        /// <summary>
        /// Key order here matches Deserialize, but lookup is by name, so order does not affect
        /// reading.
        /// </summary>
        public string Serialize() {
            uFrame.Json.JSONClass jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("RefreshMusic", new uFrame.Json.JSONData(this.RefreshMusic));
            jSONClass.Add("FadeInDuration", new uFrame.Json.JSONData(this.FadeInDuration));
            jSONClass.Add("FadeOutDuration", new uFrame.Json.JSONData(this.FadeOutDuration));
            return jSONClass.ToString();
        }
        
        /// <summary>
        /// Given input with only RefreshMusic set to true, the flag becomes true while both
        /// durations keep their earlier values, which are 0 on a fresh struct.
        /// </summary>
        public void Deserialize(string json) {
            uFrame.Json.JSONNode jSONNode = uFrame.Json.JSON.Parse(json);
            if ((jSONNode["RefreshMusic"] != null)) {
                this.RefreshMusic = jSONNode["RefreshMusic"].AsBool;
            }
            if ((jSONNode["FadeInDuration"] != null)) {
                this.FadeInDuration = jSONNode["FadeInDuration"].AsFloat;
            }
            if ((jSONNode["FadeOutDuration"] != null)) {
                this.FadeOutDuration = jSONNode["FadeOutDuration"].AsFloat;
            }
        }
    }
    
    /// <summary>
    /// Extends the music request with a SoundLayer enum and a PlayPoint string. Serialize writes
    /// five data properties, and EndAction is not among them.
    /// </summary>
    public struct SetMusicCommand : uFrame.MVVM.IJSonSerializable {
        
        /// <summary>
        /// Holds the enum's zero value until it is set or deserialized.
        /// </summary>
        private SoundLayer _SoundLayer;
        
        private string _PlayPoint;
        
        private bool _RefreshMusic;
        
        private float _FadeInDuration;
        
        private float _FadeOutDuration;
        
        private System.Action _EndAction;

        public SoundLayer SoundLayer {
            get {
                return this._SoundLayer;
            }
            set {
                this._SoundLayer = value;
            }
        }

        public string PlayPoint {
            get {
                return this._PlayPoint;
            }
            set {
                this._PlayPoint = value;
            }
        }
        
        public bool RefreshMusic {
            get {
                return this._RefreshMusic;
            }
            set {
                this._RefreshMusic = value;
            }
        }
        
        public float FadeInDuration {
            get {
                return this._FadeInDuration;
            }
            set {
                this._FadeInDuration = value;
            }
        }
        
        public float FadeOutDuration {
            get {
                return this._FadeOutDuration;
            }
            set {
                this._FadeOutDuration = value;
            }
        }
        
        public System.Action EndAction {
            get {
                return this._EndAction;
            }
            set {
                this._EndAction = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass jSONClass = new uFrame.Json.JSONClass();
            // The enum is stored as its integer value: a SoundLayer whose underlying value is 2 is
            // written as 2, and Deserialize casts it back from 2. Renumbering SoundLayer members
            // therefore changes the meaning of saved strings.
            jSONClass.Add("SoundLayer", new uFrame.Json.JSONData(((int)(this.SoundLayer))));
            jSONClass.Add("PlayPoint", new uFrame.Json.JSONData(this.PlayPoint));
            jSONClass.Add("RefreshMusic", new uFrame.Json.JSONData(this.RefreshMusic));
            jSONClass.Add("FadeInDuration", new uFrame.Json.JSONData(this.FadeInDuration));
            jSONClass.Add("FadeOutDuration", new uFrame.Json.JSONData(this.FadeOutDuration));
            return jSONClass.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode jSONNode = uFrame.Json.JSON.Parse(json);
            // Unlike the other keys, SoundLayer is assigned without a presence check, so each call
            // overwrites it with whatever AsInt returns for that key.
            this.SoundLayer = ((SoundLayer)(jSONNode["SoundLayer"].AsInt));
            // PlayPoint, the flag and the durations change only when their keys are present, so
            // missing ones keep their prior values.
            if ((jSONNode["PlayPoint"] != null)) {
                this.PlayPoint = jSONNode["PlayPoint"].AsString;
            }
            if ((jSONNode["RefreshMusic"] != null)) {
                this.RefreshMusic = jSONNode["RefreshMusic"].AsBool;
            }
            if ((jSONNode["FadeInDuration"] != null)) {
                this.FadeInDuration = jSONNode["FadeInDuration"].AsFloat;
            }
            if ((jSONNode["FadeOutDuration"] != null)) {
                this.FadeOutDuration = jSONNode["FadeOutDuration"].AsFloat;
            }
        }
    }
    
    /// <summary>
    /// Pairs a sound name with a WaitForComplete flag. Both are written to JSON and read back when
    /// present.
    /// </summary>
    public struct PlayEffectSoundCommand : uFrame.MVVM.IJSonSerializable {
        
        private bool _WaitForComplete;
        
        private string _SoundName;

        public bool WaitForComplete {
            get {
                return this._WaitForComplete;
            }
            set {
                this._WaitForComplete = value;
            }
        }

        public string SoundName {
            get {
                return this._SoundName;
            }
            set {
                this._SoundName = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("WaitForComplete", new uFrame.Json.JSONData(this.WaitForComplete));
            jSONClass.Add("SoundName", new uFrame.Json.JSONData(this.SoundName));
            return jSONClass.ToString();
        }
        
        /// <summary>
        /// A missing SoundName key leaves SoundName as it was, which is null on a fresh struct.
        /// </summary>
        public void Deserialize(string json) {
            uFrame.Json.JSONNode jSONNode = uFrame.Json.JSON.Parse(json);
            if ((jSONNode["WaitForComplete"] != null)) {
                this.WaitForComplete = jSONNode["WaitForComplete"].AsBool;
            }
            if ((jSONNode["SoundName"] != null)) {
                this.SoundName = jSONNode["SoundName"].AsString;
            }
        }
    }
    
    /// <summary>
    /// Counterpart of FadeOutMusicCommand for the fade-in duration: one serialized float plus a
    /// callback that is not serialized.
    /// </summary>
    public struct FadeInMusicCommand : uFrame.MVVM.IJSonSerializable {
        
        private float _FadeInDuration;
        
        private System.Action _EndAction;
        
        public float FadeInDuration {
            get {
                return this._FadeInDuration;
            }
            set {
                this._FadeInDuration = value;
            }
        }
        
        public System.Action EndAction {
            get {
                return this._EndAction;
            }
            set {
                this._EndAction = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("FadeInDuration", new uFrame.Json.JSONData(this.FadeInDuration));
            return jSONClass.ToString();
        }
        
        /// <summary>
        /// Reads back the one key that Serialize writes; if that key is missing, the current
        /// duration is kept.
        /// </summary>
        public void Deserialize(string json) {
            uFrame.Json.JSONNode jSONNode = uFrame.Json.JSON.Parse(json);
            if ((jSONNode["FadeInDuration"] != null)) {
                this.FadeInDuration = jSONNode["FadeInDuration"].AsFloat;
            }
        }
    }
    
    /// <summary>
    /// Has the same fields and JSON keys as PlayEffectSoundCommand, so a string from either one's
    /// Serialize deserializes into the other.
    /// </summary>
    public struct PlayUIEffectSoundCommand : uFrame.MVVM.IJSonSerializable {
        
        private bool _WaitForComplete;
        
        private string _SoundName;

        public bool WaitForComplete {
            get {
                return this._WaitForComplete;
            }
            set {
                this._WaitForComplete = value;
            }
        }

        public string SoundName {
            get {
                return this._SoundName;
            }
            set {
                this._SoundName = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("WaitForComplete", new uFrame.Json.JSONData(this.WaitForComplete));
            jSONClass.Add("SoundName", new uFrame.Json.JSONData(this.SoundName));
            return jSONClass.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode jSONNode = uFrame.Json.JSON.Parse(json);
            if ((jSONNode["WaitForComplete"] != null)) {
                this.WaitForComplete = jSONNode["WaitForComplete"].AsBool;
            }
            if ((jSONNode["SoundName"] != null)) {
                this.SoundName = jSONNode["SoundName"].AsString;
            }
        }
    }
    
    /// <summary>
    /// Like ClearAllMusicCommand but with a SoundLayer. Serialize writes four data properties and
    /// leaves out EndAction.
    /// </summary>
    public struct ClearMusicCommand : uFrame.MVVM.IJSonSerializable {
        
        private SoundLayer _SoundLayer;
        
        private bool _RefreshMusic;
        
        private float _FadeInDuration;
        
        private float _FadeOutDuration;
        
        private System.Action _EndAction;

        public SoundLayer SoundLayer {
            get {
                return this._SoundLayer;
            }
            set {
                this._SoundLayer = value;
            }
        }
        
        public bool RefreshMusic {
            get {
                return this._RefreshMusic;
            }
            set {
                this._RefreshMusic = value;
            }
        }
        
        public float FadeInDuration {
            get {
                return this._FadeInDuration;
            }
            set {
                this._FadeInDuration = value;
            }
        }
        
        public float FadeOutDuration {
            get {
                return this._FadeOutDuration;
            }
            set {
                this._FadeOutDuration = value;
            }
        }
        
        public System.Action EndAction {
            get {
                return this._EndAction;
            }
            set {
                this._EndAction = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass jSONClass = new uFrame.Json.JSONClass();
            // Stored as the enum's integer value, so the layer numbering must stay stable for
            // saved strings to keep their meaning.
            jSONClass.Add("SoundLayer", new uFrame.Json.JSONData(((int)(this.SoundLayer))));
            jSONClass.Add("RefreshMusic", new uFrame.Json.JSONData(this.RefreshMusic));
            jSONClass.Add("FadeInDuration", new uFrame.Json.JSONData(this.FadeInDuration));
            jSONClass.Add("FadeOutDuration", new uFrame.Json.JSONData(this.FadeOutDuration));
            return jSONClass.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode jSONNode = uFrame.Json.JSON.Parse(json);
            // As in SetMusicCommand, the stored integer is cast to SoundLayer on each call, with
            // no presence check. The other three fields follow the rule of keeping their value
            // when the key is absent.
            this.SoundLayer = ((SoundLayer)(jSONNode["SoundLayer"].AsInt));
            if ((jSONNode["RefreshMusic"] != null)) {
                this.RefreshMusic = jSONNode["RefreshMusic"].AsBool;
            }
            if ((jSONNode["FadeInDuration"] != null)) {
                this.FadeInDuration = jSONNode["FadeInDuration"].AsFloat;
            }
            if ((jSONNode["FadeOutDuration"] != null)) {
                this.FadeOutDuration = jSONNode["FadeOutDuration"].AsFloat;
            }
        }
    }
}

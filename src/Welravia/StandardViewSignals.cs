/*
 * Defines command and event payloads that can be turned into JSON text and read back. Each struct
 * keeps its data in private fields behind plain get/set properties. Its Serialize writes one JSON
 * member per property, named after that property, into a uFrame.Json.JSONClass. Its Deserialize
 * parses a string with uFrame.Json.JSON.Parse and copies back only the members whose lookup is not
 * null, so the key names in the two methods must be edited together. UIDepthChangedEvent is a
 * class, not a struct, and takes its data through its constructor instead of JSON.
 */
using UnityEngine;
using uFrame;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Services;
using uFrame.Serialization;
using uFrame.IOC;



namespace Welravia {
    public struct GenerateFxCommand : uFrame.MVVM.IJSonSerializable {
        
        private string _FxName;
        
        private UnityEngine.Vector3 _Position;
        
        private string _Name;
        
        private float _LoopDelay;
        
        private bool _PlayOnAwake;
        
        public string FxName {
            get {
                return _FxName;
            }
            set {
                _FxName = value;
            }
        }
        
        public UnityEngine.Vector3 Position {
            get {
                return _Position;
            }
            set {
                _Position = value;
            }
        }
        
        public string Name {
            get {
                return _Name;
            }
            set {
                _Name = value;
            }
        }
        
        public float LoopDelay {
            get {
                return _LoopDelay;
            }
            set {
                _LoopDelay = value;
            }
        }
        
        public bool PlayOnAwake {
            get {
                return _PlayOnAwake;
            }
            set {
                _PlayOnAwake = value;
            }
        }
        
        /// <summary>
        /// Members are added in property order: FxName, Position, Name, LoopDelay, PlayOnAwake.
        /// Position goes to JSONData as a Vector3 and is read back with AsVector3, so changing the
        /// type of any property means changing both this method and Deserialize. For example,
        /// FxName "Spark" with LoopDelay 0.5 appears in the text under the keys "FxName" and
        /// "LoopDelay".
        /// </summary>
        public string Serialize() {
            uFrame.Json.JSONClass _json = new uFrame.Json.JSONClass();
            _json.Add("FxName", new uFrame.Json.JSONData(this.FxName));
            _json.Add("Position", new uFrame.Json.JSONData(this.Position));
            _json.Add("Name", new uFrame.Json.JSONData(this.Name));
            _json.Add("LoopDelay", new uFrame.Json.JSONData(this.LoopDelay));
            _json.Add("PlayOnAwake", new uFrame.Json.JSONData(this.PlayOnAwake));
            return _json.ToString();
        }
        
        /// <summary>
        /// A property is set only when its key lookup is not null, so a member absent from the
        /// input leaves that property at its current value instead of resetting it. Because this is
        /// a struct, the assignments change only the instance the method is called on, and a copy
        /// taken earlier keeps its old values.
        /// </summary>
        public void Deserialize(string json) {
            uFrame.Json.JSONNode _jsonNode = uFrame.Json.JSON.Parse(json);
            if ((_jsonNode["FxName"] != null)) {
                this.FxName = _jsonNode["FxName"].AsString;
            }
            if ((_jsonNode["Position"] != null)) {
                this.Position = _jsonNode["Position"].AsVector3;
            }
            if ((_jsonNode["Name"] != null)) {
                this.Name = _jsonNode["Name"].AsString;
            }
            if ((_jsonNode["LoopDelay"] != null)) {
                this.LoopDelay = _jsonNode["LoopDelay"].AsFloat;
            }
            if ((_jsonNode["PlayOnAwake"] != null)) {
                this.PlayOnAwake = _jsonNode["PlayOnAwake"].AsBool;
            }
        }
    }
    
    /// <summary>
    /// Holds two strings, written with JSONData and read back with AsString under the keys
    /// ControlCommand and ObjectName.
    /// </summary>
    public struct ControlFxCommand : uFrame.MVVM.IJSonSerializable {
        
        private string _ControlCommand;
        
        private string _ObjectName;
        
        public string ControlCommand {
            get {
                return _ControlCommand;
            }
            set {
                _ControlCommand = value;
            }
        }
        
        public string ObjectName {
            get {
                return _ObjectName;
            }
            set {
                _ObjectName = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass _json = new uFrame.Json.JSONClass();
            _json.Add("ControlCommand", new uFrame.Json.JSONData(this.ControlCommand));
            _json.Add("ObjectName", new uFrame.Json.JSONData(this.ObjectName));
            return _json.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode _jsonNode = uFrame.Json.JSON.Parse(json);
            if ((_jsonNode["ControlCommand"] != null)) {
                this.ControlCommand = _jsonNode["ControlCommand"].AsString;
            }
            if ((_jsonNode["ObjectName"] != null)) {
                this.ObjectName = _jsonNode["ObjectName"].AsString;
            }
        }
    }
    
    /// <summary>
    /// Carries a single float, stored under the key ReadTime and read back with AsFloat.
    /// </summary>
    public struct AnalyticsGalleryPopupReadEvent : uFrame.MVVM.IJSonSerializable {
        
        private float _ReadTime;
        
        public float ReadTime {
            get {
                return _ReadTime;
            }
            set {
                _ReadTime = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass _json = new uFrame.Json.JSONClass();
            _json.Add("ReadTime", new uFrame.Json.JSONData(this.ReadTime));
            return _json.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode _jsonNode = uFrame.Json.JSON.Parse(json);
            if ((_jsonNode["ReadTime"] != null)) {
                this.ReadTime = _jsonNode["ReadTime"].AsFloat;
            }
        }
    }
    
    /// <summary>
    /// Holds two ints and a string. The ints are written as ints and read back with AsInt, under
    /// the same key names as the properties.
    /// </summary>
    public struct AnalyticsMinigameClearEvent : uFrame.MVVM.IJSonSerializable {
        
        private int _ClearTimespan;
        
        private string _GameName;
        
        private int _FailCount;
        
        public int ClearTimespan {
            get {
                return _ClearTimespan;
            }
            set {
                _ClearTimespan = value;
            }
        }
        
        public string GameName {
            get {
                return _GameName;
            }
            set {
                _GameName = value;
            }
        }
        
        public int FailCount {
            get {
                return _FailCount;
            }
            set {
                _FailCount = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass _json = new uFrame.Json.JSONClass();
            _json.Add("ClearTimespan", new uFrame.Json.JSONData(this.ClearTimespan));
            _json.Add("GameName", new uFrame.Json.JSONData(this.GameName));
            _json.Add("FailCount", new uFrame.Json.JSONData(this.FailCount));
            return _json.ToString();
        }
        
        /// <summary>
        /// Worked case: if only the GameName lookup is non-null, the checks skip ClearTimespan and
        /// FailCount. On a default struct those two stay 0, and only GameName changes.
        /// </summary>
        public void Deserialize(string json) {
            uFrame.Json.JSONNode _jsonNode = uFrame.Json.JSON.Parse(json);
            if ((_jsonNode["ClearTimespan"] != null)) {
                this.ClearTimespan = _jsonNode["ClearTimespan"].AsInt;
            }
            if ((_jsonNode["GameName"] != null)) {
                this.GameName = _jsonNode["GameName"].AsString;
            }
            if ((_jsonNode["FailCount"] != null)) {
                this.FailCount = _jsonNode["FailCount"].AsInt;
            }
        }
    }
    
    /// <summary>
    /// Follows the same pattern with an int Timespan and a string EventID. The keys written here
    /// must match those read in Deserialize below, or a round trip would lose that value.
    /// </summary>
    public struct AnalyticsQuestEndEvent : uFrame.MVVM.IJSonSerializable {
        
        private int _Timespan;
        
        private string _EventID;
        
        public int Timespan {
            get {
                return _Timespan;
            }
            set {
                _Timespan = value;
            }
        }
        
        public string EventID {
            get {
                return _EventID;
            }
            set {
                _EventID = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass _json = new uFrame.Json.JSONClass();
            _json.Add("Timespan", new uFrame.Json.JSONData(this.Timespan));
            _json.Add("EventID", new uFrame.Json.JSONData(this.EventID));
            return _json.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode _jsonNode = uFrame.Json.JSON.Parse(json);
            if ((_jsonNode["Timespan"] != null)) {
                this.Timespan = _jsonNode["Timespan"].AsInt;
            }
            if ((_jsonNode["EventID"] != null)) {
                this.EventID = _jsonNode["EventID"].AsString;
            }
        }
    }
    
    /// <summary>
    /// Has no fields. Serialize returns the text of an empty JSONClass and Deserialize ignores its
    /// argument, so every instance serializes the same and only the type itself carries meaning.
    /// </summary>
    public struct ClearFxCommand : uFrame.MVVM.IJSonSerializable {
        
        public string Serialize() {
            uFrame.Json.JSONClass _json = new uFrame.Json.JSONClass();
            return _json.ToString();
        }
        
        public void Deserialize(string json) {
        }
    }
    
    public class UIDepthChangedEvent : UIDepthChangedEventBase {
        
        /// <summary>
        /// The callback parameter is optional and defaults to null, so Callback stays null unless
        /// the caller passes one. Both values are stored in properties that this class does not
        /// declare itself.
        /// </summary>
        public UIDepthChangedEvent(UIDepthChangeType uiDepthChangeType, UnityEngine.Events.UnityAction callback = null) {
            this.UIDepthChangeType = uiDepthChangeType;
            this.Callback = callback;
        }
    }
}

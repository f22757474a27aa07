/*
 * Declares the messages sent through the uFrame event aggregator: commands and analytics events as
 * structs, plus a class base for UI depth changes. Each type implements IJSonSerializable.
 * Serialize builds a JSONClass keyed by property name, and Deserialize reads the same keys back.
 * Delegates and Unity object references never go into the JSON; they only travel with the
 * in-memory message. Types with no data serialize to an empty JSON object and ignore the input to
 * Deserialize. In this document, AnalyticsService subscribes to the hint-use and purchase events,
 * and PatchService subscribes to ExecutePatchCommand.
 */
namespace Welravia
{    
    using System;
    using uFrame.MVVM;
    using uFrame.Serialization;
    using uFrame.Json;
    using UnityEngine;
    using UnityEngine.Events;
    // Messages / Commands / Events
    
    /// <summary>
    /// Event will triggered when initalize second game success.
    /// </summary>
    public struct AnalyticsStartSecondGameEvent : uFrame.MVVM.IJSonSerializable
    {
        /// <summary>
        /// With no fields, the result is just the text of an empty JSONClass, and Deserialize below
        /// accepts any string without reading it.
        /// </summary>
        public string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            return result.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Command for unlock achievement
    /// </summary>
    public struct UnlockAchievementCommand : uFrame.MVVM.IJSonSerializable
    {
        private string _AchievementID;
        
        public string AchievementID
        {
            get { return _AchievementID; }
            set { _AchievementID = value; }   
        }
        
        /// <summary>
        /// AchievementID is written under a key with the same name, and Deserialize reads that key
        /// back.
        /// </summary>
        public string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            result.Add("AchievementID", new JSONData(AchievementID));
            return result.ToString();
        }

        public void Deserialize(string json)
        {
            // A key is read only when the parsed object gives a non-null node for it. Otherwise
            // AchievementID keeps its current value, so a default instance stays null.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            if (jsonObject["AchievementID"] != null)
            {
                AchievementID = jsonObject["AchievementID"].AsString;
                
            }
        }
    }
    
    /// <summary>
    /// Message for show achievement
    /// </summary>
    public struct ShowAchievementCommand : uFrame.MVVM.IJSonSerializable
    {
        
        public string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            return result.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }
    
    /// <summary>
    /// Event will triggered when quest began 
    /// </summary>
    public struct AnalyticsQuestStartEvent : uFrame.MVVM.IJSonSerializable
    {
        /// <summary>
        /// EventID is a string identifier, and Timespan is an integer that goes through JSON as a
        /// number.
        /// </summary>
        private string _EventID;
        private int _Timespan;
        
        public string EventID
        {
            get { return _EventID; }
            set { _EventID = value; }   
        }
        
        public int Timespan
        {
            get { return _Timespan; }
            set { _Timespan = value; }   
        }
        
        public string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            result.Add("EventID", new JSONData(EventID));
            // The int goes in through the JSONData numeric overload and comes back through AsInt
            // in Deserialize. For example, Timespan 42 writes 42 and reads back as 42.
            result.Add("Timespan", new JSONData(Timespan));
            return result.ToString();
        }

        public void Deserialize(string json)
        {
            // Each key is handled on its own. If the JSON has only EventID, Timespan keeps its
            // prior value, which is 0 on a default struct.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            if (jsonObject["EventID"] != null)
            {
                EventID = jsonObject["EventID"].AsString;
                
            }
            
            if (jsonObject["Timespan"] != null)
            {
                Timespan = jsonObject["Timespan"].AsInt;
                
            }
        }
    }
    
    /// <summary>
    /// Event will triggered when there is a new artwork collected
    /// </summary>
    public struct AnalyticsGalleryCollectEvent : uFrame.MVVM.IJSonSerializable
    {
        /// <summary>
        /// Carries no data. The type itself is the signal, so both methods are empty round trips.
        /// </summary>
        public string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            return result.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }
    
    /// <summary>
    /// Checks when to execute patch by version
    /// </summary>
    public struct ExecutePatchCommand : uFrame.MVVM.IJSonSerializable
    {
        /// <summary>
        /// PatchService reacts to this command alone; it needs no payload, so the JSON is always
        /// empty.
        /// </summary>
        public string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            return result.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }
    
    /// <summary>
    /// Message for generate fx 
    /// </summary>
    public struct GenerateFxToTargetCommand : uFrame.MVVM.IJSonSerializable
    {
        private string _FxName;
        private float _LoopDelay;
        private string _Name;
        private bool _PlayOnAwake;
        /// <summary>
        /// This is a live scene reference, so it is left out of Serialize and Deserialize and
        /// survives only in the in-memory command.
        /// </summary>
        private GameObject _TargetObject;

        public string FxName
        {
            get { return _FxName; }
            set { _FxName = value; }
        }

        public float LoopDelay
        {
            get { return _LoopDelay; }
            set { _LoopDelay = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public bool PlayOnAwake
        {
            get { return _PlayOnAwake; }
            set { _PlayOnAwake = value; }
        }

        public GameObject TargetObject
        {
            get { return _TargetObject; }
            set { _TargetObject = value; }
        }

        /// <summary>
        /// Only FxName, LoopDelay, Name and PlayOnAwake are written, each under its own property
        /// name.
        /// </summary>
        public string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            result.Add("FxName", new JSONData(FxName));
            // The float is read back with AsFloat, and PlayOnAwake is read back with AsBool, so
            // each value keeps its type through the text form.
            result.Add("LoopDelay", new JSONData(LoopDelay));
            result.Add("Name", new JSONData(Name));
            result.Add("PlayOnAwake", new JSONData(PlayOnAwake));
            return result.ToString();
        }

        public void Deserialize(string json)
        {
            var jsonObject = uFrame.Json.JSON.Parse(json);
            if (jsonObject["FxName"] != null)
            {
                FxName = jsonObject["FxName"].AsString;
            }

            if (jsonObject["LoopDelay"] != null)
            {
                LoopDelay = jsonObject["LoopDelay"].AsFloat;
            }
            
            if (jsonObject["Name"] != null)
            {
                Name = jsonObject["Name"].AsString;
            }

            if (jsonObject["PlayOnAwake"] != null)
            {
                PlayOnAwake = jsonObject["PlayOnAwake"].AsBool;
            }
        }
    }
    
    /// <summary>
    /// Event will triggered when there is IAP in inde-apps purchase 
    /// </summary>
    public struct AnalyticsIAPPurchaseEvent : uFrame.MVVM.IJSonSerializable
    {
        /// <summary>
        /// AnalyticsService logs these two values as the event_id and product_id parameters of its
        /// custom purchase event.
        /// </summary>
        private string _EventID;
        private string _ProductID;
        
        public string EventID
        {
            get { return _EventID; }
            set { _EventID = value; }   
        }
        
        public string ProductID
        {
            get { return _ProductID; }
            set { _ProductID = value; }   
        }
        
        public string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            result.Add("EventID", new JSONData(EventID));
            result.Add("ProductID", new JSONData(ProductID));
            return result.ToString();
        }

        public void Deserialize(string json)
        {
            var jsonObject = uFrame.Json.JSON.Parse(json);
            if (jsonObject["EventID"] != null)
            {
                EventID = jsonObject["EventID"].AsString;
                
            }
            
            if (jsonObject["ProductID"] != null)
            {
                ProductID = jsonObject["ProductID"].AsString;
                
            }
        }
    }
    
    /// <summary>
    /// Message for request ads via callback regarding succeed or failed 
    /// </summary>
    public struct RequestAdsCommand : uFrame.MVVM.IJSonSerializable
    {
        /// <summary>
        /// Invoked by whoever handles the request, depending on whether the ad succeeded or failed.
        /// Being delegates, they are not serialized, so Serialize returns an empty object.
        /// </summary>
        private Action _CallbackOnSuccess;
        private Action _CallbackOnFail;
        
        public Action CallbackOnSuccess
        {
            get { return _CallbackOnSuccess; }
            set { _CallbackOnSuccess = value; }   
        }
        
        public Action CallbackOnFail
        {
            get { return _CallbackOnFail; }
            set { _CallbackOnFail = value; }   
        }
        
        public string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            return result.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }
    
    /// <summary>
    /// Event will triggered when there is hint use 
    /// </summary>
    public struct AnalyticsHintUseEvent : uFrame.MVVM.IJSonSerializable
    {
        /// <summary>
        /// AnalyticsService sends this value as the event_full_id parameter of its hint_use log
        /// entry.
        /// </summary>
        private string _EventID;

        public string EventID
        {
            get { return _EventID; }
            set { _EventID = value; }   
        }
        
        public string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            result.Add("EventID", new JSONData(EventID));
            return result.ToString();
        }

        public void Deserialize(string json)
        {
            var jsonObject = uFrame.Json.JSON.Parse(json);
            if (jsonObject["EventID"] != null)
            {
                EventID = jsonObject["EventID"].AsString;
                
            }
        }
    }
    
    /// <summary>
    /// This is a class, not a struct, and its Serialize and Deserialize are virtual, so a derived
    /// type can add fields to the JSON.
    /// </summary>
    public class UIDepthChangedEventBase : uFrame.MVVM.IJSonSerializable
    {
        private UIDepthChangeType _UIDepthChangeType;
        private UnityAction _Callback;

        public UIDepthChangedEventBase()
        {
        }
        
        public UIDepthChangeType UIDepthChangeType
        {
            get { return _UIDepthChangeType; }
            set { _UIDepthChangeType = value; }   
        }
        
        /// <summary>
        /// The callback is never written to JSON, so a deserialized instance keeps whatever
        /// Callback it already held.
        /// </summary>
        public UnityAction Callback
        {
            get { return _Callback; }
            set { _Callback = value; }   
        }
        
        public virtual string Serialize()
        {
            var result = new uFrame.Json.JSONClass();
            // The enum is stored as its underlying integer, for example the member with value 1 is
            // written as 1.
            result.Add("UIDepthChangeType", new JSONData((int)this.UIDepthChangeType));
            return result.ToString();
        }

        public virtual void Deserialize(string json)
        {
            var jsonObject = uFrame.Json.JSON.Parse(json);
            // The integer is cast straight back to UIDepthChangeType, so any stored number becomes
            // an enum value even if no member is named for it.
            this.UIDepthChangeType = (UIDepthChangeType)(jsonObject["UIDepthChangeType"].AsInt);
        }
    }
}

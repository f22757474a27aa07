/*
 * Holds five hint values, four strings and one flag, and converts them to and from a flat JSON
 * object keyed by the property names. Serialize writes every field, and Deserialize reads back
 * only the keys it finds, so the struct value itself is the only state a round trip has to
 * restore.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct LondonJournalItemHintInfo : IJSonSerializable
	{
	    private string _LevelName;
	    
	    private string _TriggerName;
	    
	    private string _AdditionalInfo;
	    
	    private string _TimelineQuestMainName;
	    
	    private bool _ShouldShowTimelineHint;
	    
	    public string LevelName
	    {
	        get
	        {
	            return _LevelName;
	        }
	        set
	        {
	            _LevelName = value;
	        }
	    }
	    
	    public string TriggerName
	    {
	        get
	        {
	            return _TriggerName;
	        }
	        set
	        {
	            _TriggerName = value;
	        }
	    }
	    
	    public string AdditionalInfo
	    {
	        get
	        {
	            return _AdditionalInfo;
	        }
	        set
	        {
	            _AdditionalInfo = value;
	        }
	    }
	    
	    public string TimelineQuestMainName
	    {
	        get
	        {
	            return _TimelineQuestMainName;
	        }
	        set
	        {
	            _TimelineQuestMainName = value;
	        }
	    }
	    
	    public bool ShouldShowTimelineHint
	    {
	        get
	        {
	            return _ShouldShowTimelineHint;
	        }
	        set
	        {
	            _ShouldShowTimelineHint = value;
	        }
	    }
	    /// <summary>
	    /// Writes all five fields in one fixed set of keys; each key string must match the one read
	    /// in Deserialize, or that value will not survive a round trip.
	    /// </summary>
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            json.Add("LevelName", new uFrame.Json.JSONData(LevelName));
	            json.Add("TriggerName", new uFrame.Json.JSONData(TriggerName));
	            json.Add("AdditionalInfo", new uFrame.Json.JSONData(AdditionalInfo));
	            json.Add("TimelineQuestMainName", new uFrame.Json.JSONData(TimelineQuestMainName));
	            json.Add("ShouldShowTimelineHint", new uFrame.Json.JSONData(ShouldShowTimelineHint));
	            return json.ToString();
	    }
	    
	    /// <summary>
	    /// Changes this struct in place, so calling it on a copy, such as a value taken out of a
	    /// collection, leaves the original unchanged.
	    /// </summary>
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
	            // Each key is applied only if present, so fields missing from the input keep their
	            // current values rather than being cleared; an empty object changes nothing.
	            if (jsonObject["LevelName"] != null)
	            	LevelName = jsonObject["LevelName"].AsString;
	            if (jsonObject["TriggerName"] != null)
	            	TriggerName = jsonObject["TriggerName"].AsString;
	            if (jsonObject["AdditionalInfo"] != null)
	            	AdditionalInfo = jsonObject["AdditionalInfo"].AsString;
	            if (jsonObject["TimelineQuestMainName"] != null)
	            	TimelineQuestMainName = jsonObject["TimelineQuestMainName"].AsString;
	            if (jsonObject["ShouldShowTimelineHint"] != null)
	            	ShouldShowTimelineHint = jsonObject["ShouldShowTimelineHint"].AsBool;
	    }
	}
}

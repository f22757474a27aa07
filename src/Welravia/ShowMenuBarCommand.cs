/*
 * Carries two flags, ShouldShowDirectly and ShouldOutDirectly, and round-trips both through a JSON
 * object keyed by their names.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct ShowMenuBarCommand : IJSonSerializable
	{
	    private bool _ShouldShowDirectly;
	    
	    private bool _ShouldOutDirectly;
	    
	    public bool ShouldShowDirectly
	    {
	        get
	        {
	            return _ShouldShowDirectly;
	        }
	        set
	        {
	            _ShouldShowDirectly = value;
	        }
	    }
	    
	    public bool ShouldOutDirectly
	    {
	        get
	        {
	            return _ShouldOutDirectly;
	        }
	        set
	        {
	            _ShouldOutDirectly = value;
	        }
	    }
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            // Both flags are always written, even when false, so a serialized command fully
	            // describes the pair.
	            json.Add("ShouldShowDirectly", new uFrame.Json.JSONData(ShouldShowDirectly));
	            json.Add("ShouldOutDirectly", new uFrame.Json.JSONData(ShouldOutDirectly));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
	            // Each flag is read on its own: an object holding only ShouldShowDirectly sets
	            // that one and leaves ShouldOutDirectly at its current value, false on a default
	            // struct.
	            if (jsonObject["ShouldShowDirectly"] != null)
	            	ShouldShowDirectly = jsonObject["ShouldShowDirectly"].AsBool;
	            if (jsonObject["ShouldOutDirectly"] != null)
	            	ShouldOutDirectly = jsonObject["ShouldOutDirectly"].AsBool;
	    }
	}
}

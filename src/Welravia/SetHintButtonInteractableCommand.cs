/*
 * Carries a single boolean, Active, and round-trips it through a one-key JSON object.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct SetHintButtonInteractableCommand : IJSonSerializable
	{
	    private bool _Active;
	    
	    public bool Active
	    {
	        get
	        {
	            return _Active;
	        }
	        set
	        {
	            _Active = value;
	        }
	    }
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            json.Add("Active", new uFrame.Json.JSONData(Active));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
	            // AsBool converts the stored value back to a bool; a missing Active key leaves the
	            // flag as it was, which is false on a freshly defaulted struct.
	            if (jsonObject["Active"] != null)
	            	Active = jsonObject["Active"].AsBool;
	    }
	}
}

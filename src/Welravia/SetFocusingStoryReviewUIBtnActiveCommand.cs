/*
 * Carries one on/off flag and converts it to and from a JSON object with an IsActive key.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct SetFocusingStoryReviewUIBtnActiveCommand : IJSonSerializable
	{
	    private bool _IsActive;
	    
	    public bool IsActive
	    {
	        get
	        {
	            return _IsActive;
	        }
	        set
	        {
	            _IsActive = value;
	        }
	    }
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            json.Add("IsActive", new uFrame.Json.JSONData(IsActive));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
	            // The flag is applied only when the key is present; otherwise it keeps its current
	            // value, which is false for a default struct.
	            if (jsonObject["IsActive"] != null)
	            	IsActive = jsonObject["IsActive"].AsBool;
	    }
	}
}

/*
 * Carries no data: its serialized form is an empty JSON object, and Deserialize does nothing with
 * the text it receives.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct OpenSettingsUICommand : IJSonSerializable
	{
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    }
	}
}

/*
 * Carries one text message and converts it to and from a JSON object with a single Message key.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct MinigameMessageCommand : IJSonSerializable
	{
	    private string _Message;
	    
	    public string Message
	    {
	        get
	        {
	            return _Message;
	        }
	        set
	        {
	            _Message = value;
	        }
	    }
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            json.Add("Message", new uFrame.Json.JSONData(Message));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
	            // Message is overwritten only when the key exists, so parsing an object without it
	            // keeps whatever text the struct already held.
	            if (jsonObject["Message"] != null)
	            	Message = jsonObject["Message"].AsString;
	    }
	}
}

/*
 * Carries a minigame category and a float time, storing the enum as its integer value in a two-key
 * JSON object and casting it back on read.
 */
using System;
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct SetMinigameTimerCommand : IJSonSerializable
	{
	    private MinigameCategory _Category;
	    
	    private float _Time;
	    
            public MinigameCategory Category
	    {
	        get
	        {
	            return _Category;
	        }
	        set
	        {
	            _Category = value;
	        }
	    }
	    
	    public float Time
	    {
	        get
	        {
	            return _Time;
	        }
	        set
	        {
	            _Time = value;
	        }
	    }
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
                    // The enum is written as its underlying number: a Category with value 2 is
                    // stored as 2, so changing enum values changes what stored data means.
                    json.Add("Category", new uFrame.Json.JSONData((Int32)Category));
	            json.Add("Time", new uFrame.Json.JSONData(Time));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
                    // Category has no presence check, unlike Time, so every call overwrites it
                    // with whatever AsInt gives for that key.
                    Category = ((MinigameCategory)jsonObject["Category"].AsInt);
	            if (jsonObject["Time"] != null)
	            	Time = jsonObject["Time"].AsFloat;
	    }
	}
}

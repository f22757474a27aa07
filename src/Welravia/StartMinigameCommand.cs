/*
 * Carries the settings for starting a minigame: a goal, a category, a timer, a number and a
 * password string. Serialize writes all five into one JSON object, storing the category enum as
 * its integer, and Deserialize restores them, skipping absent keys for every field except the
 * category.
 */
using System;
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct StartMinigameCommand : IJSonSerializable
	{
	    private int _Goal;
	    
	    private MinigameCategory _MinigameCategory;
	    
	    private float _Timer;
	    
	    private int _MinigameNumber;
	    
	    private string _Password;
	    
	    public int Goal
	    {
	        get
	        {
	            return _Goal;
	        }
	        set
	        {
	            _Goal = value;
	        }
	    }
	    
	    public MinigameCategory MinigameCategory
	    {
	        get
	        {
	            return _MinigameCategory;
	        }
	        set
	        {
	            _MinigameCategory = value;
	        }
	    }
	    
	    public float Timer
	    {
	        get
	        {
	            return _Timer;
	        }
	        set
	        {
	            _Timer = value;
	        }
	    }
	    
	    public int MinigameNumber
	    {
	        get
	        {
	            return _MinigameNumber;
	        }
	        set
	        {
	            _MinigameNumber = value;
	        }
	    }
	    
	    public string Password
	    {
	        get
	        {
	            return _Password;
	        }
	        set
	        {
	            _Password = value;
	        }
	    }
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            json.Add("Goal", new uFrame.Json.JSONData(Goal));
	            // The cast writes the enum's numeric value: a category whose value is 1 becomes 1
	            // in the JSON and is cast back to the same member on read.
	            json.Add("MinigameCategory", new uFrame.Json.JSONData((Int32)MinigameCategory));
	            json.Add("Timer", new uFrame.Json.JSONData(Timer));
	            json.Add("MinigameNumber", new uFrame.Json.JSONData(MinigameNumber));
	            json.Add("Password", new uFrame.Json.JSONData(Password));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
	            if (jsonObject["Goal"] != null)
	            	Goal = jsonObject["Goal"].AsInt;
	            // The only field read without a presence check, so every call replaces it with
	            // whatever AsInt returns for that key.
	            MinigameCategory = ((MinigameCategory)jsonObject["MinigameCategory"].AsInt);
	            if (jsonObject["Timer"] != null)
	            	Timer = jsonObject["Timer"].AsFloat;
	            if (jsonObject["MinigameNumber"] != null)
	            	MinigameNumber = jsonObject["MinigameNumber"].AsInt;
	            // Password is stored as an ordinary string value like the other text fields; a
	            // missing key keeps the current value, null on a default struct.
	            if (jsonObject["Password"] != null)
	            	Password = jsonObject["Password"].AsString;
	    }
	}
}

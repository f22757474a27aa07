/*
 * Carries a category as plain text and round-trips it through a one-key JSON object named
 * Category.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct OpenTutorialCommand : IJSonSerializable
	{
	    private string _Category;
	    
	    public string Category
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
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            json.Add("Category", new uFrame.Json.JSONData(Category));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
	            // Category is a string here, so it is copied as text with no enum cast; an absent
	            // key keeps the old value.
	            if (jsonObject["Category"] != null)
	            	Category = jsonObject["Category"].AsString;
	    }
	}
}

/*
 * Carries a single item name and round-trips it through a JSON object under the ItemName key.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct OpenLondonJournalUICommand : IJSonSerializable
	{
	    private string _ItemName;
	    
	    public string ItemName
	    {
	        get
	        {
	            return _ItemName;
	        }
	        set
	        {
	            _ItemName = value;
	        }
	    }
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            json.Add("ItemName", new uFrame.Json.JSONData(ItemName));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
	            // A missing ItemName key leaves the existing name in place; the check tests only
	            // whether the key is present, not what text it holds.
	            if (jsonObject["ItemName"] != null)
	            	ItemName = jsonObject["ItemName"].AsString;
	    }
	}
}

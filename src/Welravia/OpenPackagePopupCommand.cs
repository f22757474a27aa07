/*
 * Carries one product identifier string and converts it to and from a JSON object holding it under
 * PackageProductID.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct OpenPackagePopupCommand : IJSonSerializable
	{
	    private string _PackageProductID;
	    
	    public string PackageProductID
	    {
	        get
	        {
	            return _PackageProductID;
	        }
	        set
	        {
	            _PackageProductID = value;
	        }
	    }
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            // The key written here must stay identical to the one tested in Deserialize, since
	            // a mismatch would drop the identifier on reload without any error.
	            json.Add("PackageProductID", new uFrame.Json.JSONData(PackageProductID));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
	            if (jsonObject["PackageProductID"] != null)
	            	PackageProductID = jsonObject["PackageProductID"].AsString;
	    }
	}
}

/*
 * Carries one character, stored in JSON as the integer value of its PhantomCharacters enum member
 * and cast back to the enum when read.
 */
using System;
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct UnlockCharacterInfoCommand : IJSonSerializable
	{
	    private PhantomCharacters _Character;
	    
            public PhantomCharacters Character
	    {
	        get
	        {
	            return _Character;
	        }
	        set
	        {
	            _Character = value;
	        }
	    }
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
                    json.Add("Character", new uFrame.Json.JSONData((Int32)Character));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
                    // Overwritten on every call with no presence check; the integer read back is
                    // cast straight to the enum.
                    Character = ((PhantomCharacters)jsonObject["Character"].AsInt);
	    }
	}
}

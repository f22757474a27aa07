/*
 * Carries two characters, a subject and a target, and stores each one in a JSON object as the
 * integer value of its PhantomCharacters member.
 */
using System;
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public struct ShowCharInfoNotiCommand : IJSonSerializable
	{
	    private PhantomCharacters _SubjectCharacter;
	    
	    private PhantomCharacters _TargetCharacter;
	    
            public PhantomCharacters SubjectCharacter
	    {
	        get
	        {
	            return _SubjectCharacter;
	        }
	        set
	        {
	            _SubjectCharacter = value;
	        }
	    }
	    
	    public PhantomCharacters TargetCharacter
	    {
	        get
	        {
	            return _TargetCharacter;
	        }
	        set
	        {
	            _TargetCharacter = value;
	        }
	    }
	    public string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
                    // Casting to Int32 stores the enum's numeric value, not its name; for example
                    // a member with value 5 is written as 5 and read back as that same member.
                    json.Add("SubjectCharacter", new uFrame.Json.JSONData((Int32)SubjectCharacter));
                    json.Add("TargetCharacter", new uFrame.Json.JSONData((Int32)TargetCharacter));
	            return json.ToString();
	    }
	    
	    public void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
                    // Both fields are overwritten on every call, with no check that the keys exist
                    // or that the number matches a defined member.
                    SubjectCharacter = ((PhantomCharacters)jsonObject["SubjectCharacter"].AsInt);
                    TargetCharacter = ((PhantomCharacters)jsonObject["TargetCharacter"].AsInt);
	    }
	}
}

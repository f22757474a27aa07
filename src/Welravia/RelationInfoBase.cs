/*
 * Holds a relation entry's data and converts four of its five values to and from a flat JSON
 * object. Serialize writes StoneNum, QuestMainName, Description and IsUnlocked, and Deserialize
 * reads back whichever of those keys are present. Both methods are virtual, so a subclass can
 * extend the format.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;

namespace Welravia
{
	public class RelationInfoBase : IJSonSerializable
	{
		public RelationInfoBase()
		{
		}
		
	    /// <summary>
	    /// Not written by Serialize or read by Deserialize, so it is lost on a JSON round trip and
	    /// must be set again by other code.
	    /// </summary>
	    private GameDataEditor.GDERelationInfoData _GDEData;
	    
	    private int _StoneNum;
	    
	    private string _QuestMainName;
	    
	    private string _Description;
	    
	    private bool _IsUnlocked;
	    
	    	public GameDataEditor.GDERelationInfoData GDEData
	    	{
	    	    get
	    	    {
	    	        return _GDEData;
	    	    }
	    	    set
	    	    {
	    	        _GDEData = value;
	    	    }
	    	}
	    
	    	public int StoneNum
	    	{
	    	    get
	    	    {
	    	        return _StoneNum;
	    	    }
	    	    set
	    	    {
	    	        _StoneNum = value;
	    	    }
	    	}
	    
	    	public string QuestMainName
	    	{
	    	    get
	    	    {
	    	        return _QuestMainName;
	    	    }
	    	    set
	    	    {
	    	        _QuestMainName = value;
	    	    }
	    	}
	    
	    public string Description
	    {
	        get
	        {
	            return _Description;
	        }
	        set
	        {
	            _Description = value;
	        }
	    }
	    
	    	public bool IsUnlocked
	    	{
	    	    get
	    	    {
	    	        return _IsUnlocked;
	    	    }
	    	    set
	    	    {
	    	        _IsUnlocked = value;
	    	    }
	    	}

	    public virtual string Serialize()
	    {
	    	var json = new uFrame.Json.JSONClass();
	    	
	            json.Add("StoneNum", new uFrame.Json.JSONData(StoneNum));
	            json.Add("QuestMainName", new uFrame.Json.JSONData(QuestMainName));
	            json.Add("Description", new uFrame.Json.JSONData(Description));
	            json.Add("IsUnlocked", new uFrame.Json.JSONData(IsUnlocked));
	            return json.ToString();
	    }
	    
	    /// <summary>
	    /// Because this is a class, Deserialize updates the one instance that every reference
	    /// points to, and absent keys leave existing values untouched.
	    /// </summary>
	    public virtual void Deserialize(string json)
	    {
	    	var jsonObject = uFrame.Json.JSON.Parse(json);
	    	
	            // StoneNum is read with AsInt; for example a stored 3 comes back as 3, and a
	            // missing key keeps the value the constructor set.
	            if (jsonObject["StoneNum"] != null)
	            	StoneNum = jsonObject["StoneNum"].AsInt;
	            if (jsonObject["QuestMainName"] != null)
	            	QuestMainName = jsonObject["QuestMainName"].AsString;
	            if (jsonObject["Description"] != null)
	            	Description = jsonObject["Description"].AsString;
	            if (jsonObject["IsUnlocked"] != null)
	            	IsUnlocked = jsonObject["IsUnlocked"].AsBool;
	    }
	}
}

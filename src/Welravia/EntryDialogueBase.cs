/*
 * Describes one dialogue entry of a quest: the quest's main name, an entry number and its list of
 * dialogue elements.
 */
using System.Collections.Generic;
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public class EntryDialogueBase : uFrame.MVVM.IJSonSerializable
	{

		private string _QuestMainName;

		private int _EntryNum;

		private List<DialogueElement> _DialogueElementList;
		public string QuestMainName
		{
			get { return _QuestMainName; }
			set { _QuestMainName = value; }
		}

		public int EntryNum
		{
			get { return _EntryNum; }
			set { _EntryNum = value; }
		}

		public List<DialogueElement> DialogueElementList
		{
			get { return _DialogueElementList; }
			set { _DialogueElementList = value; }
		}
		/// <summary>
		/// Only QuestMainName and EntryNum are written; DialogueElementList stays in memory and is
		/// absent from the JSON.
		/// </summary>
		public virtual string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			wrapper.Add("QuestMainName", new JSONData(QuestMainName));
			wrapper.Add("EntryNum", new JSONData(EntryNum));
			return wrapper.ToString();
		}

		/// <summary>
		/// A missing key leaves the matching property at its previous value, and the element list
		/// is never touched here.
		/// </summary>
		public virtual void Deserialize(string json)
		{
			var wrapper = JSON.Parse(json);
			if (wrapper["QuestMainName"] != default(JSONNode))
			{
				QuestMainName = wrapper["QuestMainName"].AsString;
			}
			if (wrapper["EntryNum"] != default(JSONNode))
			{
				EntryNum = wrapper["EntryNum"].AsInt;
			}
		}

	}
}

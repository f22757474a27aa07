/*
 * Describes a quest's dialogue: an entry count, the main name, a title, an ordering value and the
 * list of entry dialogues. The four scalar values round-trip through JSON, while the list exists
 * only in memory.
 */
using System.Collections.Generic;
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public class QuestDialogueBase : uFrame.MVVM.IJSonSerializable
	{

		/// <summary>
		/// EntrySize is a separately stored count; nothing here keeps it equal to
		/// EntryDialogueList.Count.
		/// </summary>
		private int _EntrySize;

		private string _QuestMainName;

		private string _QuestTitle;

		private int _QuestOrder;

		private List<EntryDialogue> _EntryDialogueList;
		public int EntrySize
		{
			get { return _EntrySize; }
			set { _EntrySize = value; }
		}

		public string QuestMainName
		{
			get { return _QuestMainName; }
			set { _QuestMainName = value; }
		}

		public string QuestTitle
		{
			get { return _QuestTitle; }
			set { _QuestTitle = value; }
		}

		public int QuestOrder
		{
			get { return _QuestOrder; }
			set { _QuestOrder = value; }
		}

		public List<EntryDialogue> EntryDialogueList
		{
			get { return _EntryDialogueList; }
			set { _EntryDialogueList = value; }
		}
		/// <summary>
		/// Writes the four scalar fields only; EntryDialogueList is left out, so deserializing into
		/// an instance leaves its list as it was.
		/// </summary>
		public virtual string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			wrapper.Add("EntrySize", new JSONData(EntrySize));
			wrapper.Add("QuestMainName", new JSONData(QuestMainName));
			wrapper.Add("QuestTitle", new JSONData(QuestTitle));
			wrapper.Add("QuestOrder", new JSONData(QuestOrder));
			return wrapper.ToString();
		}

		/// <summary>
		/// Each key is applied only if present. For example, an object holding only QuestTitle
		/// changes that property and nothing else.
		/// </summary>
		public virtual void Deserialize(string json)
		{
			var wrapper = JSON.Parse(json);
			if (wrapper["EntrySize"] != default(JSONNode))
			{
				EntrySize = wrapper["EntrySize"].AsInt;
			}
			if (wrapper["QuestMainName"] != default(JSONNode))
			{
				QuestMainName = wrapper["QuestMainName"].AsString;
			}
			if (wrapper["QuestTitle"] != default(JSONNode))
			{
				QuestTitle = wrapper["QuestTitle"].AsString;
			}
			if (wrapper["QuestOrder"] != default(JSONNode))
			{
				QuestOrder = wrapper["QuestOrder"].AsInt;
			}
		}

	}
}

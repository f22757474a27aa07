/*
 * Holds a chapter's list of quest dialogues in memory. At this level, Serialize writes a JSON
 * object with no fields and Deserialize reads nothing, so the list is not carried through JSON.
 */
using System.Collections.Generic;
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public class ChapterDialogueBase : uFrame.MVVM.IJSonSerializable
	{

		private List<QuestDialogue> _QuestDialogueList;
		public List<QuestDialogue> QuestDialogueList
		{
			get { return _QuestDialogueList; }
			set { _QuestDialogueList = value; }
		}
		public virtual string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			return wrapper.ToString();
		}

		public virtual void Deserialize(string json)
		{
		}

	}
}

/*
 * Gives new instances an empty QuestDialogueList instead of the base's null default.
 */
using System.Collections.Generic;

namespace Welravia
{
	public class ChapterDialogue : ChapterDialogueBase
	{
		 
		public ChapterDialogue()
		{
			QuestDialogueList = new List<QuestDialogue>();
		}
	}
}

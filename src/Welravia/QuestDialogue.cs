/*
 * Quest dialogue container whose constructor starts the entry dialogue list empty rather than
 * null.
 */
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UnityEngine;


namespace Welravia
{
    public class QuestDialogue : QuestDialogueBase
    {
        public QuestDialogue() :base()
        {
            EntryDialogueList = new List<EntryDialogue>();
        }
    }
}

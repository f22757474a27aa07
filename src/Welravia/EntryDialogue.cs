/*
 * Dialogue entry whose element list can grow by an optional block, spliced in once a
 * GameDataEditor flag unlocks it. SetOptionalDialogue stores the block and immediately tries the
 * insert. UpdateOptionalDialogue can be called again later to retry until the flag reads true,
 * after which further calls do nothing.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class EntryDialogue : EntryDialogueBase
    {
        public EntryDialogue() : base()
        {
            DialogueElementList = new List<DialogueElement>();
        }

        public const string GDEAdditionalDialogueCheckKeyFormat = "AdditionalDialogue_{0}_{1}";  //questNum, entryNum
        public const string GDEAdditionalDialogueCheckField = "isUnlocked";

        //GDE Key는 GDEAdditionalDialogueCheckKeyFormat과 관련있다.
        private bool _hasOptionalDialogue = false;
        /// <summary>
        /// Set once the block is inserted, so repeated updates never splice it twice.
        /// </summary>
        private bool _optionalAdded = false;
        private string _gdeOptionalDialogueUnlockCheckKey;
        private int _optionalDialogueInsertIndex;
        private List<DialogueElement> _optionalDialogueElementList;

        public void SetOptionalDialogue(string gdeKey, int insertIndex, List<DialogueElement> dialogueList)
        {
            _gdeOptionalDialogueUnlockCheckKey = gdeKey;
            _optionalDialogueInsertIndex = insertIndex;
            _optionalDialogueElementList = dialogueList;

            // Clearing this lets a newly set block be inserted even if an earlier one already was.
            _hasOptionalDialogue = true;
            _optionalAdded = false;
            UpdateOptionalDialogue();
        }

        public void UpdateOptionalDialogue()
        {
            //이미 추가 되었다면 넘어간다.
            if (_optionalAdded)
            {
                return;
            }

            if (!_hasOptionalDialogue)
            {
                return;
            }

            // The default false means a missing key or field counts as still locked.
            var canShowOptional = GameDataEditor.GDEDataManager.GetBool(_gdeOptionalDialogueUnlockCheckKey, GDEAdditionalDialogueCheckField, false);
            //GDE에 Unlock되어있다면 추가
            if (canShowOptional)
            {
                // Example: with 5 elements, insert index 2 and a 3-element block, the block fills
                // positions 2 to 4 and the old third element moves to 5. An index past Count
                // throws ArgumentOutOfRangeException.
                DialogueElementList.InsertRange(_optionalDialogueInsertIndex, _optionalDialogueElementList);
                _optionalAdded = true;
            }
        }
    }
}

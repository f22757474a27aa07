/*
 * Drives a story-review panel that shows the dialogue of each quest entry completed at least once.
 * Assigning QuestElement builds the rich-text transcript of every completed entry into a
 * dictionary, shows or hides the entry indicator, picks the starting entry and displays it. The
 * left and right buttons step through the sorted completed-entry list with wrap-around, moving the
 * highlight on the indicator nodes. Reset re-arms the one-time jump to the entry named by the Lua
 * variable LastCompletedQuestFullName.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Welravia
{
    public class EntryDialogueReviewInterface : EntryDialogueReviewInterfaceBase
    {
        /// <summary>
        /// TextMeshPro rich-text tags: narration, speaker names and spoken lines each get their own
        /// colour, and speaker names a larger size.
        /// </summary>
        const string _TextColorStartTag_Narration = "<color=#777777FF>";
        const string _TextColorStartTag_Actor = "<color=#a79879FF>";
        const string _TextColorStartTag_ActorScript = "<color=white>";
        const string _TextColorEndTag = "</color>";

        const string _TextSizeStartTag_Actor = "<size=51>";
        const string _TextSizeEndTag = "</size>";
        
        GameObject _dialoguePanel;
        QuestElement _questElement;
        TextMeshProUGUI _entryDialogueText;
        ScrollRect _textScrollRect;

        Transform _entryIndicator;
        Button _entryIndicatorLeftButton;
        Button _entryIndicatorRightButton;
        Image[] _entryNodes;

        /// <summary>
        /// Keyed by the 1-based entry number; holds only entries present in the completed list.
        /// </summary>
        Dictionary<int, string> _entryDialogueDict = new Dictionary<int, string>(); //entryNum, string

        /// <summary>
        /// Position in EntryCompletedAtLeastOnceList, not an entry number: with the list [1, 3, 4],
        /// index 1 shows entry 3.
        /// </summary>
        int _curEntryIndexInEntryCompletedAtLeastOnceList;
        /// <summary>
        /// True until one selection has used the last-completed entry; later selections start at
        /// the first completed entry until Reset sets it again.
        /// </summary>
        bool _shouldShowLastEntryInLastQuest = true;

        StringBuilder _sb;

        /// <summary>
        /// Looks up fixed child paths under the panel; a missing path makes Find return null and
        /// the following GetComponent call throws.
        /// </summary>
        public EntryDialogueReviewInterface(GameObject gameObject)
        {
            _dialoguePanel = gameObject;
            _textScrollRect = gameObject.transform.Find("ScrollRect").GetComponent<ScrollRect>();
            _entryDialogueText = gameObject.transform.Find("ScrollRect/Viewport/Content/TextDialogue").GetComponent<TextMeshProUGUI>();

            _entryIndicator = gameObject.transform.Find("ScrollRect/EntryIndicator");
            _entryIndicatorLeftButton = _entryIndicator.Find("ButtonLeft").GetComponent<Button>();
            _entryIndicatorRightButton = _entryIndicator.Find("ButtonRight").GetComponent<Button>();

            var entryNodes = _entryIndicator.Find("EntryNodes");
            // Node i of EntryNodes stands for entry i + 1; slots are filled in child order.
            _entryNodes = new Image[MMDefine.MAX_QUEST_ENTRY]; //maximum size
            for (int i = 0; i < entryNodes.childCount; i++)
            {
                _entryNodes[i] = entryNodes.GetChild(i).GetComponent<Image>();
            }
            
            _entryIndicator.gameObject.SetActive(false);

            _entryIndicatorLeftButton.onClick.AddListener(()=> { OnEntryLeftClicked(); });
            _entryIndicatorRightButton.onClick.AddListener(()=> { OnEntryRightClicked(); });

            _sb= new StringBuilder();
        }

        /// <summary>
        /// Order matters: the transcript dictionary must exist before ShowEntryDialogue reads it,
        /// and the start index must be set before it is used. The completed list must hold at least
        /// one number, or the final indexer throws.
        /// </summary>
        public QuestElement QuestElement
        {
            get => _questElement;
            set
            {
                _questElement = value;
                _dialoguePanel.SetActive(true);

                GenerateEntryDialogueText();

                // A single-entry quest has nothing to step through, so the indicator stays hidden.
                SetEntryIndicatorActive(_questElement.QuestDialogue.EntrySize > 1);
                InitializeCurEntryIndexInEntryCompletedAtLeastOnceList();
                ShowEntryDialogue(QuestElement.EntryCompletedAtLeastOnceList[_curEntryIndexInEntryCompletedAtLeastOnceList]);
            }
        }

        public void InitializeCurEntryIndexInEntryCompletedAtLeastOnceList()
        {
            if (_shouldShowLastEntryInLastQuest)
            {
                var lastCompletedQuestFullName = DialogueLua.GetVariable("LastCompletedQuestFullName").AsString;
                if (MMTools.IsNullOrEmptyOrNil(lastCompletedQuestFullName))
                {
                    _curEntryIndexInEntryCompletedAtLeastOnceList = 0;
                }
                else
                {
                    // The entry number is the third underscore-separated part: "X_Y_3" gives 3.
                    // Fewer parts or a non-numeric part makes this throw.
                    var nameParts = lastCompletedQuestFullName.Split('_');
                    var val = int.Parse(nameParts[2]);
                    Debug.Log("lastEntryNum : " + val);
                    // An entry missing from the completed list logs an error and falls back to the
                    // first completed entry.
                    _curEntryIndexInEntryCompletedAtLeastOnceList = _questElement.EntryCompletedAtLeastOnceList.IndexOf(val);
                    if (_curEntryIndexInEntryCompletedAtLeastOnceList == -1)
                    {
                        Debug.LogError("_curEntryCompletedAtLeastOnceListIndex == -1!. could not found lastEntryNum : " + val);
                        _curEntryIndexInEntryCompletedAtLeastOnceList = 0;
                    }
                }
                // Cleared so only the first selection after construction or Reset jumps to the
                // last entry.
                _shouldShowLastEntryInLastQuest = false;
            }
            else
            {
                _curEntryIndexInEntryCompletedAtLeastOnceList = 0;
            }
            Debug.Log("_curEntryIndexInEntryCompletedAtLeastOnceList : " + _curEntryIndexInEntryCompletedAtLeastOnceList);
        }

        /// <summary>
        /// Builds one transcript per completed entry, and entry i reads EntryDialogueList[i - 1].
        /// Narration lines carry no name header; other speakers get a name header when they start
        /// talking, and a blank line separates any change of speaker. Example: A, A, Narration, A
        /// gives header A, two lines, blank, narration, blank, header A, line.
        /// </summary>
        protected void GenerateEntryDialogueText()
        {
            Debug.Log("GenerateEntryDialogueText");
            _entryDialogueDict.Clear();

            for (int i = 1; i <= _questElement.QuestDialogue.EntrySize; i++)
            {
                if (!_questElement.EntryCompletedAtLeastOnceList.Contains(i))
                {
                    continue;
                }

                string prev = null;
                _sb.Clear();
                // _sb is shared and cleared per entry, so each dictionary value holds only that
                // entry's text.
                var curEntryDialogue = _questElement.QuestDialogue.EntryDialogueList[i - 1].DialogueElementList;
                for (int k = 0; k < curEntryDialogue.Count; k++)
                {
                    var dialogue = curEntryDialogue[k];
                    if (string.Equals(dialogue.ActorName, "Narration"))
                    {
                        if (!string.IsNullOrEmpty(prev) && !string.Equals(prev, dialogue.ActorName))
                        {
                            _sb.AppendLine(); //나레이션과 대사간의 담백한 구분을 위해
                        }

                        _sb.Append(_TextColorStartTag_Narration);
                        _sb.Append(dialogue.DialogueText);
                        _sb.Append(_TextColorEndTag);
                        _sb.AppendLine();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(prev) && !string.Equals(prev, dialogue.ActorName))
                        {
                            _sb.AppendLine(); //액터 교체시 구분을 위해
                        }

                        // True at the start of the entry or on a speaker change, so consecutive
                        // lines by one speaker share a single header.
                        if (string.IsNullOrEmpty(prev) || (!string.IsNullOrEmpty(prev) && !string.Equals(prev, dialogue.ActorName)))
                        {
                            _sb.Append(_TextColorStartTag_Actor);
                            _sb.Append(_TextSizeStartTag_Actor);
                            _sb.Append(dialogue.ActorName);
                            _sb.Append(_TextSizeEndTag);
                            _sb.Append(_TextColorEndTag);
                            _sb.AppendLine();
                        }
                        _sb.Append(_TextColorStartTag_ActorScript);
                        _sb.Append(dialogue.DialogueText);
                        _sb.Append(_TextColorEndTag);
                        _sb.AppendLine();
                    }
                    // prev tracks the last speaker, with Narration counted as one.
                    prev = dialogue.ActorName;
                }
                _entryDialogueDict[i] = _sb.ToString();
            }
        }

        /// <summary>
        /// Only touches the nodes when showing. Nodes past EntrySize are hidden, completed entries
        /// are white and others a dark tint, and every selection marker (child 0) is cleared for
        /// ShowEntryDialogue to set.
        /// </summary>
        void SetEntryIndicatorActive(bool active)
        {
            _entryIndicator.gameObject.SetActive(active);
            if (active)
            {
                for (int i = 0; i < _entryNodes.Length; i++)
                {
                    if (i < _questElement.QuestDialogue.EntrySize)
                    {
                        _entryNodes[i].transform.GetChild(0).gameObject.SetActive(false);
                        if (_questElement.EntryCompletedAtLeastOnceList.Contains(i + 1))
                        {
                            _entryNodes[i].color = Color.white; 
                        }
                        else
                        {
                            _entryNodes[i].color = new Color(0.2f, 0.1254902f, 0.09803922f, 1f);
                        }
                        _entryNodes[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _entryNodes[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        
        /// <summary>
        /// Throws KeyNotFoundException for an entry that is not completed, since only completed
        /// entries are in the dictionary. Resets the scroll to the top and turns on the marker of
        /// node entryNum - 1.
        /// </summary>
        protected void ShowEntryDialogue(int entryNum)
        {
            _entryDialogueText.text = _entryDialogueDict[entryNum];
            _textScrollRect.StopMovement();
            _textScrollRect.verticalNormalizedPosition = 1.0f;
            _entryNodes[entryNum - 1].transform.GetChild(0).gameObject.SetActive(true);
        }

        /// <summary>
        /// Unmarks the current node before moving, then wraps: with [1, 3, 4] at index 0, left goes
        /// to index 2 and shows entry 4.
        /// </summary>
        protected void OnEntryLeftClicked()
        {
            // Restores white because the current entry is always one from the completed list.
            _entryNodes[_questElement.EntryCompletedAtLeastOnceList[_curEntryIndexInEntryCompletedAtLeastOnceList] - 1].color = Color.white;
            _entryNodes[_questElement.EntryCompletedAtLeastOnceList[_curEntryIndexInEntryCompletedAtLeastOnceList] - 1].transform.GetChild(0).gameObject.SetActive(false);

            if (_curEntryIndexInEntryCompletedAtLeastOnceList - 1 < 0)
            {
                _curEntryIndexInEntryCompletedAtLeastOnceList = _questElement.EntryCompletedAtLeastOnceList.Count - 1;
            }
            else
            {
                --_curEntryIndexInEntryCompletedAtLeastOnceList;
            }
            ShowEntryDialogue(QuestElement.EntryCompletedAtLeastOnceList[_curEntryIndexInEntryCompletedAtLeastOnceList]);
        }

        /// <summary>
        /// Mirror of the left step: from the last index it wraps to 0, so with [1, 3, 4] index 2
        /// goes back to entry 1.
        /// </summary>
        protected void OnEntryRightClicked()
        {
            _entryNodes[_questElement.EntryCompletedAtLeastOnceList[_curEntryIndexInEntryCompletedAtLeastOnceList] - 1].color = Color.white;
            _entryNodes[_questElement.EntryCompletedAtLeastOnceList[_curEntryIndexInEntryCompletedAtLeastOnceList] - 1].transform.GetChild(0).gameObject.SetActive(false);

            if (_curEntryIndexInEntryCompletedAtLeastOnceList + 1 >= _questElement.EntryCompletedAtLeastOnceList.Count)
            {
                _curEntryIndexInEntryCompletedAtLeastOnceList = 0;
            }
            else
            {
                ++_curEntryIndexInEntryCompletedAtLeastOnceList;
            }
            ShowEntryDialogue(QuestElement.EntryCompletedAtLeastOnceList[_curEntryIndexInEntryCompletedAtLeastOnceList]);
        }

        /// <summary>
        /// Clears the text and re-arms the jump to the last completed entry for the next
        /// QuestElement assignment.
        /// </summary>
        public void Reset()
        {
            ClearDialogue();
            SetShouldShowLastEntryDialogue(true);
        }

        public void SetShouldShowLastEntryDialogue(bool active)
        {
            _shouldShowLastEntryInLastQuest = active;
        }

        /// <summary>
        /// Hides only the indicator and empties the text; the panel itself stays active.
        /// </summary>
        public void ClearDialogue()
        {
            _entryIndicator.gameObject.SetActive(false);
            _entryDialogueText.text = string.Empty;
        }
    }
}

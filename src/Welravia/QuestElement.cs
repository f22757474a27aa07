/*
 * Wraps one quest toggle in a list and fills it when a QuestDialogue is assigned. A null dialogue
 * hides and disables the toggle. Otherwise the quest's state, taken from a Lua quest field or the
 * quest log, decides whether the title shows or is masked as "???". For a started quest it also
 * loads the sorted entry numbers completed at least once, which the review panel then steps
 * through.
 */
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class QuestElement : QuestElementBase
    {
        GameObject _gameObject;
        TextMeshProUGUI _questTitle;
        QuestDialogue _questDialogueInfo;

        public QuestElement(Toggle elementToggle)
        {
            ElementToggle = elementToggle;
            _gameObject = elementToggle.gameObject;
            _questTitle = elementToggle.gameObject.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
            EntryCompletedAtLeastOnceList = new List<int>();
        }

        public QuestDialogue QuestDialogue
        {
            get => _questDialogueInfo;
            set
            {
                _questDialogueInfo = value;
                if (_questDialogueInfo == null)
                {
                    ElementToggle.interactable = false;
                    _gameObject.SetActive(false);
                    return;
                }

                // A quest completed at least once counts as Success regardless of its current
                // quest-log state.
                var questState = QuestState.Unassigned;
                //IsCompletedAtLeastOnce 확인용
                var isVisited = DialogueLua.GetQuestField(_questDialogueInfo.QuestMainName, "IsCompletedAtLeastOnce");
                if (isVisited.AsBool)
                {
                    questState = QuestState.Success;
                }
                else
                {
                    questState = QuestLog.GetQuestState(_questDialogueInfo.QuestMainName);
                }

                // An unassigned quest stays locked and its completed list is left untouched.
                if (questState == QuestState.Unassigned)
                {
                    ElementToggle.interactable = false;
                    _questTitle.text = "???";
                }
                else
                {
                    ElementToggle.interactable = true;
                    _questTitle.text = _questDialogueInfo.QuestTitle;
                    EntryCompletedAtLeastOnceList.Clear();
                    // Parsed from a comma list and sorted: "3,1,2" becomes [1, 2, 3]; a
                    // non-numeric part makes int.Parse throw.
                    var entryCompletedAtLeastOnceList = DialogueLua.GetQuestField(_questDialogueInfo.QuestMainName, "EntryCompletedAtLeastOnceList").AsString;
                    if (!MMTools.IsNullOrEmptyOrNil(entryCompletedAtLeastOnceList))
                    {
                        var numStrArr = entryCompletedAtLeastOnceList.Split(',');
                        for (int i = 0; i < numStrArr.Length; i++)
                        {
                            EntryCompletedAtLeastOnceList.Add(int.Parse(numStrArr[i]));
                        }
                        EntryCompletedAtLeastOnceList.Sort();
                    }
                }
                // Reached for any non-null dialogue, locked or not.
                _gameObject.SetActive(true);
            }
        }
        public void LocalizeUI() {}
    }
}

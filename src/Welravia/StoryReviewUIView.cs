/*
 * Shows a per-chapter review of past quest dialogue. Awake collects the chapter toggles and a
 * fixed pool of quest element toggles from the hierarchy and binds each one to a handler that
 * carries its index. When the view becomes active, chapters are unlocked from ending and progress
 * variables read through DialogueLua, and the current chapter's toggle is switched on. That fills
 * the quest pool and picks a quest, whose element is handed to EntryDialogueReviewInterface while
 * the list scrolls to it. The _shouldShowLastQuest flag makes only the first pick after opening
 * jump to the last completed quest, and Reset rearms it on close.
 */
using System.Collections.Generic;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welravia
{
	using System;
	using UnityEngine.Events;
	using uFrame.MVVM.Bindings;
	using uFrame.MVVM.Views;
	using uFrame.Kernel;
	using UniRx;
	
	using System.Collections;
	using TMPro;
	using DG.Tweening;

	// ReSharper disable once InconsistentNaming
    public class StoryReviewUIView : StoryReviewUIViewBase {

	    /// <summary>
	    /// There is one chapter toggle per child of the group, in child order, and the array index
	    /// is the chapter number passed to OnChapterToggleSelected.
	    /// </summary>
	    private ToggleGroup _chapterToggleGroup;
	    private Toggle[] _chapterToggleArray;
	    
	    private ToggleGroup _questElementToggleGroup;

	    private ScrollRect _questElementScrollRect;

	    /// <summary>
	    /// This fixed pool of quest slots is built once in Awake. ShowQuestElementList refills
	    /// their QuestDialogue for each chapter and sets unused slots to null.
	    /// </summary>
	    private QuestElement[] _questElementArray;
	    
	    private List<string> _questNameList;
			
			private CanvasScaler _canvasScaler;

	    private EntryDialogueReviewInterface _entryDialogueReviewInterface;
	    private Transform _dialoguePanel;

	    /// <summary>
	    /// Stays true until the first quest selection after SelectChapter. While it is true,
	    /// SelectQuestElement looks for the last completed quest instead of the first available
	    /// one.
	    /// </summary>
	    private bool _shouldShowLastQuest = true;
	    
	    private void Reset()
	    {
		    // Turning every toggle off here means that, on the next open, SelectChapter switches
		    // the chosen chapter toggle from off to on.
		    _chapterToggleGroup.SetAllTogglesOff();
		    _questElementToggleGroup.SetAllTogglesOff();

		    _shouldShowLastQuest = true;
		    _entryDialogueReviewInterface.Reset();
	    }
	    
		protected override void Awake() {
			base.Awake();
			
			Transform contents = uiContainer.transform.Find("PanelContents");
			
			//ChapterToggles
			_chapterToggleGroup = contents.Find("ToggleGroupChapter").GetComponent<ToggleGroup>();
			_chapterToggleArray = new Toggle[_chapterToggleGroup.transform.childCount];
			for (int i = 0; i < _chapterToggleGroup.transform.childCount; ++i)
			{
				_chapterToggleArray[i] = _chapterToggleGroup.transform.GetChild(i).GetComponent<Toggle>();
				// The loop index is copied so each lambda keeps its own chapter number instead of
				// sharing the for-loop variable.
				var toggleIndex = i;
				this.BindToggleToHandler(_chapterToggleArray[i], (bool active) => {
					OnChapterToggleSelected(toggleIndex, active);
				});
				// All chapter toggles start visible, and SetChapterToggleActive hides the locked
				// ones each time the view opens.
				_chapterToggleArray[i].gameObject.SetActive(true);
			}
			
			//QuestElementToggles
			_questElementScrollRect = contents.Find("PanelBody/PanelQuestElementList/ScrollRect")
				.GetComponent<ScrollRect>();
			_questElementToggleGroup = _questElementScrollRect.transform.Find("Viewport/Content").GetComponent<ToggleGroup>();
			_questElementArray = new QuestElement[_questElementToggleGroup.transform.childCount];
			for (int i = 0; i < _questElementToggleGroup.transform.childCount; ++i)
			{
					Toggle elementToggle = _questElementToggleGroup.transform.GetChild(i).GetComponent<Toggle>();
					var elementIndex = i;
					this.BindToggleToHandler(elementToggle, (bool active) => {
					OnQuestElementToggleSelected(elementIndex, active);
				});
				// Each slot wraps its toggle, and the slot index matches both the child order and
				// the index its handler receives.
				_questElementArray[i] = new QuestElement(elementToggle);
			}
			
			_dialoguePanel = contents.Find("PanelBody/PanelDialogue");
			_entryDialogueReviewInterface = new EntryDialogueReviewInterface(_dialoguePanel.gameObject);
			
			_canvasScaler = GetComponentInParent<CanvasScaler>();
		}

		protected override void SubscribeEvent() {
			base.SubscribeEvent();

			this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
			{
				ExtractDialogueDataFromDialogueDB();
			}).DisposeWith(this);
		}

		protected override void OnActive()
		{
			base.OnActive();
			this.Publish(new HideCurrencyUICommand());
			
			// Chapter visibility and selection are recomputed from the current DialogueLua
			// variables on every activation.
			ShowCurQuestElement();
		}

		protected override void OnInactive()
		{
			base.OnInactive();
			Reset();
			
			// The currency UI is restored only when closing in the main menu, so in other game
			// states it stays hidden after OnActive hid it.
			if(MMTools.GameManager.GameStatus == GameStatus.MainMenu)
				this.Publish(new ShowCurrencyUICommand());
		}

		private void ShowCurQuestElement()
		{
			// Visibility is updated before a chapter is switched on, and that chapter's handler
			// then fills the list and selects a quest.
			SetChapterToggleActive();
			SelectChapter();
		}

		/// <summary>
		/// 엔딩보고 이어하기 진행된 챕터는 활성화.
		/// 최종 엔딩을 한 번 이상 본 상태라면 모든 챕터가 활성화. 
		/// </summary>
		private void SetChapterToggleActive()
		{
			if (MMTools.HaveSeenEndingMoreThan((int)TrueEndingIndex.Chap1True))
			{
				for (var i = 0; i < _chapterToggleArray.Length; i++)
				{
					_chapterToggleArray[i].gameObject.SetActive(true);
				}
			}
			else
			{
				int lastCompletedChapterByStoryOrder = DialogueLua.GetVariable("LastCompletedChapterByStoryOrder").AsInt;
				
				// The value is clamped to 0..4 and then checked against the array, so an
				// out-of-range value still shows at least chapter 0. For example, 2 shows toggles
				// 0, 1 and 2 and hides the rest.
				lastCompletedChapterByStoryOrder = Mathf.Clamp(lastCompletedChapterByStoryOrder, 0, 4);
				
				Debug.Log("lastCompletedChapterByStoryOrder : " + lastCompletedChapterByStoryOrder);
				if (_chapterToggleArray.IsValidIndex(lastCompletedChapterByStoryOrder) == false)
				{
					lastCompletedChapterByStoryOrder = 0;
				}

				// The loop runs to ChapterType.Max rather than the array length, so the toggle
				// group needs at least that many children.
				for (int i = 0; i < (int) ChapterType.Max; i++)
				{
					_chapterToggleArray[i].gameObject.SetActive(i <= lastCompletedChapterByStoryOrder);
				}
			}
		}
		
		/// <summary>
		/// 챕터를 초기 선택.
		/// </summary>
		private void SelectChapter()
		{
			_shouldShowLastQuest = true;
			// Both this view's flag and the dialogue interface are set to show the latest entry
			// before the toggle fires its handler.
			_entryDialogueReviewInterface.SetShouldShowLastEntryDialogue(true);

			int curChapter = DialogueLua.GetVariable("CurChapter").AsInt;
			
			// An invalid CurChapter falls back to chapter 0.
			if (_chapterToggleArray.IsValidIndex(curChapter) == false)
			{
				curChapter = 0;
			}

			Debug.Log("targetChapter : " + curChapter);
			// Switching the toggle on runs OnChapterToggleSelected through the handler bound in
			// Awake.
			_chapterToggleArray[curChapter].isOn = true;
		}

		/// <summary>
		/// 지정된 챕터의 퀘스트 리스트를 활성.
		/// </summary>
		private void ShowQuestElementList(int chapterNum)
		{
			// The previous quest selection is cleared before the slots are refilled.
			_questElementToggleGroup.SetAllTogglesOff();
			
			var questDialogueList = _chapterDialogueDict[chapterNum].QuestDialogueList;
			
			Debug.Log("questDialogueList.count : " + questDialogueList.Count);
			for (int i = 0; i < _questElementArray.Length; i++)
			{
				// Slots past the chapter's quest count get null, and quests past the slot count
				// are not listed. For example, 8 slots and 5 quests leave slots 5 to 7 null.
				if (i < questDialogueList.Count)
				{
					_questElementArray[i].QuestDialogue = questDialogueList[i];
				}
				else
				{
					_questElementArray[i].QuestDialogue = null;
				}
			}
		}

		/// <summary>
		/// LastCompletedQuestMainName을 활성.
		/// </summary>
		private void SelectQuestElement()
		{
			string lastCompletedQuestMainName =
				DialogueLua.GetVariable("LastCompletedQuestMainName").AsString;

			if (_shouldShowLastQuest)
			{
				// The flag is cleared before searching, so later chapter switches use the
				// first-available rule even if no match is found here.
				_shouldShowLastQuest = false;
			
				// With no recorded last quest, the first filled and interactable slot is chosen.
				// The name match in the else branch does not check interactable.
				if (MMTools.IsNullOrEmptyOrNil(lastCompletedQuestMainName))
				{
					for (int i = 0; i < _questElementArray.Length; i++)
					{
						if (_questElementArray[i].QuestDialogue != null && _questElementArray[i].ElementToggle.interactable)
						{
							_questElementArray[i].ElementToggle.isOn = true;
							return;
						}
					}
				}
				else
				{
					for (int i = 0; i < _questElementArray.Length; i++)
					{
						if (_questElementArray[i].QuestDialogue != null &&
						    string.Equals(_questElementArray[i].QuestDialogue.QuestMainName,
							    lastCompletedQuestMainName))
						{
							_questElementArray[i].ElementToggle.isOn = true;
							return;
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < _questElementArray.Length; i++)
				{
					if (_questElementArray[i].QuestDialogue != null && _questElementArray[i].ElementToggle.interactable)
					{
						_questElementArray[i].ElementToggle.isOn = true;
						return;
					}
				}
			}
			
			// This is reached only when no slot was switched on, so the dialogue panel is emptied
			// instead of still showing the previous quest.
			_entryDialogueReviewInterface.ClearDialogue();
		}
		
		public void OnQuestElementToggleSelected(int questElementIndex, bool active)
		{
			// Calls with active false, such as those from SetAllTogglesOff, are ignored.
			if (active)
			{
				_entryDialogueReviewInterface.QuestElement = _questElementArray[questElementIndex];
				StartCoroutine(MoveScrollToFocusedQuestNode(questElementIndex));
			}
		}

		/// <summary>
		/// Centers the chosen node in the viewport. scroll = (node Y - half viewport height) /
		/// (content height - viewport height), clamped to 0..1 and inverted, since a vertical
		/// normalized position of 1 is the top. For example, content 2000, viewport 800 and a node
		/// at -1000 give (1000 - 400) / 1200 = 0.5. A node at -200 gives a negative value, which
		/// clamps to 0, so the list tweens to the top over 0.3 seconds.
		/// </summary>
		private IEnumerator MoveScrollToFocusedQuestNode(int questElementIndex)
		{
			Debug.Log("questElementIndex : " + questElementIndex);
			// Measuring is put off by one frame, until after the slot refill and toggle change
			// that came before this call.
			yield return null;
			
			var questNode = _questElementArray[questElementIndex].ElementToggle.transform;

			
			var contentHeight = _questElementScrollRect.content.GetHeight();

			var screenAspectRatio = (float) Screen.width / (float) Screen.height;
			var referenceAspectRatio =
				_canvasScaler.referenceResolution.x / _canvasScaler.referenceResolution.y;

			var canvasHeight = _questElementScrollRect.viewport.GetHeight();

			// The absolute anchored Y is taken as the node's distance from the top of the content.
			float questNodeAnchoredPosY = Mathf.Abs(questNode.rectTransform().anchoredPosition3D.y);
			Debug.LogFormat("screenAspectRatio : {0}, cavansHeight : {1}, contentHeight : {2}, questNodeAnchoredPosY : {3}", screenAspectRatio, canvasHeight, contentHeight, questNodeAnchoredPosY);

			var scrollValue = (questNodeAnchoredPosY - 0.5f * (canvasHeight)) / (contentHeight - canvasHeight);
			Debug.Log("scrollValue : " + scrollValue);
			_questElementScrollRect.DOVerticalNormalizedPos(1 - Mathf.Clamp01(scrollValue), 0.3f);
		}

		private void OnChapterToggleSelected(int chapterNum, bool active) {
			Debug.Log("chapterNum : " + chapterNum);
			if (active)
			{
				ShowQuestElementList(chapterNum);
				SelectQuestElement();
			}
		}
		
	    protected override void OnQuestEndEvent(ConversationEvent data)
	    {
		    base.OnQuestEndEvent(data);
	    }
    }
}

/*
 * Runs a story-ordering minigame. When a StoryTeller StartMinigameCommand arrives, the view blocks
 * player control, loads the level's sprites onto the draggable cards, shuffles their grid order
 * and shows a start popup. Pressing start reveals the grid, and one frame later the grid layout is
 * frozen so cards can be dragged freely. On each drag end the view raycasts under the pointer. A
 * card dropped near its matching slot in the right sequence snaps there and more answer boards
 * fade in, while a drop on a hit named with "A" plays a fail sequence that rebuilds the level.
 * Reaching the level's card count plays the success sequence and publishes FinishMinigameCommand.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welravia
{
	public class StoryTellerMinigameUIView : StoryTellerMinigameUIViewBase
	{
		/// <summary>
		/// Per-level sprite key lists, indexed by minigame number minus one. Each list's length is
		/// the number of cards, and so the number of correct drops, for that level.
		/// </summary>
		[SerializeField]
		private StoryTellerLevel[] GDESpriteKeys;

		/// <summary>
		/// Card count of the current level; the success sequence starts when _answerHitCount
		/// reaches it.
		/// </summary>
		private int _curAnswerCount;
		private GameObject _gridContainer;
		/// <summary>
		/// Card components and their images, filled in child order in Awake. The arrays keep that
		/// order even after SetRandomPosition changes sibling indexes.
		/// </summary>
		private QuickDrag[] _draggedItems;
		private Image[] _draggedItemImages;
		private GridLayoutGroup _gridLayout;
		/// <summary>
		/// Boards under AnswerGrid; a level with n cards uses the first 2n-1 of them and fades them
		/// in as drops succeed.
		/// </summary>
		private Image[] _answerBoards;

		private GameObject _startGuidePopup;
		private Button _startButton;

		private Camera _uiCamera;
		/// <summary>
		/// Reused raycast buffer: cleared on drag start, filled on drag end, then searched by
		/// GetValidTransform.
		/// </summary>
		private List<RaycastResult> _hitResults;
		/// <summary>
		/// Card position when the drag began, restored when a drop is rejected.
		/// </summary>
		private Vector3 _startPos;
		/// <summary>
		/// Number of correct drops so far, which is one less than the order number the next card
		/// must carry.
		/// </summary>
		private int _answerHitCount;
		private int _curMinigameNumber;
		/// <summary>
		/// Set by GetValidTransform when a drop lands on a hit whose name contains "A"; OnDragEnd
		/// reads it and clears it.
		/// </summary>
		private bool _didFailed;

		protected override void Awake()
        {
			base.Awake();
			_gridContainer = uiContainer.transform.Find("GridContainer").gameObject;

			_gridLayout = _gridContainer.transform.Find("ImageGrid").GetComponent<GridLayoutGroup>();
			_draggedItems = new QuickDrag[_gridLayout.transform.childCount];
			_draggedItemImages = new Image[_gridLayout.transform.childCount];
			for (int i = 0; i < _gridLayout.transform.childCount; i++)
            {
				_draggedItems[i] = _gridLayout.transform.GetChild(i).GetComponent<QuickDrag>();
				_draggedItemImages[i] = _draggedItems[i].transform.GetComponent<Image>();
			}

			Transform answerGrid = _gridContainer.transform.Find("AnswerGrid");
			_answerBoards = new Image[answerGrid.childCount];
			for (int i = 0; i < answerGrid.childCount; i++)
            {
				_answerBoards[i] = answerGrid.GetChild(i).GetComponent<Image>();
            }

			_startGuidePopup = uiContainer.transform.Find("StartGuide").gameObject;
			_startButton = _startGuidePopup.transform.Find("ButtonStart").GetComponent<Button>();

			_hitResults = new List<RaycastResult>();
			_uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
			_didFailed = false;
		}

		protected override void OnDisable()
        {
			base.OnDisable();
			for (int i = 0; i < _answerBoards.Length; i++)
            {
				// Stops any board fade still running from EnableAnswerBoard so it does not keep
				// tweening while the view is disabled.
				_answerBoards[i].DOKill(false);
            }
        }

		protected override void SubscribeEvent()
        {
			base.SubscribeEvent();
			// Only StoryTeller start commands reach this view. MinigameNumber is 1-based, as its
			// use to index GDESpriteKeys shows.
			this.OnEvent<StartMinigameCommand>().Where(cmd => cmd.MinigameCategory == MinigameCategory.StoryTeller).Subscribe(a =>
			{
				InitializeStoryTellerMinigame(a.MinigameNumber);
			}).DisposeWith(this);
		}

		public override void Bind()
        {
			base.Bind();
			this.BindButtonToHandler(_startButton, OnStartButtonClicked);
		}

		/// <summary>
		/// Waits one frame so the GridLayoutGroup can place the newly shown cards, then disables it
		/// so it does not pull dragged cards back into the grid.
		/// </summary>
		private IEnumerator SetGridLayoutDisable()
        {
			yield return null;
			_gridLayout.enabled = false;
        }

		private void InitializeStoryTellerMinigame(int minigameNumber)
        {
			_curMinigameNumber = minigameNumber;
			_answerHitCount = 0;
			// Player control stays blocked until PlaySuccessSequence finishes.
			MMTools.Player.BasePlayer.ForceBlockControl = true;
			InitializeImages();
			SetAllQuickDragActive(true);
			_startGuidePopup.SetActive(true);
			// The grid stays hidden until the start button is pressed.
			_gridContainer.SetActive(false);
			Show();
		}

		private void InitializeImages()
        {
			// Re-enabled so the grid lays the cards out again after their sprites, visibility and
			// order change.
			_gridLayout.enabled = true;
			_curAnswerCount = GDESpriteKeys[_curMinigameNumber - 1].SpriteKeys.Count;
			for (int i = 0; i < _answerBoards.Length; i++)
			{
				// Only board 0 starts opaque; the rest start transparent and are faded in by
				// EnableAnswerBoard.
				_answerBoards[i].color = new Color(1, 1, 1, i == 0 ? 1 : 0);
				// With 3 cards, 3*2-1 = 5 boards (indexes 0 to 4) are active and the rest are
				// hidden.
				if (i < _curAnswerCount * 2 - 1)
				{
					_answerBoards[i].gameObject.SetActive(true);
				}
				else
				{
					_answerBoards[i].gameObject.SetActive(false);
				}

				// Card slots within the level's key count get that key's sprite, and later slots
				// are hidden. This loop runs over the boards, so only card indexes below
				// _answerBoards.Length are visited.
				if (i < GDESpriteKeys[_curMinigameNumber - 1].SpriteKeys.Count && i < _draggedItems.Length)
				{
					_draggedItems[i].gameObject.SetActive(true);
					_draggedItemImages[i].sprite = ResourceManager.GetSpriteByGDEKey(GDESpriteKeys[_curMinigameNumber - 1].SpriteKeys[i], ResourceManager.CacheLifeTime.None);
				}
				else if(i >= GDESpriteKeys[_curMinigameNumber - 1].SpriteKeys.Count && i < _draggedItems.Length)
				{
					_draggedItems[i].gameObject.SetActive(false);
				}
			}
			SetRandomPosition();
		}

		/// <summary>
		/// Shuffles the numbers 0 to 4 and hands them to the first five cards as sibling indexes,
		/// so the grid shows them in random order; at least five cards are needed.
		/// </summary>
		private void SetRandomPosition()
		{
			System.Random rand = new System.Random();
			var randomNumbers = Enumerable.Range(0, 5).OrderBy(i => rand.Next()).Take(5).ToList();
			for (int i = 0; i < 5; i++)
			{
				_draggedItemImages[i].transform.SetSiblingIndex(randomNumbers[i]);
			}
		}

		private void OnStartButtonClicked()
        {
			_startGuidePopup.SetActive(false);
			_gridContainer.SetActive(true);
			StartCoroutine(SetGridLayoutDisable());
        }

		private Transform GetValidTransform(GameObject pickedGameobject)
        {
			// Takes the first raycast hit other than the dragged card that lies within 1 world
			// unit of it. When nothing matches, FirstOrDefault yields a default RaycastResult
			// whose gameObject is null.
			var go = _hitResults.FirstOrDefault(hit => hit.gameObject != pickedGameobject && Vector2.Distance(hit.gameObject.transform.position, pickedGameobject.transform.position) <= 1.0f).gameObject;
			if (go == null)
            {
				return null;
            }

			// A hit whose name contains the card's name is its matching slot; for a card named
			// "2", any hit name containing "2" counts.
			if (go.name.Contains(pickedGameobject.name))
			{
				return go.transform;
			}

			// Any other hit whose name contains "A" flags a failure; all other hits just reject
			// the drop.
			if (go.name.Contains("A"))
			{
				_didFailed = true;
				return null;
			}
			return null;
        }

		private IEnumerator PlaySuccessSequence()
        {
			// Fades to black over 1.3 seconds before closing, then clears the filter once the view
			// is gone.
			Publish(new SetUIColorFilterCommand { Color = Color.black, Duration = 1.3f });
			yield return new WaitForSeconds(1.3f);
			Close();
			EasyTouch.SetUICompatibily(true);
			SetAllQuickDragActive(true);
			yield return new WaitForSeconds(0.1f);
			Publish(new ClearUIColorFilterCommand { Duration = 1.5f });
			yield return new WaitForSeconds(1.5f);
			Publish(new FinishMinigameCommand());
			MMTools.Player.BasePlayer.ForceBlockControl = false;
        }

		/// <summary>
		/// Enables or disables dragging on the first five cards only.
		/// </summary>
		private void SetAllQuickDragActive(bool active)
        {
			for (int i = 0; i < 5; i++)
			{
				_draggedItems[i].enabled = active;
			}
		}

		public void OnDragStart(Gesture gesture)
        {
			_hitResults.Clear();
			// Records the anchored position so a rejected drop can put the card back.
			_startPos = gesture.pickedUIElement.transform.rectTransform().anchoredPosition3D;
		}

		public void OnDrag(Gesture gesture)
        {
			// Converts the pointer to world space through the UI camera and keeps the card's own z
			// so it stays on its canvas plane.
			Vector3 vec = _uiCamera.ScreenToWorldPoint(gesture.position);
			gesture.pickedUIElement.transform.position = new Vector3(vec.x, vec.y, gesture.pickedUIElement.transform.position.z);
		}

		public void OnDragEnd(Gesture gesture)
        {
			PointerEventData eventData = new PointerEventData(EventSystem.current);
			eventData.position = gesture.position;
			// Raycasts every UI element under the release point into _hitResults for
			// GetValidTransform.
			EventSystem.current.RaycastAll(eventData, _hitResults);

			Transform validTransform = GetValidTransform(gesture.pickedUIElement);
			// The card's name must parse as an int. For example, with one correct drop done, only
			// a card named "2" that also lands on a matching slot is accepted.
			bool isRightOrder = IsAnswerInOrder(int.Parse(gesture.pickedUIElement.name)) && validTransform != null;
			if (isRightOrder)
            {
				_answerHitCount++;
				// Snaps the card onto the matched slot.
				gesture.pickedUIElement.transform.position = validTransform.position;
				// Disables the card at array index _answerHitCount - 1; after the increment, that
				// index matches the drop just counted.
				_draggedItems[_answerHitCount - 1].enabled = false;
				EnableAnswerBoard();
				Publish(new PlayEffectSoundCommand { SoundName = "PaperFlip_03" });

				if (_answerHitCount == _curAnswerCount)
				{
					// Locks all cards before the success sequence so no further drops count.
					SetAllQuickDragActive(false);
					StartCoroutine(PlaySuccessSequence());
				}
			}
			else
            {
				// Rejected drops return the card to where its drag began.
				gesture.pickedUIElement.transform.rectTransform().anchoredPosition = _startPos;
			}

			// Starts the fail sequence only when the drop hit an "A" target; clearing the flag
			// makes it fire once per such drop.
			if(validTransform == null && _didFailed)
            {
				StartCoroutine(PlayFailSequence());
				_didFailed = false;
			}
        }

		private IEnumerator PlayFailSequence()
        {
			// Plays feedback and a per-level message keyed by minigame number, then fades to black
			// so the reset happens out of view.
			Publish(new PlayEffectSoundCommand { SoundName = "PaperCrumpled_01" });
			Publish(new MinigameMessageCommand { Message = "MinigameMsg_StoryTeller_" + _curMinigameNumber.ToString() });
			yield return new WaitForSeconds(2.0f);
			Publish(new SetUIColorFilterCommand { Color = Color.black, Duration =  1f });
			yield return new WaitForSeconds(0.8f);
			// Rebuilds and reshuffles the level with zero hits while the screen is dark. The grid
			// layout is turned off again after the 0.2-second wait so the new layout can be
			// dragged.
			_gridLayout.enabled = true;
			InitializeImages();
			SetAllQuickDragActive(true);
			_answerHitCount = 0;
			yield return new WaitForSeconds(0.2f);
			Publish(new ClearUIColorFilterCommand { Duration =  1f });
			_gridLayout.enabled = false;
		}

		/// <summary>
		/// Fades in every board below _answerHitCount*2+1 and stops at that index; after 2 hits,
		/// boards 0 to 4 fade to full opacity over 0.5 seconds.
		/// </summary>
		private void EnableAnswerBoard()
        {
			for (int i = 0; i < _answerBoards.Length; i++)
            {
				if (i < _answerHitCount * 2 + 1)
                {
					_answerBoards[i].DOFade(1.0f, 0.5f);
				}
				else if(i == _answerHitCount * 2 + 1)
                {
					break;
                }
            }
        }

		/// <summary>
		/// Accepts order n only once n-1 drops are done, so cards must be placed as 1, 2, 3 and so
		/// on.
		/// </summary>
		private bool IsAnswerInOrder(int order)
        {
			if (_answerHitCount == order - 1)
            {
				return true;
            }
			return false;
        }

		[Serializable]
		private struct StoryTellerLevel
        {
			public List<string> SpriteKeys;
        }
	}
}

/*
 * Runs a swipe quick-time minigame in which the player fills an arrow gauge by swiping through a
 * sequence of directions set per level. A start command for the swipe category blocks player
 * control, resets the gauge and places it for the first direction. OnSwipe grows the fill from a
 * saved baseline, the touch handlers save that baseline and pause the drain in Update, and a full
 * gauge moves on to the next direction. After the last direction it publishes a finish command and
 * closes. Activation hooks the touch events, and deactivation unhooks them and gives control back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;
using EasyTouchGesture = HedgehogTeam.EasyTouch.Gesture;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
	public class QTESwipeUIView : QTESwipeUIViewBase
	{
		/// <summary>
		/// Pairs a swipe direction with marker transforms; only the first marker's position and
		/// rotation are used to place the gauge.
		/// </summary>
		[Serializable]
		private struct SwipePositions
		{
			public EasyTouch.SwipeDirection Direction;
			public RectTransform[] Positions;
		}

		[Serializable]
		private class SwipeLevelDesign
		{
			public EasyTouch.SwipeDirection[] Directions;
			public string SFXName;
		}

		private PlayerView _player;
		private RectTransform _gageBar;
		private Image _filledImage;

		/// <summary>
		/// Fill reached before the current touch; each swipe adds to this baseline rather than to
		/// the live fill.
		/// </summary>
		private float _curFillAmount;
		private bool _isTouchDown;
		private bool _isSuccess;
		private bool _shouldSwipeBlocked;
		private int _curGoalDirectionIndex;
		private int _minigameNumber;

		[SerializeField]
		private List<SwipePositions> positionLists;

		[SerializeField]
		private List<SwipeLevelDesign> swipeLevels;
		
		protected override void Awake()
		{
			base.Awake();

			_gageBar = uiContainer.transform.Find("Arrow").rectTransform();
			_filledImage = _gageBar.transform.Find("PnlArrow/ImageFilled").GetComponent<Image>();

			_shouldSwipeBlocked = false;
		}

		protected override void SubscribeEvent()
		{
			base.SubscribeEvent();
			
			this.OnEvent<StartMinigameCommand>()
				.Where(a => a.MinigameCategory == MinigameCategory.Swipe)
				.Subscribe(InitializeSwipe).DisposeWith(this);
		}

		protected override void OnActive()
		{
			base.OnActive();

			EasyTouch.SetUICompatibily(false);
			EasyTouch.On_TouchUp += OnQTETouchUp;
			EasyTouch.On_TouchDown += OnQTETouchDown;
		}

		protected override void OnInactive()
		{
			base.OnInactive();

			EasyTouch.SetUICompatibily(true);
			EasyTouch.On_TouchUp -= OnQTETouchUp;
			EasyTouch.On_TouchDown -= OnQTETouchDown;

			if(_player != null)
				_player.BasePlayer.ForceBlockControl = false;
		}

		public override void Update()
		{
			// Drains 0.1 of the gauge per second while no finger is down and the current direction
			// is not completed, so a full gauge empties in about ten seconds without input.
			if (_isSuccess == false && _isTouchDown == false && _curFillAmount > 0)
			{
				_filledImage.fillAmount -= Time.deltaTime / 10;
				_curFillAmount = _filledImage.fillAmount;
			}
		}

		private void InitializeSwipe(StartMinigameCommand cmd)
		{
			Debug.Log("InitializeSwipe"); // SFX를 추가한 QTE Minigame Initialize

			var player = GameObject.FindWithTag("Player");

			if (player == null)
			{
				Debug.Log("could not find tag player");
			}
			else
			{
				_player = player.GetComponent<PlayerView>();
				if (_player == null) Debug.LogError("could not find BasePlayerView Component");
				else _player.BasePlayer.ForceBlockControl = true;
			}

			_filledImage.fillAmount = 0;
			_isSuccess = false;
			_curFillAmount = 0;
			// Minigame numbers are 1-based: number 1 selects swipeLevels[0].
			_minigameNumber = cmd.MinigameNumber;
			_curGoalDirectionIndex = 0;
			
			// 미니게임 난이도 디자인에 따른 첫 스와이프 방향,위치 설정.
			SetPositions(swipeLevels[_minigameNumber - 1].Directions[_curGoalDirectionIndex]);
			
			Show();
		}
        
		public void OnSwipe(EasyTouchGesture gesture)
		{
			// Ignores composite or undetermined directions, swipes after the last goal direction,
			// and swipes during the pause between directions.
			if (gesture.swipe.ToString().Contains("All") || gesture.swipe.ToString().Contains("Other") || _curGoalDirectionIndex >= swipeLevels[_minigameNumber - 1].Directions.Length || _shouldSwipeBlocked) return;
			if (_filledImage.fillAmount <= 1)
			{
				var swipeLength = (gesture.startPosition - gesture.position).magnitude;

				// A swipe counts only if it lasted under 1.5 s, matches the current goal direction
				// and would not lower the bar. Each 700 px of swipe adds a full gauge, so a 350 px
				// swipe on an empty bar sets the fill to 0.5.
				if (gesture.actionTime < 1.5f && gesture.swipe == swipeLevels[_minigameNumber -1].Directions[_curGoalDirectionIndex] &&_filledImage.fillAmount <= _curFillAmount + (swipeLength / 700))
				{
					_filledImage.fillAmount = _curFillAmount + (swipeLength / 700);

					// Image clamps fillAmount to 0–1, so any swipe that would pass the top lands
					// on exactly 1 and completes the direction.
					if (_filledImage.fillAmount == 1)
					{
						Publish(new PlayUIEffectSoundCommand()
						{
							// SFX name = Level Swipe(Input) SFX name
							SoundName = swipeLevels[_minigameNumber -1].SFXName
                            
						});
						
						_isSuccess = true;
						_curGoalDirectionIndex++;
						if (_curGoalDirectionIndex >= swipeLevels[_minigameNumber - 1].Directions.Length)
						{
							StartCoroutine(FinishQTESwipe());
							return;
						}

						StartCoroutine(SetNextPositions());
					}
				}
			}
		}

		private void OnQTETouchUp(EasyTouchGesture gestrue)
		{
			_isTouchDown = false;

			// Keeps the highest fill as the new baseline, so the next swipe continues from it.
			if (_curFillAmount < _filledImage.fillAmount)
			{
				_curFillAmount = _filledImage.fillAmount;
			}

			if (_filledImage.fillAmount == 1 || _curFillAmount == 1) _isSuccess = true;
		}

		private void OnQTETouchDown(EasyTouchGesture gesture)
		{
			_isTouchDown = true;
		}

		private IEnumerator SetNextPositions()
		{
			// Blocks swipes for 0.7 s so the completed gauge stays visible before it moves and
			// empties for the next direction.
			_shouldSwipeBlocked = true;
			yield return new WaitForSeconds(0.7f);
			SetPositions(swipeLevels[_minigameNumber - 1].Directions[_curGoalDirectionIndex]);
			_shouldSwipeBlocked = false;
		}

		private void SetPositions(EasyTouch.SwipeDirection dir)
		{
			SwipePositions positions = positionLists.Find(p => p.Direction == dir);
			_gageBar.rectTransform().anchoredPosition = positions.Positions[0].anchoredPosition;
			_gageBar.transform.localRotation = positions.Positions[0].transform.localRotation;
			_filledImage.fillAmount = 0;
			_curFillAmount = 0;
			_isSuccess = false;
		}

		private IEnumerator FinishQTESwipe()
		{
			yield return new WaitForSeconds(0.5f);
			Publish<FinishMinigameCommand>();
			
			Close();
		}
	}
}

/*
 * Runs a letter-reading minigame in which a cursor slides right along each line and the player
 * must touch while it overlaps the expected keyword bar. Update moves the cursor each frame and,
 * once it passes the line's end X, goes to the next line or publishes success after the last one.
 * Trigger callbacks track overlap: a touch on the expected bar plays a sound and pauses the
 * cursor. A touch off any bar, or leaving the expected bar untouched, stops the cursor and
 * publishes a failure. ResetCursor must run before StartCursorMove, because it loads the speeds
 * and places the cursor.
 */
using System.Collections.Generic;
#pragma warning disable 1591

namespace Welravia
{
	using System;
	using System.Collections;
	using CodeStage.AntiCheat.ObscuredTypes;
	using DG.Tweening;
	using HedgehogTeam.EasyTouch;
	using UnityEngine;
	using UnityEngine.UI;

	public class LetterCursorView : LetterCursorViewBase
	{
		const int MAX_KEYWORDBAR_COUNT = 6;
		const float CURSOR_START_X_POS = -325f;
		const float DEFAULT_SPEED = 320f;
		/// <summary>
		/// Each failed try cuts line speed by 7%, e.g. two failures give a factor of 1 - 0.07 * 2 =
		/// 0.86.
		/// </summary>
		const float NERF_SPEED_BALANCE = 0.07f;

		/// <summary>
		/// One comma-separated list of speed multipliers per minigame, picked by MiniGameNumber -
		/// 1; entry i applies to line i.
		/// </summary>
		[SerializeField]
		List<string> _speedsPerQuest = null;
		[SerializeField]
		List<LinePosition> _linePosition = null;
		/// <summary>
		/// Used instead of _linePosition whenever LetterLength is zero.
		/// </summary>
		[SerializeField]
		List<LinePosition> _memoLinePosition = null;

		private int _miniGameNumber;

		public int MiniGameNumber
		{
			get { return _miniGameNumber; }
			set { _miniGameNumber = value; }
		} 

		private int _letterLength;

		public int LetterLength
		{
			get { return _letterLength; }
			set { _letterLength = value; }
		}
		
		private int _lineNum;
		private string[] _speedPerLine;

		private Vector3 _curPos;
		private Vector3 _targetPos;
		private float _speed;

		private bool _shouldCursorMove;

		private KeywordBarView[] _keywordBars;
		private KeywordBarView _curKeywordBarView;
		private RectTransform _cursorRectTransform;
		private int _curKeywordBarNumber;
		/// <summary>
		/// Set after a good touch, so the next exit from a bar moves on to the next bar instead of
		/// failing.
		/// </summary>
		private bool _curKeywordBarTouchSuccess;
		private bool _hasReceiveTouch;
		private bool _isTouchAvailable;
		private bool _isCursorOnKeywordBar;
		/// <summary>
		/// Reset only on success, so each retry after a failure runs slower until the floor speed
		/// is reached.
		/// </summary>
		private int _trialCount;

		#region IMediator implementation

		private void Awake()
		{
			_keywordBars = new KeywordBarView[MAX_KEYWORDBAR_COUNT];
			for (int i = 0; i < MAX_KEYWORDBAR_COUNT; i++)
			{
				// Expects six bars named Bar_1 to Bar_6 under a sibling "KeywordBars"; if one is
				// missing, Find returns null and this line throws.
				_keywordBars[i] = transform.parent.Find($"KeywordBars/Bar_{i + 1}").GetComponent<KeywordBarView>();
			}
			_cursorRectTransform = GetComponent<RectTransform>();
			_trialCount = 0;
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			EasyTouch.On_UIElementTouchUp += UITouchUp;
			EasyTouch.On_OverUIElement += UITouchDown;
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			EasyTouch.On_UIElementTouchUp -= UITouchUp;
			EasyTouch.On_OverUIElement -= UITouchDown;
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			// Removing a handler again after OnDisable has no effect, so unsubscribing twice is
			// harmless.
			EasyTouch.On_UIElementTouchUp -= UITouchUp;
			EasyTouch.On_OverUIElement -= UITouchDown;
		}
		private void UITouchUp(Gesture gesture)
		{
			_hasReceiveTouch = false;
		}
		private void UITouchDown(Gesture gesture)
		{
			// A UI touch counts only while touches are open, which SetCurrentKeywordBar and Stop
			// can close.
			if (_isTouchAvailable)
				_hasReceiveTouch = true;
			else
				_hasReceiveTouch = false;
		}
		
		public override void Update()
		{
			base.Update();

			// Stop inside ReadLetterFailed clears _hasReceiveTouch in this same frame, so one
			// stray touch fails only once.
			if (false == _isCursorOnKeywordBar && _hasReceiveTouch)
			{
				Debug.Log("Touch elsewhere. Fail");
				StartCoroutine(ReadLetterFailed());
			}
			else
			{
				if (_shouldCursorMove)
				{
					// Speed is in units per second, e.g. 320 at a 1/60-second frame moves about
					// 5.3 units.
					_cursorRectTransform.anchoredPosition3D = new Vector3(_cursorRectTransform.anchoredPosition.x + Time.smoothDeltaTime * _speed, _cursorRectTransform.anchoredPosition.y, 0);
				}

				// After the last line OnCursorMoveComplete sets LetterLength to 0, which keeps
				// this check false from then on.
				if (_cursorRectTransform.anchoredPosition3D.x > _targetPos.x && _lineNum < LetterLength)
				{
					OnCursorMoveComplete();
				}
			}
		}

		void OnTriggerEnter2D(Collider2D coll) 
		{
			Debug.Log("TriggerEnter " + coll.gameObject.name);
			// Any collider counts here, while the exit handler ignores objects whose names lack
			// "Bar_".
			_isCursorOnKeywordBar = true;
		}

		void OnTriggerStay2D(Collider2D coll)
		{
			// This fires every frame of overlap, but Stop clears _hasReceiveTouch, so one touch
			// starts KeywordBarTouched only once.
			if (_hasReceiveTouch && string.Equals(coll.gameObject.name, _curKeywordBarView.gameObject.name))
			{
				Debug.Log("Clear/ KeywordBar Name : " + _curKeywordBarView.gameObject.name);
				Publish(new PlayUIEffectSoundCommand()
				{
					SoundName = "PaperFlip_03"
				});
				StartCoroutine(KeywordBarTouched());
			}
		}

		void OnTriggerExit2D(Collider2D coll)
		{
			Debug.Log("TriggerExit : " + coll.gameObject.name);
			if (! coll.gameObject.name.Contains("Bar_"))
				return;

			if (_curKeywordBarTouchSuccess)
			{
				_curKeywordBarTouchSuccess = false;
				_isTouchAvailable = true;
				SetCurrentKeywordBar();
			}
			else if (string.Equals(coll.gameObject.name, _curKeywordBarView.gameObject.name))
			{
				Debug.LogFormat("You didn't touch {0}. Fail", _curKeywordBarView.gameObject.name);
				StartCoroutine(ReadLetterFailed());
			}

			_isCursorOnKeywordBar = false;
		}

		public void StartCursorMove()
		{
			_isTouchAvailable = true;
			_shouldCursorMove = true;
			_isCursorOnKeywordBar = false;
		}

		public void ResetCursor()
		{
			Debug.Log("ResetCursor");
			_lineNum = 0;
			_curPos = Vector3.zero;
			_curKeywordBarNumber = 0;
			_shouldCursorMove = false;
			_hasReceiveTouch = false;
			_isTouchAvailable = false;
			_curKeywordBarTouchSuccess = false;
			_isCursorOnKeywordBar = false;

			// MiniGameNumber is 1-based; a value of 0 would index -1 and throw.
			_speedPerLine = _speedsPerQuest[MiniGameNumber - 1].Split(',');
			SetCurrentKeywordBar();
            SetLineLevelDesign(_lineNum);
		}
        
		public void Stop(bool shouldMove)
		{
			Debug.Log("Stop cursor");
			
			// Setting the scale back to 1 first makes each punch start from normal size.
			_cursorRectTransform.localScale = new Vector3(1, 1, 1);
			_isTouchAvailable = false;
			_hasReceiveTouch = false;
			_shouldCursorMove = false;
			_curPos = _cursorRectTransform.anchoredPosition3D;
			// When shouldMove is true, the cursor starts moving again only after the punch
			// finishes.
			_cursorRectTransform.DOPunchScale(new Vector3(0, 0.4f, 0), 1, 5, 0).OnComplete(delegate
			{
				if (shouldMove)
					_shouldCursorMove = true;
			}).SetAutoKill();
		}
		
		private void OnCursorMoveComplete()
		{
			_lineNum++;
			if (_lineNum >= LetterLength)
			{
				_shouldCursorMove = false;
				_cursorRectTransform.DOKill(false);
				LetterLength = 0;
				MiniGameNumber = 0;
				_trialCount = 0;
				_isTouchAvailable = false;

				Publish(new MinigameSuccessEvent());
			}
			else
			{
				SetLineLevelDesign(_lineNum);
			}
		}

		private void SetLineLevelDesign(int lineNum)
		{
			// Each line starts at the fixed X of -325 and at that line's Y.
			_curPos = new Vector3(CURSOR_START_X_POS, LetterLength == 0 ? _memoLinePosition[lineNum].YPosition : _linePosition[lineNum].YPosition, 0);
			_cursorRectTransform.anchoredPosition3D = _curPos;
			_targetPos = new Vector3(LetterLength == 0 ? _memoLinePosition[lineNum].EndXPosition : _linePosition[lineNum].EndXPosition, LetterLength == 0 ? _memoLinePosition[lineNum].YPosition : _linePosition[lineNum].YPosition, 0);
			
			// E.g. a multiplier of "1.5" after one failure gives 1.5 * 320 * 0.93 = 446.4; "0.8"
			// gives 256, which is raised to 320.
			var tempSpeed = float.Parse(_speedPerLine[lineNum]) * DEFAULT_SPEED * (1f - NERF_SPEED_BALANCE * _trialCount);

			if (tempSpeed < DEFAULT_SPEED)
				_speed = DEFAULT_SPEED;
			else
				_speed = tempSpeed;
		}

		private void SetCurrentKeywordBar()
		{
			// Once all six bars are used, no more touches are accepted on this letter.
			if (_curKeywordBarNumber >= MAX_KEYWORDBAR_COUNT)
			{
				_isTouchAvailable = false;
				return;
			}

			_curKeywordBarView = _keywordBars[_curKeywordBarNumber];
			
            // An inactive bar closes touching without moving the index, so no later bar can be
            // reached.
            if (_curKeywordBarView.gameObject.activeInHierarchy)
            {
                Debug.LogFormat("Set Current KeywordBar : {0}", _curKeywordBarView.gameObject.name);
                _curKeywordBarNumber++;
            }
            else
            {
	            _isTouchAvailable = false;
				Debug.LogFormat("Keywordbar {0} is not activeInHierarchy", _curKeywordBarView.gameObject.name);
            }
		}
        
		private IEnumerator KeywordBarTouched()
		{
			// This is set before Stop so that the next bar exit advances instead of failing.
			_curKeywordBarTouchSuccess = true;
			Stop(true);
			_curKeywordBarView.ShowKeywordText();
			yield return new WaitForSeconds(1f);
			_shouldCursorMove = true;
		}

		private IEnumerator ReadLetterFailed()
		{
			Debug.Log("Letter Minigame fail");

			// The higher count lowers the speed the next time SetLineLevelDesign runs.
			_trialCount++;
			Stop(false);
			yield return new WaitForSeconds(0.5f);
			Publish(new ReadLetterFailEvent());
		}
		#endregion
	}
}

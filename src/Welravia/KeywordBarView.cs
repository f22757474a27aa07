/*
 * Controls one keyword bar by fading between its own image, a cursive-letter image and a keyword
 * text label. Bind finds the label from this object's name, and AfterBind sets a shared static
 * flag that the change handlers check before acting. The cursive image is set only by
 * CursiveLetterChanged, so ShowKeywordText needs that call first.
 */
using System.Text;
#pragma warning disable 1591

namespace Welravia
{
	using System;
	using DG.Tweening;
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;

	public class KeywordBarView : KeywordBarViewBase
	{
		const float FADE_TIME = 1.5f;

		Image _myImage = null;
		TextMeshProUGUI _myKeywordText = null;
		Image _myCursiveLetterImage = null;
		StringBuilder _sb = null;
		
		protected override void OnDisable()
		{
			base.OnDisable();
			
			InitializeKeywordBar();
		}
		
		#region IMediator implementation

		public override void Bind()
		{
			base.Bind();

			_sb = new StringBuilder();
			_myImage = GetComponent<Image>();
			// The suffix after the first underscore names the label, e.g. "Bar_3" looks up
			// "Keyword_3"; a name with no underscore makes the index throw.
			_sb.Clear().Append("Keyword_").Append(gameObject.name.Split('_')[1]);
			_myKeywordText = transform.parent.parent.Find(_sb.ToString()).GetComponent<TextMeshProUGUI>();
		}

		public override void AfterBind()
		{
			base.AfterBind();

			KeywordBar.IsUFrameBindingFinished = true;
		}
		#endregion

		public void ShowKeywordText()
		{
			_myCursiveLetterImage.DOFade(0, FADE_TIME);
			_myKeywordText.DOFade(1, FADE_TIME);
			_myImage.DOFade(0, FADE_TIME);
		}

		private void InitializeKeywordBar()
		{
			// A null cursive image means no letter was ever assigned, so a disable then leaves the
			// fades alone.
			if (_myCursiveLetterImage == null)
				return;
			
			// The 0.01-second fades snap the bar back to its starting look before it is shown
			// again.
			_myCursiveLetterImage.DOFade(1, 0.01f);
			_myImage.DOFade(1, 0.01f);
			_myKeywordText.DOFade(0, 0.01f);
		}
		
		public override void CursiveLetterChanged(GameObject cursiveLetter)
		{
			// 유유이 바인딩되기 이전에 패킷내용을 강제로 물고오는경우 예외처리.
			if (false == KeywordBar.IsUFrameBindingFinished)
				return;

			_myCursiveLetterImage = cursiveLetter.GetComponent<Image>();
		}

		public override void MinigameNumberChanged(int gameNum)
		{
			// 유유이 바인딩되기 이전에 패킷내용을 강제로 물고오는경우 예외처리.
			if (false == KeywordBar.IsUFrameBindingFinished)
				return;

			// For game 2 on "Bar_3" this builds the key "Local_LetterGame_KeywordText_2_3".
			_sb.Clear().Append("Local_LetterGame_KeywordText_").Append(gameNum).Append("_").Append(gameObject.name.Split('_')[1]);
			_myKeywordText.text = ResourceManager.GetLocalizedText(_sb.ToString());
		}
	}
}

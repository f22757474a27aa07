/*
 * Shows the horizontally scrolling chapter map and tweens it to whichever chapter node is focused.
 * Awake indexes the content's ChapterNode children by order. Opening the screen publishes a focus
 * command for the requested chapter before showing the screen. The focus handler then turns that
 * node's x position into a clamped normalized scroll position.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using uFrame.MVVM.Views;
    using uFrame.Kernel;
    using DG.Tweening;
    using UniRx;
    using UnityEngine.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    
    public class ChapterSelectionScreenView : ChapterSelectionScreenViewBase
    {
        private ScrollRect _scrollRect;
        private CanvasScaler _canvasScaler;

        /// <summary>
        /// Keys are 0, 1, 2 and so on in child order among children whose name contains
        /// ChapterNode, not numbers read from the names. A focused chapter number must therefore
        /// match that order, or the lookup throws KeyNotFoundException.
        /// </summary>
        private Dictionary<int, Transform> _chapterNodeDict = new Dictionary<int, Transform>();

        private int _focusedChapter = -1;

        protected override void Awake()
        {
            base.Awake();

            _scrollRect = uiContainer.transform.Find("ScrollRect").GetComponent<ScrollRect>();
            Transform content = _scrollRect.content;
            for (int i = 0; i < content.childCount; ++i)
            {
                var child = content.GetChild(i);
                if (child.name.Contains("ChapterNode"))
                {
                    _chapterNodeDict.Add(_chapterNodeDict.Count, child);
                }
            }

            _canvasScaler = this.GetComponentInParent<CanvasScaler>();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            this.OnEvent<OpenChapterSelectionScreenCommand>()
                .Subscribe(OnOpenChapterSelectionScreen)
                .DisposeWith(this);
                
            this.OnEvent<CloseChapterSelectionScreenCommand>()
                .Subscribe(_=> Close())
                .DisposeWith(this);    

            this.OnEvent<FocusChapterNodeCommand>()
                .Subscribe(a=> MoveScrollRectToFocusedChapterNode(a.ChapterNum))
                .DisposeWith(this);
        }

        private void OnOpenChapterSelectionScreen(OpenChapterSelectionScreenCommand cmd)
        {
            Publish(new FocusChapterNodeCommand() { ChapterNum = cmd.FocusChapterNum });
            Show();
        }

        private void MoveScrollRectToFocusedChapterNode(int foucsedChapter)
        {
            Debug.Log("focsued chapterNum : " + foucsedChapter);
            // Focusing the same chapter twice in a row returns early and leaves the scroll where
            // it is.
            if (_focusedChapter != foucsedChapter)
            {
                _focusedChapter = foucsedChapter;
            }
            else
            {
                return;
            }
            var question = _chapterNodeDict[foucsedChapter];
            
            var contentViewWidth = _scrollRect.content.GetWidth();
            var aspect = (float)Screen.width / (float)Screen.height;

            float referenceViewportWidth;
            // When the scaler matches height, the reference width follows the screen aspect: 1080
            // high at 16:9 gives 1920. Otherwise the reference width is used as is.
            if(_canvasScaler.matchWidthOrHeight == 1)
            {
                referenceViewportWidth = _canvasScaler.referenceResolution.y * aspect;
            }
            else
            {
                referenceViewportWidth = _canvasScaler.referenceResolution.x;
            }

            var chapterNodeLocalXPosition = question.rectTransform().anchoredPosition3D.x;
            // Centres the node in the viewport: content 5000 wide, viewport 1920 and node at x
            // 2500 give (2500 - 960) / (5000 - 1920) = 0.5. Clamp01 keeps nodes near either end
            // within range.
            var normalizedScrollPosition = (chapterNodeLocalXPosition - referenceViewportWidth / 2) / (contentViewWidth - referenceViewportWidth);

            _scrollRect.DOHorizontalNormalizedPos(Mathf.Clamp01(normalizedScrollPosition), 0.3f, false);
        }
    }

}

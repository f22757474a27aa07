/*
 * Drives one chapter button. It takes its chapter number from the GameObject name and shows the
 * localized chapter number and title. It shows average quest progress, or an empty label and a
 * disabled button past the playable limit. Every node receives each focus command and switches
 * between its Focused and Unfocused visuals by comparing chapter numbers. A first click focuses
 * the node, and a click on the focused node opens that chapter's quest selection.
 */
namespace Welravia
{
    using System;
    using UnityEngine.UI;
    using UniRx;
    using uFrame.MVVM.Views;
    using uFrame.MVVM.Bindings;
    using TMPro;
    using uFrame.MVVM.Services;
    using UnityEngine;
    using PixelCrushers.DialogueSystem;
    using GameDataEditor;
    using uFrame.Kernel;
    
    public class ChapterNodeView : ChapterNodeViewBase
    {
        private TextMeshProUGUI _chapterNumText;
        private TextMeshProUGUI _chapterTitleText;
        private TextMeshProUGUI _chapterProgressText;
        private Button _chapterButton;

        private GameObject _unfocusedGO;
        private GameObject _focusedGO;

        private int _chapterNum = -1;
        private bool _isFocused = false;

        protected override void Awake()
        {
            base.Awake();

            _chapterNumText = uiContainer.transform.Find("TextChapterNum").GetComponent<TextMeshProUGUI>();
            _chapterTitleText = uiContainer.transform.Find("TextChapterTitle").GetComponent<TextMeshProUGUI>();
            _chapterProgressText = uiContainer.transform.Find("TextChapterProgress").GetComponent<TextMeshProUGUI>();
            _chapterButton = uiContainer.GetComponent<Button>();
            // The name needs a number after its first underscore: a node named X_3 gets chapter 3.
            // Without an underscore the [1] index throws, and a non-number makes int.Parse throw.
            _chapterNum = int.Parse(this.gameObject.name.Split('_')[1]);

            _unfocusedGO = uiContainer.transform.Find("Unfocused").gameObject;
            _unfocusedGO.gameObject.SetActive(true);
            _focusedGO = uiContainer.transform.Find("Focused").gameObject;
            _focusedGO.gameObject.SetActive(false);
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_chapterButton, () =>
            {
                OnChapterButtonClicked(_chapterNum);
            });
        }
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            this.OnEvent<FocusChapterNodeCommand>()
                .Subscribe(OnFocusChapterNode)
                .DisposeWith(this);

            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ => LocalizeText())
                .DisposeWith(this);

            // Only in debug builds, edits to event-type dialogue data re-run Setup to refresh
            // interactivity and progress.
            if (Debug.isDebugBuild)
            {
                this.OnEvent<DialogueDataChangedFromDebugEvent>()
                    .Where(a => a.DialogueDataType == DialogueDataType.Event)
                    .Subscribe(_ => Setup())
                    .DisposeWith(this);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            Setup();
            LocalizeText();
        }

        private void Setup()
        {
            // Chapters at or above the playable limit get an empty progress label and a disabled
            // button, so they can be neither focused nor opened by a click.
            if (_chapterNum >= MMDefine.MAX_CHAPTER_PLAYABLE)
            {
                _chapterProgressText.text = string.Empty;
                _chapterButton.interactable = false;
                return;
            }
            _chapterButton.interactable = true;
            // Rounded to a whole percent, so an average of 66.7 shows as 67%.
            _chapterProgressText.text = string.Format("{0:0}%", GetChapterProgress());
        }

        private void LocalizeText()
        {
            var data = new GDEChapterDirectionData("ChapterDirection_" + _chapterNum);
            _chapterNumText.text = ResourceManager.GetLocalizedText(data.chapterNumLocalKey);

            var chapterName = ResourceManager.GetLocalizedText(data.chapterNameLocalKey);
            // Breaks the title after a colon and space, so "Act: Name" shows "Act:" on one line
            // and "Name" on the next.
            _chapterTitleText.text = chapterName.Replace(": ", ":\n");
        }

        /// <summary>
        /// Averages per-quest progress over the chapter's quest items: two quests at 100 and 50
        /// give 150 / 2 = 75.
        /// </summary>
        private float GetChapterProgress()
        {
            var itemList = DSManager.GetQuestItemListByChapter(_chapterNum);
            var eventDetailInfo = new EventDetailInfo();

            float progress = 0;
            for (int i = 0; i < itemList.Count; ++i)
            {
                // One EventDetailInfo is reused, re-pointed at each quest by name before its
                // progress is read.
                eventDetailInfo.Setup(itemList[i].Name);
                progress += eventDetailInfo.GetProgressByCompletedEntryAtLeastOnceCount();
            }
            return progress / itemList.Count;

        }

        private void OnChapterButtonClicked(int chapter)
        {
            Debug.LogFormat("chapter : {0}, isFocused : {1}", chapter, _isFocused);
            if (_isFocused)
            {
                // Closing the chapter screen is published before opening this chapter's quest
                // selection.
                Publish(new CloseChapterSelectionScreenCommand());
                Publish(new OpenQuestSelectionScreenCommand() { Chapter = chapter });
            }
            else
            {
                Publish(new FocusChapterNodeCommand() { ChapterNum = chapter });
            }
        }

        private void OnFocusChapterNode(FocusChapterNodeCommand cmd)
        {
            // True only for the node whose number matches, so one focus command also unfocuses
            // every other node.
            _isFocused = cmd.ChapterNum == _chapterNum;
            _unfocusedGO.SetActive(!_isFocused);
            _focusedGO.SetActive(_isFocused);
        }

        protected override void OnLoadAllDataCompletedEvent()
        {
            base.OnLoadAllDataCompletedEvent();
            // Re-run so that progress and interactivity use the fully loaded data.
            Setup();
        }
    }

}

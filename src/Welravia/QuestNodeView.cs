/*
 * Drives one quest node on a chapter's quest selection screen. The GameObject name is the quest
 * main name, which Awake uses to build the EventDetailInfo and read the quest's chapter. Setup
 * derives button state, title visibility, board sprite, line color and the localized title from
 * that info. It runs on Initialize, after all data loads and, in debug builds, when this quest's
 * event data is edited. A click publishes a focus command scoped to the chapter, and each node of
 * that chapter compares names and fires its Focused or Unfocused trigger.
 */
namespace Welravia
{
    using System;
    using uFrame.MVVM.Views;
    using uFrame.MVVM.Bindings;
    using UniRx;
    using uFrame.MVVM.Services;
    using UnityEngine.UI;
    using UnityEngine;
    using TMPro;
    using DG.Tweening;
    using PixelCrushers.DialogueSystem;
    using GameDataEditor;
    using uFrame.Kernel;

    public class QuestNodeView : QuestNodeViewBase
    {
        private Button _questNodeButton;
        private Transform _questTitle;
        private TextMeshProUGUI _questTitleText;
        private Transform _questProgress;
        private TextMeshProUGUI _questProgressText;
        private Image _questProgressBoardImage;


        private EventDetailInfo _questDetailInfo;
        private string _questMainName;
        private string _questProgressStr;

        private bool _isFocused = false;
        private int _chapterNum = -1;

        /// <summary>
        /// Images of every child under Lines, recolored together by SetupLines.
        /// </summary>
        private Image[] _lines;

        private string _gdeProductKey;

        protected override void Awake()
        {
            base.Awake();

            _questMainName = this.gameObject.name;
            _questDetailInfo = new EventDetailInfo(_questMainName);

            _questNodeButton = uiContainer.transform.GetComponent<Button>();
            _questTitle = uiContainer.transform.Find("QuestTitle");
            _questTitleText = _questTitle.Find("Text").GetComponent<TextMeshProUGUI>();
            _questProgress = uiContainer.transform.Find("QuestProgress");
            _questProgressText = _questProgress.Find("Text").GetComponent<TextMeshProUGUI>();
            _questProgressBoardImage = _questProgress.GetComponent<Image>();
            _animator = uiContainer.GetComponent<Animator>();

            // Focus commands are filtered by this chapter number, so nodes belonging to other
            // chapters ignore them.
            _chapterNum = _questDetailInfo.GetField("Chapter").AsInt;

            var linesParent = uiContainer.transform.Find("Lines");
            _lines = new Image[linesParent.childCount];
            for(int i = 0; i < linesParent.childCount; ++i)
            {
                _lines[i] = linesParent.GetChild(i).GetComponent<Image>();
            }
        }


        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_questNodeButton, OnQuestNodeButtonClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            this.OnEvent<FocusQuestNodeCommand>()
                .Where(a => a.Chapter == _chapterNum)
                .Subscribe(OnFocusQuestNode)
                .DisposeWith(this);

            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ => LocalizeText())
                .DisposeWith(this);

            if (Debug.isDebugBuild)
            {
                // Only event-data edits that name this exact quest re-run Setup, and an edit with
                // a null EventDetailInfo is skipped.
                this.OnEvent<DialogueDataChangedFromDebugEvent>()
                    .Where(a => a.DialogueDataType == DialogueDataType.Event)
                    .Where(a => a.EventDetailInfo != null && string.Equals(_questMainName, a.EventDetailInfo.MainName))
                    .Subscribe(_ => Setup())
                    .DisposeWith(this);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            Setup();
        }

        private void Setup()
        {
            var isUnlocked = _questDetailInfo.IsEventUnlocked();

            // The label is filled in both the locked and unlocked states; a progress of 42.6 shows
            // as 43%.
            _questProgressStr = string.Format("{0:0}%", _questDetailInfo.GetProgressByCompletedEntry());

            // Locked quests cannot be clicked, so a click can never focus them.
            _questNodeButton.interactable = isUnlocked;
            if (isUnlocked)
            {
                _questTitle.gameObject.SetActive(true);
                _questProgressText.text = _questProgressStr;
                _questProgressBoardImage.sprite = ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Sprite_Sprite_UI_QuestSelection_ProgressBoard_Normal);
            }
            else
            {
                _questTitle.gameObject.SetActive(false);
                _questProgressText.text = _questProgressStr;
                _questProgressBoardImage.sprite = ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Sprite_Sprite_UI_QuestSelection_ProgressBoard_Disabled);
            }

            SetupLines();

            LocalizeText();
        }

        private void LocalizeText()
        {
            _questTitleText.text = DialogueLua.GetLocalizedQuestField(_questMainName, "Title").AsString;
        }

        private void SetupLines()
        {
            // Lines take the fixed hex color once the quest has been completed at least once, and
            // stay black otherwise.
            var isCompleted =  _questDetailInfo.IsEventCompletedAtLeastOnce();
            for(int i = 0; i < _lines.Length; ++i)
            {
                if (isCompleted)
                {
                    _lines[i].color = MMTools.HexToColorRGBA("c9c9c9ff");
                }
                else
                {
                    _lines[i].color = Color.black;
                }
            }
        }

        private void OnFocusQuestNode(FocusQuestNodeCommand cmd)
        {
            _isFocused = string.Equals(cmd.QuestMainName, _questMainName);
            // Both triggers are cleared first because an Animator trigger stays set until a
            // transition consumes it. Without the reset, a leftover trigger from an earlier focus
            // change could fire after the new one.
            _animator.ResetTrigger("Focused");
            _animator.ResetTrigger("Unfocused");
            if (_isFocused)
            {
                _animator.SetTrigger("Focused");
            }
            else
            {
                _animator.SetTrigger("Unfocused");
            }
        }

        private void OnQuestNodeButtonClicked()
        {
            // Both branches publish the focus command. The focused branch first opens the summary
            // popup, and its re-focus still reaches the selection screen's scroll handler.
            if (_isFocused)
            {
                Publish(new OpenQuestSummaryPopupUICommand() { QuestMainName = _questDetailInfo.MainName });
                Publish(new FocusQuestNodeCommand(){ QuestMainName = _questDetailInfo.MainName, Chapter = _chapterNum });
            }
            else
            {
                Publish(new FocusQuestNodeCommand(){ QuestMainName = _questDetailInfo.MainName, Chapter = _chapterNum });
            }
        }

        protected override void OnLoadAllDataCompletedEvent()
        {
            base.OnLoadAllDataCompletedEvent();
            Setup();
        }
    }

}

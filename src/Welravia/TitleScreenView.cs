/*
 * Title screen that reveals a tap-to-start button two seconds after initialization and sends the
 * tap either into the first quest or to chapter selection. Awake hides the button, Initialize
 * localizes its label and starts the delay coroutine, and the tap handler checks whether entry 1
 * of Quest_1 has ever been completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.Serialization;
using uFrame.MVVM.ViewModels;
using Welravia;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;
using System;
using TMPro;
using GameDataEditor;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class TitleScreenView : TitleScreenViewBase
    {
        private Button _tapToStartButton;
        private TextMeshProUGUI _tapToStartText;

        #region Monobehaviour

        protected override void Awake()
        {
            base.Awake();
            
            _tapToStartButton = uiContainer.transform.Find("ButtonTapToStart").GetComponent<Button>();
            _tapToStartText = _tapToStartButton.transform.Find("TextTapToStart").GetComponent<TextMeshProUGUI>();
            // The button stays hidden until ShowTapToStart activates it, so it cannot be tapped
            // during the delay.
            _tapToStartButton.gameObject.SetActive(false);
        }

        #endregion // Monobehaviour

        #region Bind

        public override void Bind()
        {
            base.Bind();

            _tapToStartButton.BindButtonToHandler(OnTapToStartButtonClicked);
        }

        #endregion // Bind

        #region ViewBase
        protected override void Initialize()
        {
            base.Initialize();

            LocalizeText();

            // The coroutine starts from Initialize, so the two seconds count from initialization,
            // not from the OpenTitleScreenCommand.
            StartCoroutine(ShowTapToStart());
        }
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<OpenTitleScreenCommand>().Subscribe(_ =>
            {
                // Reopening through the command does not restart the delay.
                Show();
            }).DisposeWith(this);

            this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                LocalizeText();
            }).DisposeWith(this);
        }
        #endregion // ViewBase

        #region Non-Public Methods

        private IEnumerator ShowTapToStart()
        {
            yield return new WaitForSeconds(2.0f);

            _tapToStartButton.gameObject.SetActive(true);
        }

        private void LocalizeText()
        {
            // Called at initialization and again on every LanguageChangedEvent.
            _tapToStartText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_TapToStart);
        }

        private void OnTapToStartButtonClicked()
        {
            var stage1Event = new EventDetailInfo("Quest_1");
            // A player who has never completed entry 1 of Quest_1 goes straight into it with a
            // black loading screen, after conversation database 0 is selected.
            if (stage1Event.IsEntryCompletedAtLeastOnce(1) == false)
            {
                DSManager.SetDialogueConversationDatabase(0);
                Publish(new StartQuestCommand() { EventDetailInfo = new EventDetailInfo("Quest_1"), StartOver = true, LoadingType = LoadingType.BlackScreen });
            }
            else
            {
                // The title screen closes before chapter selection opens.
                Close();
                // CurChapter is clamped to 0..4: a stored 7 focuses chapter 4, and -1 focuses
                // chapter 0.
                Publish(new OpenChapterSelectionScreenCommand() { FocusChapterNum = Mathf.Clamp(DialogueLua.GetVariable("CurChapter").AsInt, 0, 4) });
            }
        }

        #endregion // Non-Public Methods
    }
}

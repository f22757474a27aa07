/*
 * Pause screen that shows the current quest title and level name, read from Dialogue System Lua
 * variables. It opens and closes on commands, shows the menu bar when active and hides it on
 * close, and relocalizes on language change. It refreshes the quest name at initialization, on
 * level start and on quest end, where a completed or missing quest clears it.
 */
using UniRx;
using UnityEngine;
using System;
using TMPro;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Services;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class PauseUIView : PauseUIViewBase
    {
        private TextMeshProUGUI _headerText;
        private TextMeshProUGUI _questNameText;
        private TextMeshProUGUI _levelNameText;
        private Button _closeButton;
        
        protected override void Awake()
        {
            base.Awake();
            
            _headerText = uiContainer.transform.Find("Contents/QuestAndLevel/Text").GetComponent<TextMeshProUGUI>();
            _questNameText = uiContainer.transform.Find("Contents/QuestAndLevel/TextQuestName").GetComponent<TextMeshProUGUI>();
            _levelNameText = uiContainer.transform.Find("Contents/QuestAndLevel/TextLevelName").GetComponent<TextMeshProUGUI>();
            _closeButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();
        }
        
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<OpenPauseUICommand> ().Subscribe (_ => Show ())
                .DisposeWith (this);

            this.OnEvent<ClosePauseUICommand> ().Subscribe (_ => Close ())
                .DisposeWith (this);

            this.OnEvent<LanguageChangedEvent> ().Subscribe (_ => LocalizeUI ())
                .DisposeWith (this);
        }

        public override void Bind()
        {
            base.Bind ();
            // The close button runs the overridden Close, so the menu bar is hidden as well.
            this.BindButtonToHandler(_closeButton, Close);
        }        

        protected override void Initialize()
        {
            base.Initialize ();

            LocalizeUI();
            SetQuestName();
        }

        protected override void OnActive ()
        {
            base.OnActive ();
            // The menu bar is shown with both direct flags set while the pause screen is open.
            this.Publish (new ShowMenuBarCommand { ShouldShowDirectly = true, ShouldOutDirectly = true });
        }

        public override void Close ()
        {
            base.Close ();
            this.Publish<HideMenuBarCommand> ();
        }

        /// <summary>
        /// Sets the localized header. When the Lua variable holds a quest name that is not null,
        /// empty or nil, it also sets that quest's localized Title; otherwise the previous quest
        /// text stays.
        /// </summary>
        void LocalizeUI()
        {
            _headerText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CurrentQuest);

            var varCurQuestMainName = DialogueLua.GetVariable("CurQuestMainName").AsString;
            if (!MMTools.IsNullOrEmptyOrNil(varCurQuestMainName))
            {
                _questNameText.text = DialogueLua.GetLocalizedQuestField(varCurQuestMainName, "Title").AsString;
            }
        }

        void SetQuestName()
        {
            Debug.Log("pause");
            var varCurQuestMainName = DialogueLua.GetVariable("CurQuestMainName").AsString;
            if (!MMTools.IsNullOrEmptyOrNil(varCurQuestMainName))
            {
                _questNameText.text = DialogueLua.GetLocalizedQuestField(varCurQuestMainName, "Title").AsString;
            }
        }        

        void SetQuestName(EventDetailInfo eventDetailInfo)
        {
            // A missing or completed quest clears the text instead of keeping the old title.
            if (eventDetailInfo == null || eventDetailInfo.IsCompleted())
                _questNameText.text = string.Empty;
            else
            {
                _questNameText.text = DialogueLua.GetLocalizedQuestField(eventDetailInfo.MainName, "Title").AsString;
            }
        }        

        /// <summary>
        /// Here the ended quest's own detail info decides the text, not the Lua variable.
        /// </summary>
        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            SetQuestName(data.ConversationInfo.EventDetailInfo);
        }

        protected override void OnLevelStartReadyEvent(LevelStartReadyEvent data)
        {
            base.OnLevelStartReadyEvent(data);

            // The level name is set only in the End state, from the localized name of the location
            // matching the CurLevelName variable; the quest name is refreshed in every state.
            if(data.State == LevelStartReadyEventState.End)
            {
                var curLevelName = DialogueLua.GetVariable("CurLevelName").AsString;
                _levelNameText.text = DialogueManager.MasterDatabase.GetLocation(curLevelName).LocalizedName;
            }

            SetQuestName();
        }
    }        
}

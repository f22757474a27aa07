/*
 * Sells and displays a hint for the current quest step. The HUD hint command leads to
 * ShowHintPopup, which opens a priced confirmation together with the currency bar. Confirming runs
 * UseHint, which charges currency, shows the hint board, disables the HUD button and saves the
 * current quest's main name under GameData/QuestMainNameUsingHint. That saved name is the shared
 * state: IsUsingHint compares it with the dialogue variable CurQuestMainName, and the quest,
 * status and level-end handlers use the result to hide, re-show or reset the board and the button.
 * Ending the quest clears the saved name.
 */
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

namespace Welravia
{
    public class HintUIView : HintUIViewBase
    {
        public const string GDE_GAME_DATA_KEY = "GameData";
        public const string GDE_QUEST_MAIN_NAME_USING_HINT_FIELD = "QuestMainNameUsingHint";
        
        private int _hintPrice; // product ConsumableProductData Hint에서 price
        private TextMeshProUGUI _hintText;
        private Transform _hintBoardShowHide;
        private DoozyUI.UIElement _hintBoardShowHideUIElement;
        private Transform _hintBoardInOut;
        private DoozyUI.UIElement _hintBoardInOutUIElement;
        private DoozyUI.UIToggle _hintUIToggle;
        /// <summary>
        /// Reused for every lookup. GetHintText calls Setup with the current quest name, and
        /// UseHint then reads MainName and entry numbers from it.
        /// </summary>
        private EventDetailInfo _eventDetailInfo;
        /// <summary>
        /// Written only in OnQuestStartEvent; the other handlers call IsUsingHint directly.
        /// </summary>
        private bool _isUsingHint;
        private AnalyticsHintUseEvent _analyticsHintUseEvent;

        public HintUIView()
        {

        }

        // Awake is called when the script instance is being loaded.
        protected override void Awake()
        {
            base.Awake();

            _hintBoardShowHide = uiContainer.transform.Find("HintBoardShowHide");
            _hintBoardShowHideUIElement = _hintBoardShowHide.GetComponent<DoozyUI.UIElement>();
            _hintBoardInOut = _hintBoardShowHide.Find("HintBoardInOut");
            _hintBoardInOutUIElement = _hintBoardInOut.GetComponent<DoozyUI.UIElement>();
            _hintText = _hintBoardInOut.Find("ImageBackground/TextHint").GetComponent<TextMeshProUGUI>();
            _eventDetailInfo = new EventDetailInfo();
            _hintUIToggle = _hintBoardInOut.Find("ImageBackground/ToggleHint").GetComponent<DoozyUI.UIToggle>();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            
            OnEvent<ShowHintPopupUICommand>()
                .Subscribe(_ => ShowHintPopup())
                .DisposeWith(this);

            OnEvent<QuestStartEvent>()
                .Subscribe(OnQuestStartEvent)
                .DisposeWith(this);

            // This debug-only subscription reacts only to event-type dialogue data changes. It
            // hides the board and re-enables the button without clearing the saved name.
            if (Debug.isDebugBuild)
            {
                OnEvent<DialogueDataChangedFromDebugEvent>()
                    .Where(a => a.DialogueDataType == DialogueDataType.Event)
                    .Subscribe(OnDialogueDataChangedFromDebugEvent)
                    .DisposeWith(this);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The price is read once here; the popup footer and UseHint both use this cached
            // value.
            _hintPrice = new GDEProductVM_ConsumableData(GDEItemKeys.ProductVM_Consumable_ConsumableVMProduct_Hint).price;
            
            HintUI.IsActive = true;
        }

        private void ShowHintPopup()
        {
            // Use goes to UseHint, which hides the currency bar itself, while Close only hides the
            // currency bar. The footer formats the cached price into the localized price string.
            Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Hint),
                Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Hint_Desc),
                Footer1 = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_PriceWithGoldIcon), _hintPrice.ToString()),
                
                Button1Callback = new UnityAction(() => UseHint()),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Use),
                
                Button2Callback = new UnityAction(()=>Publish(new HideCurrencyUICommand())),
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Close)
            });
            // The currency bar opens together with the popup; both buttons end by hiding it again.
            Publish(new ShowCurrencyUICommand());
        }

        private void UseHint()
        {
            // Affordability is checked first so a shortage shows the predefined popup instead.
            // DecreaseCurrency can still return false, and that case is only logged.
            if (EncryptedStorage.IsCurrencyPayble(_hintPrice))
            {
                if (EncryptedStorage.DecreaseCurrency(_hintPrice))
                {
                    // ShowHintUI must run first: it calls GetHintText, which runs
                    // _eventDetailInfo.Setup for the current quest before the next lines read
                    // MainName and the entry number. Passing true writes the name out with
                    // GDEDataManager.Save right away.
                    ShowHintUI(true);
                    SetQuestMainNameUsingHint(_eventDetailInfo.MainName, true);
                    SetHintHUDButtonInteractable(false);

                    _analyticsHintUseEvent = new AnalyticsHintUseEvent
                    {
                        EventID = _eventDetailInfo.MainName + "_" + _eventDetailInfo.GetFirstUnassignedEntryNum()
                    };
                    Publish(_analyticsHintUseEvent);
                }
                else
                {
                    Debug.LogError("Failed Using hint");
                }
            }
            else
            {
                Publish(new ShowPredefinedPopupCommand()
                {
                    PredefinedPopupType = PredefinedPopupType.ShortageOfCurrency
                });
            }
            // Runs on every path (paid, failed or short), so the currency bar does not stay open
            // after Use.
            Publish(new HideCurrencyUICommand());
        }

        /// <summary>
        /// withOut true opens both boards and switches the toggle on. False, used when returning to
        /// Normal status, opens only the outer board and leaves the inner board and the toggle
        /// unchanged.
        /// </summary>
        private void ShowHintUI(bool withOut)
        {
            Debug.Log("ShowHintUI. withOut : " + withOut);
            SetHintText();
            _hintBoardShowHideUIElement.Show(false);

            if (withOut)
            {
                _hintUIToggle.IsOn = true; 
                _hintBoardInOutUIElement.Show(false);
            }
        }

        /// <summary>
        /// Hides both boards and turns the toggle off; the saved quest name is not touched.
        /// </summary>
        private void HideHintUI()
        {
            Debug.Log("HideHintUI");
            _hintBoardInOutUIElement.Hide(true);
            _hintBoardShowHideUIElement.Hide(true);
            _hintUIToggle.IsOn = false;
        }

        private void SetHintText()
        {
            _hintText.text = GetHintText();
        }

        private string GetHintText()
        {
            string questMainName = DialogueLua.GetVariable("CurQuestMainName").AsString;
            _eventDetailInfo.Setup(questMainName);
            int lastSuccessEntryNum = _eventDetailInfo.GetLastSuccessEntryNum();
            Debug.Log("getLastSuccessEntryNum : " + lastSuccessEntryNum);
            // The hint is for the step after the last successful entry: if entry 2 succeeded, the
            // text comes from the quest field "Entry_3_Hint". When that step would exceed
            // EntrySize, an error is logged and null is returned, and SetHintText writes that
            // straight into the label.
            int nextEntryNum = lastSuccessEntryNum + 1;
            if (nextEntryNum > _eventDetailInfo.EntrySize)
            {
                Debug.LogError("should not occur!!. nextEntryNum > EntrySize");
                return null;
            }
            
            return DialogueLua.GetQuestField(questMainName, "Entry_" + nextEntryNum + "_Hint").AsString;
        }

        /// <summary>
        /// Callers choose whether to write out. UseHint saves at once, while OnQuestEndEvent sets
        /// the name to null without calling Save here.
        /// </summary>
        private void SetQuestMainNameUsingHint(string questMainName, bool shouldGDESave)
        {
            GDEDataManager.SetString(GDE_GAME_DATA_KEY, GDE_QUEST_MAIN_NAME_USING_HINT_FIELD, questMainName);
            
            if (shouldGDESave)
            {
                GDEDataManager.Save();
            }
        }
        
        private void SetHintHUDButtonInteractable(bool active)
        {
            Publish(new SetHintButtonInteractableCommand(){Active = active});
        }

        private bool IsUsingHint()
        {
            // A missing field defaults to null. The static string.Equals compares ordinally and
            // returns true when both values are null.
            string questMainNameUsingHint = GDEDataManager.GetString(GDE_GAME_DATA_KEY, GDE_QUEST_MAIN_NAME_USING_HINT_FIELD,null);
            string curQuestMainName = DialogueLua.GetVariable("CurQuestMainName").AsString;
            return string.Equals(questMainNameUsingHint, curQuestMainName);
        }

        private void OnQuestStartEvent(QuestStartEvent data)
        {
            _isUsingHint = IsUsingHint();
            Debug.LogFormat("isUsingHint : {0}, startOver : {1}", _isUsingHint, data.StartOver);
            // The condition reduces to !_isUsingHint || data.StartOver. The board is hidden and
            // the button re-enabled unless a hint was bought for this quest and the quest
            // continues rather than restarts; StartOver does not clear the saved name.
            if (!_isUsingHint || (_isUsingHint && data.StartOver))
            {
                HideHintUI();
                SetHintHUDButtonInteractable(true);
            }
        }

        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            base.OnQuestEndEvent(data);
            // A finished quest ends the hint: the board is hidden, the saved name is set to null,
            // and the button is re-enabled.
            if (IsUsingHint())
            {
                HideHintUI();
                SetQuestMainNameUsingHint(null, false);
                SetHintHUDButtonInteractable(true);
            }
        }

        protected override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);

            // Event and popup status only hide the board. The saved name stays, so
            // OnGameStatusNormalChanged shows the board again afterwards.
            if (IsUsingHint())
            {
                HideHintUI();
            }
        }
        
        protected override void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusPopupChanged(data);
            if (IsUsingHint())
            {
                HideHintUI();
            }
        }

        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);
            if (IsUsingHint())
            {
                // Restores only the outer board (withOut false) and keeps the HUD hint button
                // disabled while a hint is owned for this quest.
                ShowHintUI(false);
                SetHintHUDButtonInteractable(false);
            }
        }

        protected override void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            base.OnLevelEndReadyEvent(data);
            // Level end hides the board only at the Start phase. The saved name is left for
            // IsUsingHint to match, or not, against the next quest.
            if (data.State == LevelEndReadyEventState.Start && IsUsingHint())
            {
                HideHintUI();
            }
        }

        private void OnDialogueDataChangedFromDebugEvent(DialogueDataChangedFromDebugEvent data)
        {
            if (IsUsingHint())
            {
                HideHintUI();
                SetHintHUDButtonInteractable(true);
            }
        }
    }
}

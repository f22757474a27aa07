/*
 * Shows a quest's title, description, progress and background in a popup and offers start,
 * start-over, continue or purchase. An OpenQuestSummaryPopupUICommand stores the quest name and
 * shows the popup. On activation, the currency UI and menu bar are hidden and Setup fills the
 * texts and picks the visible buttons from the EventDetailInfo state and the purchase status.
 * Button handlers publish StartQuestCommand or a modal popup, and a successful purchase re-runs
 * Setup so the play buttons replace the purchase button. Deactivation publishes the matching show
 * commands.
 */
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
using UnityEngine.UI;
using UniRx;
using System;
using TMPro;
using GameDataEditor;
using Firebase.Analytics;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class QuestSummaryPopupUIView : QuestSummaryPopupUIViewBase
    {
        #region Constants

        /// <summary>
        /// The prefix is joined with a level string to form a sprite key for the background.
        /// </summary>
        private const string _GDE_BACKGROUND_SPRITE_KEY_PREFIX = "Sprite_UI_QuestSummary_Background_";

        #endregion // Constants

        #region Fields

        // quest summary part.
        private TextMeshProUGUI _questTitleText;
        private TextMeshProUGUI _questDescriptionText;
        private TextMeshProUGUI _questProgressText;
        private Image _backgroundImage;

        private Button _startButton;
        private Button _startOverButton;
        private Button _continueButton;
        private Button _closeButton;
        private Button _purchaseButton;

        private TextMeshProUGUI _startButtonText;
        private TextMeshProUGUI _startOverButtonText;
        private TextMeshProUGUI _continueButtonText;
        private TextMeshProUGUI _purchaseButtonText;

        /// <summary>
        /// Set by the open command before Show, then read by Setup and by the purchase handlers.
        /// </summary>
        private string _questMainName;
        /// <summary>
        /// One instance is reused for every opening; Setup re-initializes it with the current quest
        /// name, and StartQuestCommand carries this same object.
        /// </summary>
        private EventDetailInfo _eventDetailInfo = new EventDetailInfo();

        #endregion // Fields

        #region MonoBehaviour

        protected override void Awake()
        {
            base.Awake();

            // Children are looked up by path under uiContainer; if a name does not match the
            // hierarchy, Find returns null and GetComponent throws.
            _questTitleText = uiContainer.transform.Find("QuestTitle/Text").GetComponent<TextMeshProUGUI>();
            _questDescriptionText = uiContainer.transform.Find("QuestDescription/Text").GetComponent<TextMeshProUGUI>();
            _questProgressText = uiContainer.transform.Find("QuestProgress/Text").GetComponent<TextMeshProUGUI>();
            _backgroundImage = uiContainer.transform.Find("ImageBackground").GetComponent<Image>();

            _startButton = uiContainer.transform.Find("ButtonStart").GetComponent<Button>();
            _startOverButton = uiContainer.transform.Find("ButtonStartOver").GetComponent<Button>();
            _continueButton = uiContainer.transform.Find("ButtonContinue").GetComponent<Button>();
            _purchaseButton = uiContainer.transform.Find("ButtonPurchase").GetComponent<Button>();
            _closeButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();

            // Each button's label is looked up as its child named Text.
            _startButtonText = _startButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _startOverButtonText = _startOverButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _continueButtonText = _continueButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _purchaseButtonText = _purchaseButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        }

        #endregion // MonoBehaviour

        #region Bind

        public override void Bind()
        {
            base.Bind();

            // Start and Start Over share one handler, which decides from the completed entry count
            // whether to warn first.
            _startButton.BindButtonToHandler(OnStartButtonClicked);
            _startOverButton.BindButtonToHandler(OnStartButtonClicked);
            _continueButton.BindButtonToHandler(OnContinueButtonClicked);
            _purchaseButton.BindButtonToHandler(OnPurchaseButtonClicked);
            _closeButton.BindButtonToHandler(Close);
        }

        #endregion // Bind

        #region PopupUIViewBase

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // CAUTION!: It assumes that IPopupCommand is handled by this view only.
            this.OnEvent<OpenQuestSummaryPopupUICommand>().Subscribe(a =>
            {
                // The name is stored before Show so it is already in place when Setup reads it.
                _questMainName = a.QuestMainName;
                Show();
            }).DisposeWith(this);

            this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                // Only the button labels refresh here; quest texts are re-read on the next Setup.
                LocalizeText();
            }).DisposeWith(this);
        }

        protected override void OnActive()
        {
            base.OnActive();

            // hide
            Publish(new HideCurrencyUICommand());
            Publish(new HideMenuBarCommand());

            // The promotion UI is closed only when neither of the two package products is recorded
            // as purchased.
            if ((EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackage") == false)
                && (EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackagedc") == false))
            {
                Publish(new ClosePromotionUICommand());
            }

            // Setup runs on every activation, so each opening reflects the current quest state and
            // purchase status.
            Setup();
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            // show
            Publish(new ShowCurrencyUICommand());
            Publish(new ShowMenuBarCommand() { ShouldShowDirectly = true, ShouldOutDirectly = true });

            // The same purchase check as in OnActive decides whether the promotion UI is reopened.
            if ((EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackage") == false)
                && (EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackagedc") == false))
            {
                // NOTE: It should be checked that whether IAPPromotionButton UI will be opened or not.
                //       Unfortunately, This section does not includes that logic
                //       so that IAPPromotionButton UI will be opened too.
                Publish(new OpenPromotionUICommand());
            }
        }

        #endregion

        #region ViewBase
        protected override void Initialize()
        {
            base.Initialize();

            // Labels are set once here, and LanguageChangedEvent refreshes them afterward.
            LocalizeText();
        }

        #endregion // ViewBase

        #region Setup / Localize

        private void Setup()
        {
            // quest summary part.
            _eventDetailInfo.Setup(_questMainName);

            // Title and description come from localized quest fields, while the background logic
            // below reads raw fields.
            _questTitleText.text = DialogueLua.GetLocalizedQuestField(_questMainName, "Title").AsString;
            _questDescriptionText.text = DialogueLua.GetLocalizedQuestField(_questMainName, "Description").AsString;
            // The {0:0} format drops decimals with rounding, so 66.7 shows as "67%". Once the
            // quest has been completed at least once, a localized completion word is added in
            // parentheses.
            if (_eventDetailInfo.IsEventCompletedAtLeastOnce())
            {
                _questProgressText.text = string.Format("{0:0}%({1})", _eventDetailInfo.GetProgressByCompletedEntry(), ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Completion));
            }
            else
            {
                _questProgressText.text = string.Format("{0:0}%", _eventDetailInfo.GetProgressByCompletedEntry());
            }

            // Setup Background(reference to the last scene of quest)
            if (_eventDetailInfo.GetEventState() == QuestState.Unassigned)
            {
                // An unassigned quest has no last scene yet, so the background level comes from
                // the first entry's level field.
                var entryLevel = DialogueLua.GetQuestField(_questMainName, "Entry_1_Level").AsString;
                _backgroundImage.sprite = ResourceManager.GetSpriteByGDEKey(_GDE_BACKGROUND_SPRITE_KEY_PREFIX + entryLevel);
            }
            else
            {
                // Started quests take their background from the scene last visited, read through
                // the main name held by EventDetailInfo.
                var lastSceneName = DialogueLua.GetQuestField(_eventDetailInfo.MainName, "LastSceneName").AsString;
                if (string.IsNullOrEmpty(lastSceneName))
                {
                    Debug.LogError("Should not occur!!. lastSceneName is emptry or null");
                    // Clearing the sprite keeps the previous quest's background from lingering
                    // when the scene name is missing.
                    _backgroundImage.sprite = null;
                }
                else
                {
                    // e.g l_1_facil -> 1
                    var level = lastSceneName.Split('_')[1];
                    // The level is the second underscore-separated token. For example, "l_1_facil"
                    // splits into l, 1 and facil, so index 1 gives "1" and the key is the prefix
                    // plus "1".
                    _backgroundImage.sprite = ResourceManager.GetSpriteByGDEKey(_GDE_BACKGROUND_SPRITE_KEY_PREFIX + level);
                }
            }

            // Setup buttons
            if ((_eventDetailInfo.IsIAPEvent() == false)
                || ((_eventDetailInfo.IsIAPEvent() == true) && (EncryptedStorage.IsNCVMPurchased(_questMainName) == true)))
            {
                // If it is IAP event and is purchased or it is not IAP event at all.
                _startButton.gameObject.SetActive(_eventDetailInfo.GetEventState() == QuestState.Unassigned);
                // Visibility by state: Unassigned shows only Start, Active shows Start Over and
                // Continue, and Success shows only Start Over. Any other state shows none of the
                // three.
                _startOverButton.gameObject.SetActive((_eventDetailInfo.GetEventState() == QuestState.Active) || (_eventDetailInfo.GetEventState() == QuestState.Success));
                _continueButton.gameObject.SetActive(_eventDetailInfo.GetEventState() == QuestState.Active);

                // Purchase stays hidden here, both for free quests and for paid ones already
                // bought.
                _purchaseButton.gameObject.SetActive(false);
            }
            else
            {
                // If IAP event, not purchased, not completed(completed means that it is purchased already)
                _purchaseButtonText.text = string.Format("{0}{1}", "<sprite name=\"Gold\">", EncryptedStorage.GetNCVMProductInfo(_questMainName).price);

                // For an unbought paid quest only the purchase button is visible, labeled with the
                // gold sprite tag and the price set just above.
                _startButton.gameObject.SetActive(false);
                _startOverButton.gameObject.SetActive(false);
                _continueButton.gameObject.SetActive(false);

                _purchaseButton.gameObject.SetActive(true);
            }
        }

        private void LocalizeText()
        {
            // The purchase label is not set here, because Setup writes it together with the price.
            _startButtonText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Start);
            _startOverButtonText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_StartOver);
            _continueButtonText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Continue);
        }

        #endregion // Setup / Localize

        #region Non-Public Methods

        private void OnStartButtonClicked()
        {
            Debug.Log("OnStartButtonClicked");

            // With any completed entry, a confirmation modal appears before restarting; with none,
            // the quest starts at once.
            if (_eventDetailInfo.GetCompletedEntryCount() > 0)
            {
                // Warning
                string description;
                // The warning text depends on whether the whole quest has ever been finished.
                if (_eventDetailInfo.IsEventCompletedAtLeastOnce() == false)
                {
                    description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_QuestSummaryPopup_StartOverWarningIfQuestIsNotCompletedAtLeastOnce);
                }
                else
                {
                    description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_QuestSummaryPopup_StartOverWarningIfQuestCompletedAtLeastOnce);
                }

                Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Warning),
                    Description = description,
                    Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Start),
                    Button1Callback = () =>
                    {
                        // Only the modal's Start button pops the UI depth and starts the quest.
                        // Button2 has no callback, so Close starts nothing.
                        Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop));
                        Publish(new StartQuestCommand()
                        {
                            EventDetailInfo = _eventDetailInfo,
                            StartOver = true,
                            LoadingType = LoadingType.Hint
                        });
                    },
                    Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Close)
                });
            }
            else
            {
                Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop));
                // Both branches pass StartOver true, so Start and Start Over behave alike apart
                // from the warning.
                Publish(new StartQuestCommand()
                {
                    EventDetailInfo = _eventDetailInfo,
                    StartOver = true,
                    LoadingType = LoadingType.Hint
                });
            }
        }

        private void OnContinueButtonClicked()
        {
            // This is the only path that passes StartOver false, which is used to resume an active
            // quest.
            Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop));

            Debug.Log("OnContinueButtonClicked");
            Publish(new StartQuestCommand()
            {
                EventDetailInfo = _eventDetailInfo,
                StartOver = false,
                LoadingType = LoadingType.Hint
            });
        }

        private void OnPurchaseButtonClicked()
        {
            // The currency UI is shown next to the modal. Both the Close callback and
            // PurchaseHiddenQuest hide it again.
            Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_BuyingMoreQuests),
                Description = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_DoYouWantToBuyQuest), _questTitleText.text),
                Footer1 = string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_PriceWithGoldIcon), EncryptedStorage.GetNCVMProductInfo(_questMainName).price),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Purchase),
                Button1Callback = () =>
                {
                    PurchaseHiddenQuest();
                },
                Button2Callback = () =>
                {
                    Publish(new HideCurrencyUICommand());
                },
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Close),
            });

            Publish(new ShowCurrencyUICommand());
        }

        private void PurchaseHiddenQuest()
        {
            // Affordability is checked before purchasing: a shortage gives a shortage popup, and a
            // purchase call that returns false gives a warning popup.
            var price = EncryptedStorage.GetNCVMProductInfo(_questMainName).price;
            if (EncryptedStorage.IsCurrencyPayble(price) == true)
            {
                if (EncryptedStorage.PurchaseNCVMProduct(_questMainName) == true)
                {
                    Publish(new ShowPredefinedPopupCommand()
                    {
                        PredefinedPopupType = PredefinedPopupType.Notification,
                        Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_PurchaseSuccessed)
                    });

                    // Re-running Setup swaps the purchase button for the play buttons now that the
                    // quest is recorded as bought.
                    Setup();
                }
                else
                {
                    Publish(new ShowPredefinedPopupCommand()
                    {
                        PredefinedPopupType = PredefinedPopupType.Warning,
                        Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_PurchaseFailed)
                    });
                }
            }
            else
            {
                Publish(new ShowPredefinedPopupCommand()
                {
                    PredefinedPopupType = PredefinedPopupType.ShortageOfCurrency,
                });
            }

            // This runs on every outcome, undoing the ShowCurrencyUICommand published with the
            // purchase modal.
            Publish(new HideCurrencyUICommand());
        }

        #endregion  Non-Public Methods
    }
}

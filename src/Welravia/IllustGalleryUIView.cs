/*
 * Runs a paged illustration gallery with a full-screen viewer popup. Awake caches the widgets of
 * each thumbnail slot (the children of Center/IllustList), the popup parts and the page dots, and
 * Bind connects the buttons and type toggles to handlers. Choosing a type rebuilds
 * _selectedTypeIllustIndexes, the positions in IllustGalleryUI.IllustItemCollection whose
 * IllustType matches, and recomputes _maxPage; ShowIllustPages then fills the slots for the
 * one-based _currentPage. A slot click maps back to a collection index and leads to the
 * PlaySequence popup, a guide modal or a gold purchase prompt. Quest-end, purchase and storage
 * events unlock items, and _loadedIllustIndexSet decides when temp-cached sprites are flushed.
 */
using System.Linq;
using DoozyUI;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UniRx;
using uFrame.MVVM.Bindings;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    /// <summary>
    /// Page numbers in this view are one-based: page 1 shows the first _illustButtons.Length
    /// entries of the selected type, page 2 the next block, and so on.
    /// </summary>
    public class IllustGalleryUIView : IllustGalleryUIViewBase
    {
        // 페이지 넘어가는 갤러리

        private CanvasGroup[] _illustCanvasGroups;
        private Button[] _illustButtons;
        private Image[] _thumbnailImages;
        private Image[] _backgroundImages;
        private TextMeshProUGUI[] _illustNames;
        private Image[] _storyLockImages;
        private Image[] _shopLockImages;
        /// <summary>
        /// The cost label sits inside the shop lock panel, so while the shop lock is inactive the
        /// label is hidden whatever its own active state.
        /// </summary>
        private GameObject[] _costLabels;
        private TextMeshProUGUI[] _costText;
        /// <summary>
        /// "Coming soon" panels are found from the slot root, so they are siblings of the lock
        /// overlays rather than inside them.
        /// </summary>
        private GameObject[] _comingSoon;

        private Button _leftPageButton;
        private Button _rightPageButton;
        private Button _closeButton;

        private ToggleGroup _illustTypeToggleGroup;
        private Toggle _showStoryIllusts;
        private Toggle _showLevelIllusts;
        private Toggle _showAchievementIllust;

        /// <summary>
        /// Derived in OnSelectIllustType as ceil(item count / slot count); for example, 13 items
        /// over 6 slots gives 3 pages, and 0 items gives 0.
        /// </summary>
        private int _maxPage;
        /// <summary>
        /// Holds 0 after Awake; each type toggle sets it to 1 before any page is drawn.
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// Page indicator dots, one per child of PageCircle; SetPageCircle shows only the first
        /// _maxPage of them.
        /// </summary>
        private Image[] _pageCircles;

        // popup
        private GameObject _illustPopup;
        private Button _illustPopupCloseButton;
        private Image _illustImage;
        /// <summary>
        /// Non-null while PlaySequence is running, which blocks a second open sequence from
        /// starting; it is cleared at the end of PlaySequence and by the popup close handler.
        /// </summary>
        private Coroutine _animCoroutine;
        /// <summary>
        /// Activated only when PlaySequence opens an image that is neither purchased nor unlocked;
        /// deactivated again when the popup closes.
        /// </summary>
        private GameObject _poopupPurchaseGuide;


        private TextMeshProUGUI _captionText;
        private Button _captionButton;
        private UIElement _captionElement;
        private Image _captionButtonImage;
        /// <summary>
        /// Tracks the caption open state separately from the UIElement's own visibility;
        /// PlaySequence resets it to false each time it opens an image that has a caption.
        /// </summary>
        private bool _isCaptionOpened;

        /// <summary>
        /// Collection indices of full images requested through ShowIllust; once the set reaches 7
        /// entries, CheckAndReleaseIllustResources clears the Temp sprite cache and empties the
        /// set.
        /// </summary>
        private HashSet<int> _loadedIllustIndexSet = new HashSet<int>();

        /// <summary>
        /// Collection indices for the currently selected type, kept in collection order, so page
        /// and slot positions map onto them directly.
        /// </summary>
        private List<int> _selectedTypeIllustIndexes;

        /// <summary>
        /// Remembers the last ShowIllustCommand so that closing the popup in Event status can call
        /// its Command.OnSequenceEnd once, then drop it.
        /// </summary>
        private ShowIllustCommand _commandSender;

        protected override void Awake()
        {
            base.Awake();

            // The number of children here fixes how many slots a page has; every per-slot array
            // below is sized from it.
            var illsutList = uiContainer.transform.Find("Center/IllustList");

            _illustCanvasGroups = new CanvasGroup[illsutList.childCount];
            _illustButtons = new Button[illsutList.childCount];
            _backgroundImages = new Image[illsutList.childCount];
            _illustNames = new TextMeshProUGUI[illsutList.childCount];
            _thumbnailImages = new Image[illsutList.childCount];
            _storyLockImages = new Image[illsutList.childCount];
            _shopLockImages = new Image[illsutList.childCount];
            _costText = new TextMeshProUGUI[illsutList.childCount];
            _costLabels = new GameObject[illsutList.childCount];
            _comingSoon = new GameObject[illsutList.childCount];

            for (var i = 0; i < illsutList.childCount; i++)
            {
                // Each slot root must carry a CanvasGroup, an Image and a Button, plus the named
                // children used below. Transform.Find returns null for a missing path, so a
                // missing child makes the chained GetComponent throw during Awake.
                _illustCanvasGroups[i] = illsutList.GetChild(i).GetComponent<CanvasGroup>();
                // The thumbnail Image and the Button live on the slot root itself, not on a child
                // object.
                _thumbnailImages[i] = _illustCanvasGroups[i].transform.GetComponent<Image>();
                _illustButtons[i] = _thumbnailImages[i].transform.GetComponent<Button>();
                _illustNames[i] = _thumbnailImages[i].transform.Find("PanelTitle/TextName")
                    .GetComponent<TextMeshProUGUI>();
                _backgroundImages[i] = _thumbnailImages[i].transform.Find("ImageBackground")
                    .GetComponent<Image>();
                _storyLockImages[i] = _thumbnailImages[i].transform.Find("ImageStoryLock").GetComponent<Image>();
                _shopLockImages[i] = _thumbnailImages[i].transform.Find("PanelShopLock").GetComponent<Image>();
                // The cost label is looked up under the shop lock panel, which matches the nesting
                // that ShowIllustPages relies on when it hides the shop lock.
                _costLabels[i] = _shopLockImages[i].transform.Find("PnlCost").gameObject;
                _costText[i] = _costLabels[i].transform.Find("TextCost").GetComponent<TextMeshProUGUI>();
                _comingSoon[i] = _illustCanvasGroups[i].transform.Find("PanelComingSoon").gameObject;
            }

            // The popup is found under this view's own transform, not under uiContainer like the
            // gallery widgets.
            _illustPopup = transform.Find("IllustPopup").gameObject;
            _illustPopupCloseButton = _illustPopup.transform.Find("CloseButton").GetComponent<Button>();
            _illustImage = _illustPopup.transform.Find("ImagePanel").GetComponent<Image>();
            _poopupPurchaseGuide = _illustPopup.transform.Find("PurchaseGuide").gameObject;

            // The caption panel is a DoozyUI UIElement so that it can be shown and hidden through
            // Show/Hide rather than plain SetActive.
            _captionElement = _illustPopup.transform.Find("CaptionPanel").GetComponent<UIElement>();
            _captionText = _captionElement.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _captionButton = _captionElement.transform.Find("Button").GetComponent<Button>();
            _captionButtonImage = _captionButton.transform.Find("Image").GetComponent<Image>();
            _isCaptionOpened = false;

            _leftPageButton = uiContainer.transform.Find("Center/ButtonLeft").GetComponent<Button>();
            _rightPageButton = uiContainer.transform.Find("Center/ButtonRight").GetComponent<Button>();
            _closeButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();

            _illustTypeToggleGroup = uiContainer.transform.Find("Center/IllustTypeToggle").GetComponent<ToggleGroup>();
            _showAchievementIllust = _illustTypeToggleGroup.transform.Find("ToggleAchievement").GetComponent<Toggle>();
            _showStoryIllusts = _illustTypeToggleGroup.transform.Find("ToggleStory").GetComponent<Toggle>();
            _showLevelIllusts = _illustTypeToggleGroup.transform.Find("ToggleLevel").GetComponent<Toggle>();

            _selectedTypeIllustIndexes = new List<int>();

            var pageCircle = uiContainer.transform.Find("PageCircle");

            _pageCircles = new Image[pageCircle.childCount];

            for (var i = 0; i < pageCircle.childCount; i++)
            {
                _pageCircles[i] = pageCircle.GetChild(i).GetComponent<Image>();
            }

            // A page of 0 means no type has been selected yet; the toggle handlers move it to 1.
            _currentPage = 0;
            _animCoroutine = null;
            _commandSender = null;
        }

        /// <summary>
        /// OnInactive switched every toggle off, so setting the Level toggle on here is a real
        /// change of value, which a Unity Toggle needs before it reports one. The gallery therefore
        /// reopens on page 1 of the Level type.
        /// </summary>
        protected override void OnActive()
        {
            base.OnActive();
            _showLevelIllusts.isOn = true;
            Publish(new ShowCurrencyUICommand());
        }

        protected override void OnInactive()
        {
            base.OnInactive();
            // Leaving the screen is one of the points where viewed full images may be flushed from
            // the Temp cache.
            CheckAndReleaseIllustResources();

            // Clearing the toggles makes the next isOn = true in OnActive or OpenWith register as
            // a change.
            _illustTypeToggleGroup.SetAllTogglesOff();

            // In the main menu the currency UI stays visible after the gallery closes; in any
            // other game status it is hidden.
            if (MMTools.GameManager.GameStatus != GameStatus.MainMenu)
            {
                Publish(new HideCurrencyUICommand());
            }
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Each subscription is tied to the view's lifetime through DisposeWith.
            OnEvent<OpenIllustGalleryUICommand>().Subscribe(OpenWith).DisposeWith(this);
            OnEvent<ShowIllustCommand>().Subscribe(ShowIllustCommandHandler).DisposeWith(this);
            OnEvent<UnlockIllustCommand>().Subscribe(ExecuteUnlockIllust).DisposeWith(this);
            // Only purchases whose product ID matches one of the two listed IDs mark the gold
            // illustrations as purchased.
            OnEvent<PurchasedNCRMProductEvent>()
                .Where(a =>
                    string.Equals(a.RMProductID, "dorvivex.thephantomoftheopera.allinonepackage")
                    || string.Equals(a.RMProductID, "dorvivex.thephantomoftheopera.allinonepackagedc"))
                .Subscribe(_ => SetAllIAPIllustPurchased()).DisposeWith(this);

            // Whenever the encrypted storage is refreshed, the unlock pass for purchased
            // illustrations runs again.
            OnEvent<EncryptedStorage.EncryptedStorageRefreshedEvent>().Subscribe(_ =>
            {
                IllustGalleryUI.ExecuteUnlockAllPurchasedIllusts();
            }).DisposeWith(this);

            // This subscription exists only in debug builds; it lets quest states changed from a
            // debug tool unlock illustrations the same way a finished quest would.
            if (Debug.isDebugBuild)
            {
                // quest 조건 달성
                OnEvent<DialogueDataChangedFromDebugEvent>()
                    .Where(a => a.DialogueDataType == DialogueDataType.Event)
                    .Where(a => a.EventDetailInfo != null)
                    .Subscribe(OnDialogueDataChangedFromDebugEvent).DisposeWith(this);
            }
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_leftPageButton, PrevPage);
            this.BindButtonToHandler(_rightPageButton, NextPage);
            this.BindButtonToHandler(_closeButton, Close);
            this.BindToggleToHandler(_showStoryIllusts, OnStoryIllustToggleClicked);
            this.BindToggleToHandler(_showLevelIllusts, OnLevelIllustToggleClicked);
            this.BindToggleToHandler(_showAchievementIllust, OnAchievementToggleClicked);
            this.BindButtonToHandler(_illustPopupCloseButton, OnIllustPopupCloseButtonClicked);
            this.BindButtonToHandler(_captionButton, OnCaptionButtonClicked);

            // The loop index is copied into a fresh local on each pass so that each lambda
            // captures its own slot number rather than the single shared loop variable.
            for (int i = 0; i < _illustButtons.Length; i++)
            {
                int localChangedIndex = i;
                this.BindButtonToHandler(_illustButtons[localChangedIndex], () => OnIllustButtonClicked(localChangedIndex));
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            IllustGalleryUI.PopupType = PopupType.NewScreen;
        }

        /// <summary>
        /// Show runs first, then the toggle matching the requested type is switched on, and that
        /// toggle's handler selects the type and draws page 1. An OpenType outside the three cases
        /// leaves the toggles as they are.
        /// </summary>
        private void OpenWith(OpenIllustGalleryUICommand cmd)
        {
            Show();

            var illustType = cmd.OpenType;
            switch (illustType)
            {
                case IllustType.Achievement:
                    _showAchievementIllust.isOn = true;
                    break;

                case IllustType.Level:
                    _showLevelIllusts.isOn = true;
                    break;

                case IllustType.Story:
                    _showStoryIllusts.isOn = true;
                    break;
            }
        }

        private void ShowIllustPages(int pageNo)
        {
            Debug.Log("pageNo :" + pageNo);
            // _currentPage is stored before the range checks, so it changes even when the method
            // returns without drawing anything.
            _currentPage = pageNo;
            Debug.Log("Max Page : " + _maxPage);
            // A page above _maxPage leaves the slots and the dots exactly as they were.
            if (pageNo > _maxPage)
                return;

            // When the selected type has no items, the method returns before touching the slots or
            // the page dots.
            if (_selectedTypeIllustIndexes.Count == 0)
                return;

            SetPageCircle(pageNo);

            for (var i = 0; i < _illustNames.Length; i++)
            {
                // Maps slot i to a position in the selected-type list; with 6 slots on page 2,
                // slots 0 to 5 read entries 6 to 11.
                var index = _illustNames.Length * (pageNo - 1) + i;

                // Slots past the end of the list, such as the last slots of a partly filled final
                // page, are made transparent and non-interactable further down.
                if (index < _selectedTypeIllustIndexes.Count)
                {
                    var illust = IllustGalleryUI.IllustItemCollection[_selectedTypeIllustIndexes[index]];
                    Debug.Log("illustID : " + illust.GDEIllustData.illustID);
                    Debug.Log("illustID.isUnlocked : " + illust.GDEIllustData.isUnlocked);
                    Debug.Log("illustID.isPurchased : " + illust.IsPurchased);

                    if (illust != null)
                    {
                        // acquisitionCondition is a Lua expression evaluated through the Dialogue
                        // System. A slot shows its real name only while the condition holds, and
                        // "?" otherwise.
                        if (Lua.IsTrue(illust.GDEIllustData.acquisitionCondition))
                        {
                            // The name source depends on type: every Achievement slot shows one
                            // shared localized label, Level uses the location's localized name
                            // from the dialogue database, and Story uses the localized Title field
                            // of the quest named by nameKeyword.
                            if (illust.IllustType == IllustType.Achievement)
                            {
                                _illustNames[i].text =
                                    ResourceManager.GetLocalizedText(
                                        GameDataEditor.GDEItemKeys.LocalizedText_Local_Achievement);
                            }
                            else if (illust.IllustType == IllustType.Level)
                            {
                                _illustNames[i].text = DialogueManager.MasterDatabase
                                    .GetLocation(illust.GDEIllustData.nameKeyword).LocalizedName;
                            }
                            else
                            {
                                _illustNames[i].text =
                                    DialogueLua
                                        .GetLocalizedQuestField(illust.GDEIllustData.nameKeyword, "Title")
                                        .AsString;
                            }
                        }
                        else
                        {
                            _illustNames[i].text = "?";
                        }

                        // An unlocked slot shows its own thumbnail and hides every overlay. The
                        // thumbnail is loaded with Temp lifetime, so ClearResources(Temp) can
                        // release it.
                        if (illust.GDEIllustData.isUnlocked)
                        {
                            _thumbnailImages[i].sprite = ResourceManager.GetSpriteByGDEKey(
                                illust.GDEIllustData.thumbnailSpriteKey,
                                ResourceManager.CacheLifeTime.Temp);


                            _backgroundImages[i].gameObject.SetActive(false);
                            _shopLockImages[i].gameObject.SetActive(false);
                            _storyLockImages[i].gameObject.SetActive(false);
                            _comingSoon[i].SetActive(false);
                        }
                        else
                        {
                            // For a locked slot, the background stays on and the overlays depend
                            // on how the illustration is obtained.
                            _backgroundImages[i].gameObject.SetActive(true);

                            // Achievement, Ending and Level illustrations cannot be bought, so
                            // they show both non-IAP lock sprites and no cost or coming-soon
                            // marker.
                            if (illust.AcquisitionType == AcquisitionType.Achievement ||
                                illust.AcquisitionType == AcquisitionType.Ending ||
                                illust.IllustType == IllustType.Level)
                            {
                                _costLabels[i].SetActive(false);
                                _shopLockImages[i].gameObject.SetActive(true);
                                _storyLockImages[i].gameObject.SetActive(true);
                                _shopLockImages[i].sprite = ResourceManager.GetSpriteByGDEKey(
                                    GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_Illust_ShopLock,
                                    ResourceManager.CacheLifeTime.None);
                                _storyLockImages[i].sprite = ResourceManager.GetSpriteByGDEKey(
                                    GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_Illust_StoryLock,
                                    ResourceManager.CacheLifeTime.None);
                                _comingSoon[i].SetActive(false);
                            }
                            else
                            {
                                // For the remaining kinds, the story lock reflects only the Lua
                                // condition, and the shop lock reflects only whether the item has
                                // been purchased.
                                if (Lua.IsTrue(illust.GDEIllustData.acquisitionCondition))
                                {
                                    _storyLockImages[i].gameObject.SetActive(false);
                                }
                                else
                                {
                                    _storyLockImages[i].gameObject.SetActive(true);
                                    _storyLockImages[i].sprite = ResourceManager.GetSpriteByGDEKey(
                                        GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_Illust_StoryLock_IAP,
                                        ResourceManager.CacheLifeTime.None);
                                }

                                if (illust.IsPurchased)
                                {
                                    _shopLockImages[i].gameObject.SetActive(false);
                                    _costLabels[i].SetActive(false);
                                }
                                else
                                {
                                    _shopLockImages[i].gameObject.SetActive(true);
                                    _shopLockImages[i].sprite = ResourceManager.GetSpriteByGDEKey(
                                        GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_Illust_ShopLock_IAP,
                                        ResourceManager.CacheLifeTime.None);

                                    _costLabels[i].SetActive(true);
                                    _costText[i].text = illust.Price.ToString();
                                }

                                // This overrides the cost label state set just above: the label is
                                // on whenever the item is not coming soon. For a purchased item
                                // the label still sits inside the inactive shop lock panel, so it
                                // is not visible.
                                _costLabels[i].SetActive(!illust.GDEIllustData.isComingSoon);
                                _comingSoon[i].SetActive(illust.GDEIllustData.isComingSoon);
                            }
                        }
                    }

                    // Every slot that maps to an entry in the list is shown and clickable, whether
                    // or not its illustration is unlocked.
                    _illustCanvasGroups[i].alpha = 1f;
                    _illustButtons[i].interactable = true;
                }
                else
                {
                    _illustCanvasGroups[i].alpha = 0f;
                    _illustButtons[i].interactable = false;
                }
            }
        }
        
        // 외부에서 일러스트를 보고 싶을 때
        public void ShowIllust(int index)
        {
            var realIndex = GetRealIllustItemIndex(index);
            Debug.Log("realIndex : " + realIndex);

            var illustItem = IllustGalleryUI.IllustItemCollection[realIndex];

            if (illustItem != null && illustItem.GDEIllustData.isUnlocked)
            {
                if (_animCoroutine == null)
                {
                    _animCoroutine = StartCoroutine(PlaySequence(illustItem));
                }
                else
                {
                    Debug.Log("Coroutine Animation is running try later");
                }

                // The index is recorded even when a running sequence blocks the new one, so the
                // set counts requested images rather than images actually displayed.
                _loadedIllustIndexSet.Add(realIndex);

                Debug.LogFormat("illust index : {0}, loadedIllustCount : {1} ", realIndex, _loadedIllustIndexSet.Count);
            }
            else
            {
                ShowGuidePopup(illustItem);
            }
        }
        
        // ui에서 일러스트를 보고 싶을 때?
        private void ShowIllustCommandHandler(ShowIllustCommand command)
        {
            var illustItem =
                IllustGalleryUI.IllustItemCollection.FirstOrDefault(item =>
                    string.Equals(item.GDEIllustData.illustID, command.IllustID));

            _commandSender = command;

            if (illustItem == null)
            {
                Debug.LogError("no illust item. Check Illust item collection");
                return;
            }

            if (_animCoroutine == null)
            {
                _animCoroutine = StartCoroutine(PlaySequence(illustItem));
            }
            else
            {
                Debug.Log("Coroutine Animation is running try later");
            }
        }

        /// <summary>
        /// 일러스트 오픈 연출 코루틴
        /// </summary>
        private IEnumerator PlaySequence(BaseIllustItemViewModel illustItem)
        {
            Debug.Log("PlaySequence");
            _illustPopupCloseButton.gameObject.SetActive(false);
            Publish(new HideCurrencyUICommand());
            if (MMTools.GameManager.GameStatus != GameStatus.Event)
            {
                //BackButton관련 이벤트 처리
                Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, OnIllustPopupCloseButtonClicked));
                Publish(new SetMusicCommand()
                {
                    SoundLayer = SoundLayer.Entry,
                    PlayPoint = illustItem.GDEIllustData.IllustSoundPlaypoint
                });
                Publish(new RefreshMusicCommand());
            }
            else
            {
                Time.timeScale = 1.0f;
            }

            // Level images are stretched to fill the popup, while the other types keep their
            // aspect ratio.
            if (illustItem.IllustType == IllustType.Level)
            {
                _illustImage.preserveAspect = false;
            }
            else
            {
                _illustImage.preserveAspect = true;
            }

            // A locked image that has not been purchased loads the sprite whose key is spriteKey
            // with "_Blurred" appended, and the purchase guide is shown.
            if (illustItem.IsPurchased || illustItem.GDEIllustData.isUnlocked)
            {
                _illustImage.sprite = ResourceManager.GetSpriteByGDEKey(illustItem.GDEIllustData.spriteKey,
                    ResourceManager.CacheLifeTime.Temp);
            }
            else
            {
                _illustImage.sprite = ResourceManager.GetSpriteByGDEKey(
                    illustItem.GDEIllustData.spriteKey + "_Blurred",
                    ResourceManager.CacheLifeTime.Temp);
                _poopupPurchaseGuide.SetActive(true);
            }

            // The image is sized to match its canvas.
            _illustImage.rectTransform.SetWidth(_illustImage.canvas.rectTransform().GetWidth());
            _illustImage.rectTransform.SetHeight(_illustImage.canvas.rectTransform().GetHeight());

            // A near-instant fade to 0 while the popup is still inactive, so the image starts
            // transparent when the popup appears.
            yield return _illustImage.DOFade(0f, 0.01f).WaitForCompletion();

            _illustPopup.SetActive(true);

            // When a caption exists, the panel is activated if needed, moved to x = 455, hidden,
            // and marked closed, and the toggle button gets the "open" sprite, so each image
            // starts with its caption collapsed.
            if (!string.IsNullOrEmpty(illustItem.GDEIllustData.captionKey))
            {
                if (!_captionElement.isVisible)
                {
                    _captionElement.gameObject.SetActive(true);
                }

                _captionElement.rectTransform().anchoredPosition = new Vector2(455f, 0);
                _captionElement.Hide(true);
                _isCaptionOpened = false;

                _captionText.text = ResourceManager.GetLocalizedText(illustItem.GDEIllustData.captionKey);
                _captionButtonImage.sprite = ResourceManager.GetSpriteByGDEKey(
                    GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_Illust_CaptionOpenButton,
                    ResourceManager.CacheLifeTime.None);

                Debug.LogFormat("-1. isCaptionOpend : {0}, captionElement isVisible : {1}", _isCaptionOpened,
                    _captionElement.isVisible);
            }
            else
            {
                // Without a caption key the whole caption panel, including its button, is
                // deactivated.
                _captionElement.gameObject.SetActive(false);
            }


            Debug.LogFormat("0. isCaptionOpend : {0}, captionElement isVisible : {1}", _isCaptionOpened,
                _captionElement.isVisible);

            // A 2-second fade-in followed by a 1-second wait means the close button appears about
            // 3 seconds after the popup opens, and only then does the guard clear.
            yield return _illustImage.DOFade(1.0f, 2.0f).WaitForCompletion();
            yield return new WaitForSeconds(1f);

            _illustPopupCloseButton.gameObject.SetActive(true);
            _animCoroutine = null;
        }

        /// <summary>
        /// Chooses a notice message from the acquisition type. For Gold, a purchased item gets the
        /// quest-lock guide, a coming-soon item gets the "updated later" notice, and any other item
        /// gets the quest guide. Combinations outside these branches publish nothing.
        /// </summary>
        private void ShowGuidePopup(BaseIllustItemViewModel illustItem)
        {
            Debug.LogFormat("illst acquisitionType : {0}, illustType : {1}, isPurchased : {2}",
                illustItem.AcquisitionType.ToString(),
                illustItem.IllustType.ToString(), illustItem.IsPurchased);

            if (illustItem.AcquisitionType == AcquisitionType.Achievement)
            {
                Publish(
                    new ShowModalPopupCommand()
                    {
                        Header = ResourceManager.GetLocalizedText(
                            GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                        Description = ResourceManager.GetLocalizedText(
                            GameDataEditor.GDEItemKeys.LocalizedText_Local_Illust_AchievementIllustGuide),
                        Button1Description = ResourceManager.GetLocalizedText(
                            GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                    });
            }
            else if (illustItem.AcquisitionType == AcquisitionType.Ending)
            {
                Publish(
                    new ShowModalPopupCommand()
                    {
                        Header = ResourceManager.GetLocalizedText(
                            GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                        Description = ResourceManager.GetLocalizedText(
                            GameDataEditor.GDEItemKeys.LocalizedText_Local_Illust_EndingIllustGuide),
                        Button1Description = ResourceManager.GetLocalizedText(
                            GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                    });
            }
            else if (illustItem.AcquisitionType == AcquisitionType.None && illustItem.IllustType == IllustType.Level)
            {
                Publish(
                    new ShowModalPopupCommand()
                    {
                        Header = ResourceManager.GetLocalizedText(
                            GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                        Description = ResourceManager.GetLocalizedText(
                            GameDataEditor.GDEItemKeys.LocalizedText_Local_Illust_QuestLockGuide),
                        Button1Description = ResourceManager.GetLocalizedText(
                            GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                    });
            }
            else if (illustItem.AcquisitionType == AcquisitionType.Gold)
            {
                if (illustItem.IsPurchased)
                {
                    Debug.Log("IsPurchased");
                    Publish(
                        new ShowModalPopupCommand()
                        {
                            Header = ResourceManager.GetLocalizedText(
                                GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                            Description = ResourceManager.GetLocalizedText(
                                GameDataEditor.GDEItemKeys.LocalizedText_Local_Illust_QuestLockGuide),
                            Button1Description = ResourceManager.GetLocalizedText(
                                GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                        });
                }
                else if (illustItem.GDEIllustData.isComingSoon)
                {
                    Publish(
                        new ShowModalPopupCommand()
                        {
                            Header = ResourceManager.GetLocalizedText(
                                GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                            Description = ResourceManager.GetLocalizedText(
                                GameDataEditor.GDEItemKeys.LocalizedText_Local_BeUpdatedLater),
                            Button1Description = ResourceManager.GetLocalizedText(
                                GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                        });
                }
                else if (!illustItem.IsPurchased && illustItem.GDEIllustData.isComingSoon == false)
                {
                    Publish(
                        new ShowModalPopupCommand()
                        {
                            Header = ResourceManager.GetLocalizedText(
                                GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                            Description = ResourceManager.GetLocalizedText(
                                GameDataEditor.GDEItemKeys.LocalizedText_Local_Illust_QuestIllustGuide),
                            Button1Description = ResourceManager.GetLocalizedText(
                                GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                        });
                }
            }
        }

        private void PurchaseIllust(BaseIllustItemViewModel illustItem)
        {
            // The affordability check comes first; when the balance is too short, the shortage
            // popup is shown and no purchase is attempted.
            if (EncryptedStorage.IsCurrencyPayble(illustItem.Price))
            {
                if (EncryptedStorage.PurchaseNCVMProduct(illustItem.IAPProductKey))
                {
                    // After a successful purchase the item is marked purchased, the unlock command
                    // for its ID is issued, and the current page is redrawn so the slot's overlays
                    // reflect the new state.
                    illustItem.IsPurchased = true;
                    ExecuteUnlockIllust(new UnlockIllustCommand() {IllustID = illustItem.GDEIllustData.illustID});

                    ShowIllustPages(_currentPage);
                }
                else
                {
                    Debug.LogError("Failed Purchasing IAPProduct. productKey is : " +
                                        illustItem.IAPProductKey);
                }
            }
            else
            {
                Publish(new ShowPredefinedPopupCommand()
                {
                    PredefinedPopupType = PredefinedPopupType.ShortageOfCurrency
                });
            }
        }


        /// <summary>
        /// Dot i is shown only while i &lt; _maxPage, and it gets the selected sprite when pageNo
        /// equals i + 1. With _maxPage 3 and page 2, dot 1 is selected, dots 0 and 2 are plain, and
        /// any further dots are hidden.
        /// </summary>
        private void SetPageCircle(int pageNo)
        {
            for (var i = 0; i < _pageCircles.Length; i++)
            {
                if (i < _maxPage)
                {
                    _pageCircles[i].gameObject.SetActive(true);
                    _pageCircles[i].sprite =
                        pageNo == (i + 1)
                            ? ResourceManager.GetSpriteByGDEKey(
                                GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_Illust_SelectedPageCircle,
                                ResourceManager.CacheLifeTime.None)
                            : ResourceManager.GetSpriteByGDEKey(
                                GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_Illust_PageCircle,
                                ResourceManager.CacheLifeTime.None);
                }
                else
                {
                    _pageCircles[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Runs on every page change and when the screen goes inactive. When 7 or more distinct
        /// images have been requested, the Temp cache, which holds both thumbnails and full images,
        /// is cleared and counting starts over.
        /// </summary>
        private void CheckAndReleaseIllustResources()
        {
            if (_loadedIllustIndexSet.Count >= 7)
            {
                ResourceManager.ClearResources(ResourceManager.CacheLifeTime.Temp);
                _loadedIllustIndexSet.Clear();
            }
        }

        /// <summary>
        /// Every Gold item is marked purchased, but only the ones whose Lua condition already holds
        /// are unlocked now. The others stay locked until OnQuestEndEvent sees their quest succeed
        /// and unlocks them because they are purchased.
        /// </summary>
        private void SetAllIAPIllustPurchased()
        {
            for (int i = 0; i < BaseIllustGalleryUI.IllustItemCollection.Count; i++)
            {
                var item = BaseIllustGalleryUI.IllustItemCollection[i];

                if (item.AcquisitionType == AcquisitionType.Gold)
                {
                    item.IsPurchased = true;
                    if (Lua.IsTrue(item.GDEIllustData.acquisitionCondition))
                        ExecuteUnlockIllust(new UnlockIllustCommand() {IllustID = item.GDEIllustData.illustID});
                }
            }
        }

        /// <summary>
        /// 일러스트 타입에 따라 인덱스 업데이트
        /// </summary>
        /// <param name="illustType"></param>
        private void OnSelectIllustType(IllustType illustType)
        {
            _selectedTypeIllustIndexes.Clear();

            for (int index = 0; index < IllustGalleryUI.IllustItemCollection.Count; index++)
            {
                if (IllustGalleryUI.IllustItemCollection[index].IllustType == illustType)
                {
                    _selectedTypeIllustIndexes.Add(index);
                }
            }

            // The float division makes CeilToInt round a partial last page up.
            _maxPage = Mathf.CeilToInt((float) _selectedTypeIllustIndexes.Count / (float) _thumbnailImages.Length);

            Debug.LogFormat("Selected Illust Type : {0}, MaxPage : {1}", illustType.ToString(), _maxPage);
        }

        #region ButtonEvents

        /// <summary>
        /// In Event status the image fades out over 2 seconds, and the cleanup, the sender's
        /// OnSequenceEnd and the time-scale restore run only when that fade completes. Otherwise
        /// the cleanup is immediate, and the popup undoes what PlaySequence pushed: the Entry
        /// music, the UI depth entry and the hidden currency UI.
        /// </summary>
        private void OnIllustPopupCloseButtonClicked()
        {
            if (MMTools.GameManager.GameStatus == GameStatus.Event)
            {
                _illustImage.DOFade(0f, 2.0f).OnComplete(() =>
                {
                    if (_commandSender != null)
                    {
                        _commandSender.Command.OnSequenceEnd();
                        _commandSender = null;
                    }

                    _illustPopup.SetActive(false);
                    _illustImage.sprite = null;
                    _illustPopupCloseButton.gameObject.SetActive(false);
                    _poopupPurchaseGuide.SetActive(false);
                    // Clearing the guard here also allows a new sequence to start if the popup was
                    // closed through this path.
                    _animCoroutine = null;

                    // The time scale is restored from the Lua variable DialogueTimeScale; a value
                    // of 0 leaves the current scale untouched.
                    var timeScale = DialogueLua.GetVariable("DialogueTimeScale").AsFloat;

                    if (timeScale != 0f)
                    {
                        Time.timeScale = timeScale;
                    }
                });
            }
            else
            {
                _illustPopup.SetActive(false);
                _illustImage.sprite = null;
                _illustPopupCloseButton.gameObject.SetActive(false);
                _poopupPurchaseGuide.SetActive(false);
                _animCoroutine = null;

                Publish(new ClearMusicCommand()
                {
                    SoundLayer = SoundLayer.Entry
                });
                Publish(new RefreshMusicCommand());
                Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null)); //BackButton관련 이벤트 처리
                Publish(new ShowCurrencyUICommand());
            }
        }

        /// <summary>
        /// 현재 일러스트 타입과 페이지에 맞는 일러스트 아이템 인덱스 반환
        /// 갤러리에는 타입에 맞는 인덱스 리스트가 있음
        /// 페이지에 따라 인덱스 리스트의 인덱스를 잘라서 보여줌
        /// </summary>
        /// <param name="buttonIndex"></param>
        /// <returns></returns>
        private int GetRealIllustItemIndex(int buttonIndex)
        {
            var gap = _illustButtons.Length * (_currentPage - 1);
            var realIndex = _selectedTypeIllustIndexes[gap + buttonIndex];

            return realIndex;
        }

        /// <summary>
        /// The checks run in priority order: an unlocked item opens; a false Lua condition shows
        /// the guide; an unpurchased Gold item asks for purchase confirmation. A locked item that
        /// matches none of these does nothing.
        /// </summary>
        private void OnIllustButtonClicked(int index)
        {
            var realIndex = GetRealIllustItemIndex(index);
            var illustItem = IllustGalleryUI.IllustItemCollection[realIndex];

            Debug.LogFormat("illust IsUnlocked : {0}, isPurchased : {1}, AcquisitionType : {2}",
                illustItem.GDEIllustData.isUnlocked, illustItem.IsPurchased, illustItem.AcquisitionType.ToString());
            if (illustItem.GDEIllustData.isUnlocked)
            {
                ShowIllust(index);
            }
            else if (Lua.IsTrue(illustItem.GDEIllustData.acquisitionCondition) == false)
            {
                ShowGuidePopup(illustItem);
            }
            else if (illustItem.IsPurchased == false && illustItem.AcquisitionType == AcquisitionType.Gold)
            {
                // The localized purchase question is used as a format pattern, with the quest's
                // localized Title substituted for {0}.
                var illustName =
                    ResourceManager.GetLocalizedText(
                        GameDataEditor.GDEItemKeys.LocalizedText_Local_Illust_PurchaseQuestion);
                string description;

                var gQuestInfo = DialogueLua
                    .GetLocalizedQuestField(IllustGalleryUI.IllustItemCollection[realIndex].GDEIllustData.nameKeyword,
                        "Title");
                description = string.Format(illustName, gQuestInfo.AsString);

                Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(
                        GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                    Description = description,
                    Footer1 = string.Format(
                        ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys
                            .LocalizedText_Local_PriceWithGoldIcon), illustItem.Price.ToString()),
                    Button1Description =
                        ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Confirm),
                    Button1Callback = () => { PurchaseIllust(illustItem); },
                    Button2Description =
                        ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Cancel)
                });
            }
        }

        private void OnCaptionButtonClicked()
        {
            Debug.LogFormat("1. isCaptionOpend : {0}, captionElement isVisible : {1}",
                _isCaptionOpened, _captionElement.isVisible);

            // Flips the stored state, animates the panel in or out without the instant option, and
            // swaps the button between the open and close sprites.
            if (_isCaptionOpened)
            {
                _isCaptionOpened = false;
                _captionElement.Hide(false);
                _captionButtonImage.sprite = ResourceManager.GetSpriteByGDEKey(
                    GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_Illust_CaptionOpenButton,
                    ResourceManager.CacheLifeTime.None);
            }
            else
            {
                _isCaptionOpened = true;
                _captionElement.Show(false);
                _captionButtonImage.sprite = ResourceManager.GetSpriteByGDEKey(
                    GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_Illust_CaptionCloseButton,
                    ResourceManager.CacheLifeTime.None);
            }

            Debug.LogFormat("2. isCaptionOpend : {0}, captionElement isVisible : {1}",
                _isCaptionOpened, _captionElement.isVisible);
        }

        // toggle
        private void OnAchievementToggleClicked(bool isOn)
        {
            if (isOn)
            {
                _currentPage = 1;
                OnSelectIllustType(IllustType.Achievement);
                ShowIllust(0);
                _showLevelIllusts.isOn = true;
            }
        }

        // toggle
        private void OnLevelIllustToggleClicked(bool isOn)
        {
            if (isOn)
            {
                // Only the "on" notification acts; the "off" event from the previously selected
                // toggle in the group is ignored.
                _currentPage = 1;
                OnSelectIllustType(IllustType.Level);
                ShowIllustPages(1);
            }
        }

        // toggle
        private void OnStoryIllustToggleClicked(bool isOn)
        {
            if (isOn)
            {
                _currentPage = 1;
                OnSelectIllustType(IllustType.Story);
                ShowIllustPages(1);
            }
        }

        private void PrevPage()
        {
            // The cache check runs before the page changes, so images seen on the old page count
            // toward the flush threshold.
            CheckAndReleaseIllustResources();

            _currentPage--;

            // Stepping back from page 1 wraps to the last page, for example from 1 to 3 when
            // _maxPage is 3.
            if (_currentPage <= 0)
            {
                _currentPage = _maxPage;
            }

            SetPageCircle(_currentPage);
            ShowIllustPages(_currentPage);
        }

        private void NextPage()
        {
            CheckAndReleaseIllustResources();

            _currentPage++;

            // Stepping forward past the last page wraps to 1, for example from 3 to 1 when
            // _maxPage is 3.
            if (_currentPage > _maxPage)
            {
                _currentPage = 1;
            }

            SetPageCircle(_currentPage);
            ShowIllustPages(_currentPage);
        }

        #endregion

        protected override void OnLoadAllDataCompletedEvent()
        {
            base.OnLoadAllDataCompletedEvent();
            // Items are loaded first, and then the unlock pass for purchased illustrations runs
            // over them.
            ExecuteLoadIllustItems();
            ExecuteUnlockAllPurchasedIllusts();
        }

        protected override void OnResetAllDataCompletedEvent()
        {
            base.OnResetAllDataCompletedEvent();
            ExecuteResetIllustItems();
        }

        /// <summary>
        /// Acts only on a successful quest, and unlocks at most one illustration per event: the
        /// first locked, non-Achievement item whose Lua condition now holds. Items with other
        /// acquisition types, such as Ending, are found but left unchanged.
        /// </summary>
        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            base.OnQuestEndEvent(data);

            if (data.ConversationInfo.EventDetailInfo.GetEventState() != QuestState.Success)
                return;

            var illustItem = IllustGalleryUI.IllustItemCollection.FirstOrDefault(item =>
                !item.GDEIllustData.isUnlocked
                && item.IllustType != IllustType.Achievement
                && Lua.IsTrue(item.GDEIllustData.acquisitionCondition));

            if (illustItem == null)
                return;

            // A Gold item is handled only when the finished quest's MainName matches its
            // nameKeyword. It unlocks only if already purchased, but the notice is queued in
            // either case.
            if (illustItem.AcquisitionType == AcquisitionType.Gold &&
                string.Equals(data.ConversationInfo.EventDetailInfo.MainName, illustItem.GDEIllustData.nameKeyword))
            {
                Debug.LogFormat("Illust_{0} is storyunlocked.", illustItem.GDEIllustData.illustID);

                if (illustItem.IsPurchased)
                {
                    ExecuteUnlockIllust(new UnlockIllustCommand() {IllustID = illustItem.GDEIllustData.illustID});
                }

                // The popup is built now but published later by the queued main-menu action.
                // "Move" opens the gallery on the Story type, and "Close" shows the gallery's
                // new-item notice.
                var noticePopupCommand = new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(
                        GameDataEditor.GDEItemKeys.LocalizedText_Local_Unlock),
                    Description = ResourceManager.GetLocalizedText(
                        GameDataEditor.GDEItemKeys.LocalizedText_Local_Illust_NewIllustOpenNotice),
                    Button1Description =
                        ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Move),
                    Button1Callback = () =>
                    {
                        Publish(new OpenIllustGalleryUICommand() {OpenType = IllustType.Story});
                    },
                    Button2Description =
                        ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close),
                    Button2Callback = () => { Publish(new ShowIllustGalleryUINewNoticeCommand()); }
                };

                Publish(new AddActionToMainMenuStatusActionCommand()
                {
                    MainMenuStatusActionInfo = new MainMenuStatusActionInfo()
                    {
                        MainMenuStatusActionType = MainMenuStatusActionType.IllustOpen,
                        Action = () => { Publish(noticePopupCommand); }
                    }
                });
            }
            else if (illustItem.AcquisitionType == AcquisitionType.None)
            {
                Debug.LogFormat("IllustID_{0} is going to be unlocked", illustItem.GDEIllustData.illustID);
                ExecuteUnlockIllust(new UnlockIllustCommand() {IllustID = illustItem.GDEIllustData.illustID});
            }
        }

        /// <summary>
        /// Mirrors OnQuestEndEvent for debug changes, with three differences: it excludes items by
        /// Achievement acquisition type rather than illustration type, skips the quest-name match,
        /// and queues no notice.
        /// </summary>
        private void OnDialogueDataChangedFromDebugEvent(DialogueDataChangedFromDebugEvent data)
        {
            Debug.Log("eventMainName : " + data.EventDetailInfo.MainName);

            if (data.EventDetailInfo.GetEventState() != QuestState.Success)
                return;

            Debug.Log("Completed");

            var illustItem = IllustGalleryUI.IllustItemCollection.FirstOrDefault(item =>
                !item.GDEIllustData.isUnlocked
                && item.AcquisitionType != AcquisitionType.Achievement
                && Lua.IsTrue(item.GDEIllustData.acquisitionCondition));

            if (illustItem == null)
                return;

            Debug.LogFormat("ID : {0}, AcquisitionType : {1}", illustItem.GDEIllustData.illustID,
                illustItem.AcquisitionType.ToString());

            if (illustItem.AcquisitionType == AcquisitionType.Gold)
            {
                // A Gold item unlocks here only if it was already purchased; otherwise it stays
                // locked.
                if (illustItem.IsPurchased)
                {
                    ExecuteUnlockIllust(new UnlockIllustCommand() {IllustID = illustItem.GDEIllustData.illustID});
                }
            }
            else
            {
                ExecuteUnlockIllust(new UnlockIllustCommand() {IllustID = illustItem.GDEIllustData.illustID});
            }
        }
    }
}

/*
 * Drives a character-info screen and its popup, which shows one unlocked character's portrait,
 * full name and description, plus a row of target toggles that each open that character's relation
 * with another character. Awake caches every UI element by hierarchy path, SubscribeEvent routes
 * commands to opening the popup, showing the screen, relocalizing, queuing notification dots and
 * refreshing relation arrows, and Bind wires the buttons and toggles. OpenPopup sets
 * _curSelectedCharInfo, which every click handler then reads, while _prevSelectedToggleIndex
 * tracks the selected toggle, with -1 meaning the subject's own description is shown. Removing a
 * notification pair only marks a save, and OnInactive performs it.
 */
namespace Welravia
{
    using DG.Tweening;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using PixelCrushers.DialogueSystem;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;
    using TMPro;
    using uFrame.Kernel;
    using uFrame.MVVM.Bindings;

    /// <summary>
    /// The back button closes only the popup and pops the UI depth pushed in OpenPopup, while the
    /// close button closes the whole screen.
    /// </summary>
    public class CharacterInfoUIView : CharacterInfoUIViewBase
    {
        /// <summary>
        /// Chooses which of the character's four sprite keys GetSprite reads, and which placeholder
        /// it falls back to while the character is still hidden.
        /// </summary>
        private enum CharInfoSpriteType
        {
            Portrait,
            BackgroundThumb,
            ButtonThumb,
            MinimapThumb
        }

        /// <summary>
        /// Shared by ShowRelationInfoWithTargets and OnRevertButtonClicked, and cleared before each
        /// use, so no text carries over between them.
        /// </summary>
        private StringBuilder _sb;

        private Button _closeButton;
        private GameObject _pnlInfoPopup;
        private Image _subjectPortrait;
        private Image _targetBGThumb;
        private Button _nextTargetButton;
        private Button _prevTargetButton;
        private Button _popupBackButton;

        // Revert
        private Button _revertButton;
        private Image _revertThumbnail;

        private ToggleGroup _targetToggleGroup;
        /// <summary>
        /// _targetToggles, _targetNoti and _targetThumbnails are parallel arrays in child order
        /// under Contents; index i also indexes GDEData.targetCharacters, so toggle i always stands
        /// for the current subject's i-th target.
        /// </summary>
        private Toggle[] _targetToggles;
        private GameObject[] _targetNoti;
        private Image[] _targetThumbnails;

        private TextMeshProUGUI _characterFullName;
        private TextMeshProUGUI _descriptionHeaderText;
        private TextMeshProUGUI _descriptionText;
        private RectTransform _descriptionContent;
        private GameObject _textGradation;

        private ScrollRect _targetScrollRect;

        private CharacterInfoViewModel _curSelectedCharInfo;
        /// <summary>
        /// -1 means no target is selected and the subject description is showing; the Next and Prev
        /// buttons step from this index.
        /// </summary>
        private int _prevSelectedToggleIndex;

        //TEST
        private Dictionary<PhantomCharacters, List<PhantomCharacters>> _notiFairs;
        /// <summary>
        /// Set only when RemoveNotificationTarget actually removes a pair; OnInactive saves the
        /// game data once and clears it, so several removals in one visit write only once.
        /// </summary>
        private bool _shouldSaveGDEData;

        protected override void Awake()
        {
            base.Awake();

            _sb = new StringBuilder();

            // All lookups use fixed paths, so renaming or moving a child in the prefab makes Find
            // return null and the following GetComponent or gameObject access throw.
            _closeButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();
            _pnlInfoPopup = uiContainer.transform.Find("PnlPopup").gameObject;
            _subjectPortrait = _pnlInfoPopup.transform.Find("Center/Mask/ImagePortrait").GetComponent<Image>();
            _targetBGThumb = _pnlInfoPopup.transform.Find("Center/ImageTargetBackground").GetComponent<Image>();
            _nextTargetButton = _pnlInfoPopup.transform.Find("Center/Targets/ButtonNext").GetComponent<Button>();
            _prevTargetButton = _pnlInfoPopup.transform.Find("Center/Targets/ButtonPrev").GetComponent<Button>();
            _popupBackButton = _pnlInfoPopup.transform.Find("ButtonBack").GetComponent<Button>();

            // Revert
            _revertButton = _pnlInfoPopup.transform.Find("Center/RevertButton").GetComponent<Button>();
            _revertThumbnail = _revertButton.transform.Find("Background/Thumbnail").GetComponent<Image>();

            // Text
            _characterFullName = _pnlInfoPopup.transform.Find("Center/Mask/Description/TextCharacterFullName").GetComponent<TextMeshProUGUI>();
            _descriptionHeaderText = _pnlInfoPopup.transform.Find("Center/Mask/Description/TextHeader").GetComponent<TextMeshProUGUI>();
            _descriptionContent = _pnlInfoPopup.transform.Find("Center/Mask/Description/ScrollView/Viewport/Content").rectTransform();
            _descriptionText = _descriptionContent.Find("TextDescription").GetComponent<TextMeshProUGUI>();
            _textGradation = _pnlInfoPopup.transform.Find("Center/Mask/GradationUp").gameObject;

            // Target Toggles
            var targetContents = _pnlInfoPopup.transform.Find("Center/Targets/Viewport/Contents");
            _targetToggleGroup = targetContents.GetComponent<ToggleGroup>();
            // The arrays are sized by the prefab's child count, so a subject with more targets
            // than toggles shows only the first childCount targets, because OpenPopup loops over
            // _targetToggles.Length.
            _targetToggles = new Toggle[targetContents.childCount];
            _targetNoti = new GameObject[targetContents.childCount];
            _targetThumbnails = new Image[targetContents.childCount];
            for (int i = 0; i < targetContents.childCount; i++)
            {
                _targetToggles[i] = targetContents.GetChild(i).GetComponent<Toggle>();
                _targetThumbnails[i] = _targetToggles[i].transform.Find("ImageThumbnail").GetComponent<Image>();
                _targetNoti[i] = _targetToggles[i].transform.Find("ImageNoti").gameObject;
            }
            // The ScrollRect is read from the parent of Contents and is later used to scroll the
            // selected toggle into view.
            _targetScrollRect = targetContents.parent.GetComponent<ScrollRect>();

            // The popup starts hidden, and only OpenPopup shows it.
            _pnlInfoPopup.SetActive(false);

            _curSelectedCharInfo = null;
            _prevSelectedToggleIndex = -1;

            // Notification
            _notiFairs = new Dictionary<PhantomCharacters, List<PhantomCharacters>>();
        }
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Each subscription is disposed together with this view.
            this.OnEvent<OpenCharacterInfoPopupCommand>().Subscribe(OpenPopup).DisposeWith(this);
            this.OnEvent<OpenCharacterInfoUICommand>().Subscribe(_ => Show()).DisposeWith(this);
            this.OnEvent<LanguageChangedEvent>().Subscribe(_ => LocalizeUI()).DisposeWith(this);

            this.OnEvent<ShowCharInfoNotiCommand>().Subscribe(AddNotificationTarget).DisposeWith(this);
            this.OnEvent<SetRelationArrowsCommand>().Subscribe(_ => SetRelationArrows()).DisposeWith(this);

            //Debug
            if (Debug.isDebugBuild)
            {
                // In debug builds only, a debug change to event data that carries an
                // EventDetailInfo reruns the same unlock that OnQuestEndEvent performs after a
                // quest.
                this.OnEvent<DialogueDataChangedFromDebugEvent>()
                .Where(cmd => cmd.DialogueDataType == DialogueDataType.Event)
                .Where(cmd => cmd.EventDetailInfo != null)
                .Subscribe(cmd => ExecuteUnlockCharacterInfoItems(cmd.EventDetailInfo))
                .DisposeWith(this);
            }
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_closeButton, () => { Close(); });
            this.BindButtonToHandler(_popupBackButton, OnPopupBackButtonClicked);
            this.BindButtonToHandler(_revertButton, OnRevertButtonClicked);

            this.BindButtonToHandler(_prevTargetButton, OnPrevTargetButtonClicked);
            this.BindButtonToHandler(_nextTargetButton, OnNextTargetButtonClicked);

            for (int i = 0; i < _targetToggles.Length; i++)
            {
                // The loop index is copied so each lambda captures its own value; C# shares one
                // variable across for-loop iterations, so capturing i directly would give every
                // handler the final count.
                int index = i;
                this.BindToggleToHandler(_targetToggles[i], (isOn) => { OnTargetToggleSelected(isOn, index); });
            }
        }
        protected override void OnActive()
        {
            base.OnActive();

            // Currency is hidden while the screen is active; OnInactive shows it again only when
            // the game status is MainMenu.
            this.Publish(new HideCurrencyUICommand());
        }
        protected override void OnInactive()
        {
            base.OnInactive();

            // Each toggle that turns off calls OnTargetToggleSelected with false, which only dims
            // its thumbnail.
            _targetToggleGroup.SetAllTogglesOff();

            if (MMTools.GameManager.GameStatus == GameStatus.MainMenu)
                this.Publish(new ShowCurrencyUICommand());

            // TEST
            if (_shouldSaveGDEData)
            {
                GameDataEditor.GDEDataManager.Save();
                _shouldSaveGDEData = false;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            CharacterInfoUI.PopupType = PopupType.NewScreen;
        }

        #region Localization
        private void LocalizeUI()
        { 
            ExecuteLocalizeRelationInfo();
        }
        #endregion Localization

        private void OpenPopup(OpenCharacterInfoPopupCommand cmd)
        {
            // A missing or locked character returns early, so the popup stays as it was and
            // _curSelectedCharInfo is unchanged.
            var curCharacterInfo = CharacterInfoUI.CharacterCollection.FirstOrDefault(item => item.Name == cmd.CharacterName);

            if (curCharacterInfo == null || !curCharacterInfo.IsUnlocked)
                return;

            _curSelectedCharInfo = curCharacterInfo;

            bool isAtLeastOneTargetUnlocked = false;
            // Toggle i is shown only when the subject has an i-th target, that target is unlocked,
            // and the subject's relation with it has at least one unlocked entry. For example,
            // with 3 targets and 5 toggles, toggles 3 and 4 hide, and a locked target 1 hides
            // toggle 1.
            for (int i = 0; i < _targetToggles.Length; i++)
            {
                if (i < curCharacterInfo.GDEData.targetCharacters.Count)
                {
                    PhantomCharacters targetCharacter = MMTools.ConvertStringToEnum<PhantomCharacters>(curCharacterInfo.GDEData.targetCharacters[i]);
                
                    if (!IsTargetUnlocked(targetCharacter))
                    {
                        _targetToggles[i].gameObject.SetActive(false); 
                    }
                    else
                    {
                        var isRelationUnlocked = curCharacterInfo.RelationTargetCollection.FirstOrDefault(relation => relation.Name == targetCharacter).DidRelationUnlockedAtLeastOne;
                        if (isRelationUnlocked == false)
                        {
                            _targetToggles[i].gameObject.SetActive(false);
                            continue;
                        }
                        _targetToggles[i].gameObject.SetActive(true);
                        isAtLeastOneTargetUnlocked = true;
                        _targetThumbnails[i].sprite = GetSprite(CharInfoSpriteType.ButtonThumb, CharacterInfoUI.CharacterCollection.FirstOrDefault(a => targetCharacter == a.Name));
                        // Visible toggles start grey, since nothing is selected until the user
                        // picks one; OnTargetToggleSelected turns the chosen one white.
                        _targetToggles[i].targetGraphic.color = GetActiveColor(isActive: false);
                        _targetThumbnails[i].color = GetActiveColor(isActive: false);
                        _targetNoti[i].SetActive(ShouldShowNotification(subjectCharacter: curCharacterInfo.Name, targetCharacter: targetCharacter));
                    }
                }
                else
                {
                    _targetToggles[i].gameObject.SetActive(false);
                }
            }
            // The step arrows and the revert button appear only if at least one target toggle is
            // visible.
            _prevTargetButton.gameObject.SetActive(isAtLeastOneTargetUnlocked);
            _nextTargetButton.gameObject.SetActive(isAtLeastOneTargetUnlocked);
            _revertButton.gameObject.SetActive(isAtLeastOneTargetUnlocked);

            Sprite portrait = GetSprite(CharInfoSpriteType.Portrait, _curSelectedCharInfo);
            // A null portrait, returned for a still-hidden character, disables the image instead
            // of leaving the previous character's sprite on screen.
            if (portrait == null)
            {
                _subjectPortrait.enabled = false;
            }
            else
            {
                _subjectPortrait.enabled = true;
                _subjectPortrait.sprite = portrait;
            }
            _targetBGThumb.sprite = GetSprite(CharInfoSpriteType.BackgroundThumb, _curSelectedCharInfo);
            _revertThumbnail.sprite = GetSprite(CharInfoSpriteType.MinimapThumb, _curSelectedCharInfo);

            // Every portrait except Raoul's is mirrored horizontally.
            _subjectPortrait.transform.localScale = (_curSelectedCharInfo.Name != PhantomCharacters.Raoul ? new Vector3(-1, 1, 1) : new Vector3(1, 1, 1));
            _characterFullName.text = GetFullName(curCharacterInfo);

            // Resizes the revert thumbnail to the sprite just assigned, since sprites differ in
            // size between characters.
            _revertThumbnail.SetNativeSize();

            _textGradation.SetActive(false);
            _descriptionContent.anchoredPosition = new Vector2(0.0f, 0.0f);

            // Resets to the subject description and clears any selection; it reads
            // _curSelectedCharInfo, so it must run after that field is set above.
            OnRevertButtonClicked();

            _pnlInfoPopup.SetActive(true);

            Debug.LogFormat("Show {0}'s Info", curCharacterInfo.Name.ToString());

            // Pushes a UI depth whose back callback is OnPopupBackButtonClicked, which publishes
            // the matching Pop.
            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, OnPopupBackButtonClicked));
        }

        private void ShowRelationInfoWithTargets(PhantomCharacters targetCharacter)
        {
            RelationTargetViewModel curRelationTarget = _curSelectedCharInfo.RelationTargetCollection.FirstOrDefault(relation => targetCharacter == relation.Name);

            // The header fills the localized template with the target actor's localized name from
            // the dialogue database; the actor key comes from GetName, so Erik and Daroga resolve
            // to names that depend on quest progress.
            _sb.Clear().AppendFormat(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CharacterInfo_RelationWithWho), DialogueManager.MasterDatabase.GetActor(GetName(curRelationTarget.Name)).LocalizedName);

            _textGradation.SetActive(true);
            _descriptionContent.anchoredPosition = new Vector2(0.0f, 0.0f);
            _descriptionHeaderText.text = _sb.ToString();
            _descriptionHeaderText.gameObject.SetActive(true);
            _descriptionText.text = curRelationTarget.LocalizedDescription;

            // The background switches to the target's thumbnail; OnRevertButtonClicked later
            // restores the subject's.
            _targetBGThumb.sprite = GetSprite(CharInfoSpriteType.BackgroundThumb, CharacterInfoUI.CharacterCollection.FirstOrDefault(a => curRelationTarget.Name == a.Name));

            ExecuteSetRelationInfoVerified(curRelationTarget);
        }

        #region Target Character
        private bool IsTargetUnlocked(PhantomCharacters character)
        {
            // A character absent from the collection counts as locked.
            var targetCharacter = CharacterInfoUI.CharacterCollection.FirstOrDefault(a => a.Name == character);

            if (targetCharacter == null)
                return false;

            return targetCharacter.IsUnlocked;
        }
        #endregion Target Character

        #region Sprite
        private Color GetActiveColor(bool isActive)
        {
            // Inactive thumbnails use grey at 150/255 (about 0.59) per channel, with full alpha.
            return (isActive == true ? Color.white : new Color(150 / 255.0f, 150 / 255.0f, 150 / 255.0f, 1.0f));
        }

        private string GetName(PhantomCharacters character)
        {
            // Returns the actor key used in the dialogue database. Erik maps to "Erik" once event
            // Quest_16 has been completed at least once and to "Phantom" before that; Daroga maps
            // to "DarogaOld" once entry 6 of Quest_63 has been completed. Every other character
            // uses its enum name.
            string charName = string.Empty;

            EventDetailInfo eventDetailInfo = null;

            if (character == PhantomCharacters.Erik)
            {
                eventDetailInfo = new EventDetailInfo("Quest_16");
                if (eventDetailInfo.IsEventCompletedAtLeastOnce() == true)
                    charName = "Erik";
                else
                    charName = "Phantom";
            }
            else if (character == PhantomCharacters.Daroga)
            {
                eventDetailInfo = new EventDetailInfo("Quest_63");
                if (eventDetailInfo.IsEntryCompletedAtLeastOnce(6) == true)
                    charName = "DarogaOld";
                else
                    charName = "Daroga";
            }
            else
            {
                charName = character.ToString();
            }
            Debug.LogFormat("{0}'s name in actor database(by quest) : {1}", character.ToString(), charName);

            return charName;
        }

        private string GetFullName(CharacterInfoViewModel charInfo)
        {
            // Uses the same quest checks as GetName but picks localized full-name keys, so the two
            // methods must change together to keep the name and header consistent.
            EventDetailInfo eventDetailInfo = null;
            string fullName = string.Empty;

            if (charInfo.Name == PhantomCharacters.Erik)
            {
                eventDetailInfo = new EventDetailInfo("Quest_16");
                if (eventDetailInfo.IsEventCompletedAtLeastOnce() == true)
                    fullName = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CharacterInfo_FullName_Erik);
                else
                    fullName = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CharacterInfo_FullName_Phantom);
            }
            else if (charInfo.Name == PhantomCharacters.Daroga)
            {
                eventDetailInfo = new EventDetailInfo("Quest_63");
                if (eventDetailInfo.IsEntryCompletedAtLeastOnce(6) == true)
                    fullName = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CharacterInfo_FullName_DarogaOld);
                else
                    fullName = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CharacterInfo_FullName_Daroga);
            }
            else
            {
                fullName = ResourceManager.GetLocalizedText(charInfo.GDEData.fullNameLocalKey);
            }
            return fullName;
        }

        private Sprite GetSprite(CharInfoSpriteType spriteType, CharacterInfoViewModel charInfo)
        {
            // Both quest checks run on every call, whichever sprite type is asked for. Angel stays
            // hidden until entry 4 of Quest_11 is complete, and Erik until entry 9 of Quest_17.
            bool isErikQuestCompleted = new EventDetailInfo("Quest_11").IsEntryCompletedAtLeastOnce(4);
            bool isRauolQuestCompleted = new EventDetailInfo("Quest_17").IsEntryCompletedAtLeastOnce(9);

            switch (spriteType)
            {
                case CharInfoSpriteType.Portrait:
                    // A hidden character gets no portrait (null), an empty background thumbnail,
                    // or silhouette button and minimap thumbnails; otherwise the sprite comes from
                    // the character's own GDE key.
                    if ((charInfo.Name == PhantomCharacters.Angel && isErikQuestCompleted == false) ||
                        (charInfo.Name == PhantomCharacters.Erik && isRauolQuestCompleted == false))
                        return null;

                    return ResourceManager.GetSpriteByGDEKey(charInfo.GDEData.portraitSpriteKey, ResourceManager.CacheLifeTime.None);
                case CharInfoSpriteType.BackgroundThumb:
                    if ((charInfo.Name == PhantomCharacters.Angel && isErikQuestCompleted == false) ||
                        (charInfo.Name == PhantomCharacters.Erik && isRauolQuestCompleted == false))
                        return ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_CharInfo_BGThumb_Empty, ResourceManager.CacheLifeTime.None);

                    return ResourceManager.GetSpriteByGDEKey(charInfo.GDEData.BGThumbSpriteKey, ResourceManager.CacheLifeTime.None);
                case CharInfoSpriteType.ButtonThumb:
                    if ((charInfo.Name == PhantomCharacters.Angel && isErikQuestCompleted == false) ||
                        (charInfo.Name == PhantomCharacters.Erik && isRauolQuestCompleted == false))
                        return ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_CharInfo_BtnThumb_Silhouette, ResourceManager.CacheLifeTime.None);

                    return ResourceManager.GetSpriteByGDEKey(charInfo.GDEData.btnThumbSpriteKey, ResourceManager.CacheLifeTime.None);
                case CharInfoSpriteType.MinimapThumb:
                    if ((charInfo.Name == PhantomCharacters.Angel && isErikQuestCompleted == false) ||
                        (charInfo.Name == PhantomCharacters.Erik && isRauolQuestCompleted == false))
                        return ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_CharInfo_MiniThumb_Silhouette, ResourceManager.CacheLifeTime.None);

                    return ResourceManager.GetSpriteByGDEKey(charInfo.GDEData.miniThumbSpriteKey, ResourceManager.CacheLifeTime.None);
            }
            // Reached only for a value outside the four enum members.
            return null;
        }
        #endregion Sprite

        #region Relation Arrow
        // Each arrow "<Subject>_<Target>" shows while that relation has an unlocked line.
        private void SetRelationArrows()
        {
            // Passing true includes inactive arrows, so an arrow hidden earlier can be shown again
            // once its relation unlocks.
            foreach (var arrow in uiContainer.GetComponentsInChildren<RelationArrow>(true))
            {
                bool isUnlocked = CharacterInfoUI.CharacterCollection.Any(charInfo => charInfo.RelationTargetCollection.Any(target => target.DidRelationUnlockedAtLeastOne && arrow.name == charInfo.Name + "_" + target.Name));
                // shouldSetPoints follows visibility, so only visible arrows have their points
                // set.
                arrow.shouldSetPoints = isUnlocked;
                arrow.gameObject.SetActive(isUnlocked);
            }
        }
        #endregion Relation Arrow

        #region Notification
        private void AddNotificationTarget(ShowCharInfoNotiCommand cmd)
        {
            // A subject gets its list on first use, and a pair that is already queued is not added
            // again, so each pair is stored at most once. The pairs live only in memory.
            if (!_notiFairs.ContainsKey(cmd.SubjectCharacter))
                _notiFairs.Add(cmd.SubjectCharacter, new List<PhantomCharacters>());

            if (!_notiFairs[cmd.SubjectCharacter].Contains(cmd.TargetCharacter))
                _notiFairs[cmd.SubjectCharacter].Add(cmd.TargetCharacter);
        }

        private void RemoveNotificationTarget(PhantomCharacters subject, PhantomCharacters target)
        {
            // Nothing happens when the pair is not queued, so the save flag is set only by a real
            // removal.
            if (_notiFairs.ContainsKey(subject) && _notiFairs[subject].Contains(target))
            {
                _notiFairs[subject].Remove(target);

                _shouldSaveGDEData = true;
                Debug.LogFormat("Remove Notification {0}_{1}", subject.ToString(), target.ToString());
            }
        }

        private bool ShouldShowNotification(PhantomCharacters subjectCharacter, PhantomCharacters targetCharacter)
        {
            // True only when this exact subject and target pair has been queued by
            // AddNotificationTarget and not yet removed.
            if (_notiFairs.ContainsKey(subjectCharacter))
            {
                if (_notiFairs[subjectCharacter].Contains(targetCharacter))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
        #endregion Notification

        #region OnClick Event
        private void OnPopupBackButtonClicked()
        {
            // Clears the selection and jumps the target list to the top (a normalized value of 1
            // is the top) before hiding the popup, so the next open starts fresh. It runs both
            // from the back button and as the depth callback pushed in OpenPopup.
            _prevSelectedToggleIndex = -1;
            _targetScrollRect.verticalNormalizedPosition = 1.0f;
            _targetToggleGroup.SetAllTogglesOff();
            _pnlInfoPopup.SetActive(false);

            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
        }

        private void OnTargetToggleSelected(bool isOn, int targetToggleIndex)
        {
            // A false value only dims the thumbnail; all the work happens when a toggle turns on.
            _targetThumbnails[targetToggleIndex].color = GetActiveColor(isOn);

            if (isOn == true)
            {
                var targetCharInfo = _curSelectedCharInfo.GDEData.targetCharacters[targetToggleIndex];
                PhantomCharacters targetCharacter = MMTools.ConvertStringToEnum<PhantomCharacters>(targetCharInfo);

                // If the target is locked, selection returns to the previously selected toggle,
                // whose isOn setter calls this handler again with that index, or, when nothing was
                // selected, to the subject description.
                if (IsTargetUnlocked(targetCharacter))
                {
                    ShowRelationInfoWithTargets(targetCharacter);
                    // The index is stored before SnapToSelectedToggle, which reads it to choose
                    // the scroll position.
                    _prevSelectedToggleIndex = targetToggleIndex;
                    SnapToSelectedToggle();

                    //Notification
                    RemoveNotificationTarget(subject: _curSelectedCharInfo.Name, target: targetCharacter);

                    // Once a relation has been viewed, its pair is dropped from the queue and its
                    // dot is hidden.
                    _targetNoti[targetToggleIndex].SetActive(false);
                }
                else
                {
                    if (_prevSelectedToggleIndex == -1)
                        OnRevertButtonClicked();
                    else
                        _targetToggles[_prevSelectedToggleIndex].isOn = true;
                }
            }
        }

        private void OnNextTargetButtonClicked()
        {
            // Nothing happens when the current index is already the last toggle or the last
            // target.
            if (_prevSelectedToggleIndex >= _targetToggles.Length - 1 || _prevSelectedToggleIndex >= _curSelectedCharInfo.GDEData.targetCharacters.Count - 1)
                return;

            // Scans forward and selects the first visible toggle that is off, at or after the
            // current index. For example, with the index at 1, toggle 2 hidden and toggle 3
            // visible, toggle 3 is chosen. Setting isOn fires OnTargetToggleSelected, and the
            // ToggleGroup turns the old toggle off.
            for (int i = 0; i < _targetToggles.Length; i++)
            {
                if (_targetToggles[i].gameObject.activeInHierarchy == false)
                    continue;

                if (_targetToggles[i].isOn == true)
                    continue;

                if (i < _prevSelectedToggleIndex)
                    continue;

                _targetToggles[i].isOn = true;
                _prevSelectedToggleIndex = i;
                break;
            }

            SnapToSelectedToggle();
        }

        private void OnPrevTargetButtonClicked()
        {
            // From -1 (nothing selected) or 0 there is nothing earlier, so it returns.
            if (_prevSelectedToggleIndex <= 0)
                return;

            // Mirrors OnNextTargetButtonClicked: scans backward and selects the nearest visible
            // toggle that is off, at or before the current index.
            for (int i = _targetToggles.Length - 1; i >= 0; i--)
            {
                if (_targetToggles[i].gameObject.activeInHierarchy == false)
                    continue;

                if (_targetToggles[i].isOn == true)
                    continue;

                if (i > _prevSelectedToggleIndex)
                    continue;

                _targetToggles[i].isOn = true;
                _prevSelectedToggleIndex = i;
                break;
            }

            Debug.Log("_prevSelectedToggleIndex : " + _prevSelectedToggleIndex);
            SnapToSelectedToggle();
        }

        private void OnRevertButtonClicked()
        {
            _prevSelectedToggleIndex = -1;
            _descriptionContent.anchoredPosition = new Vector2(0.0f, 0.0f);
            // Turning toggles off only dims their thumbnails, so this does not call back into
            // relation display.
            _targetToggleGroup.SetAllTogglesOff();
            _textGradation.SetActive(false);
            _descriptionHeaderText.gameObject.SetActive(false);

            _targetBGThumb.sprite = GetSprite(CharInfoSpriteType.BackgroundThumb, _curSelectedCharInfo);

            // The text shows the subject's own description, then a blank line, then the localized
            // prompt to select a target character.
            _sb.Clear().Append(ResourceManager.GetLocalizedText(_curSelectedCharInfo.GDEData.desciprionLocalKey))
                .Append("\n").Append("\n").Append(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CharacterInfo_SelectTargetCharacter));

            _descriptionText.text = _sb.ToString();
        }

        private void SnapToSelectedToggle()
        {
            // With no selection the list jumps to the top at once; at the first index it tweens to
            // the top over 1 second, and at the last target it tweens to the bottom over 1 second.
            // Other indices tween for 0.7 seconds to GetSnapScrollValue, clamped to the 0 to 1
            // range. "Last" is measured against the target count, not against the visible toggles.
            if (_prevSelectedToggleIndex == -1)
            {
                _targetScrollRect.verticalNormalizedPosition = 1.0f;
                return;
            }

            if (_prevSelectedToggleIndex == 0)
            {
                _targetScrollRect.DOVerticalNormalizedPos(1.0f, 1.0f);
                return;
            }
            else if (_prevSelectedToggleIndex == _curSelectedCharInfo.GDEData.targetCharacters.Count - 1)
            {
                _targetScrollRect.DOVerticalNormalizedPos(0.0f, 1.0f);
                return;
            }
            else
            {
                _targetScrollRect.DOVerticalNormalizedPos(Mathf.Clamp(GetSnapScrollValue(), 0.0f, 1.0f), 0.7f);
            }
        }

        private float GetSnapScrollValue()
        {
            // Computes the selected toggle's top position and the visible window in content units,
            // then scrolls just enough to bring the toggle inside. Example: content 1000 high,
            // viewport 400, so 600 is scrollable; at a normalized y of 0.5 the position is 300;
            // with a toggle 100 high the window runs from 350 to 650. A topY of 700 is 50 past the
            // window, which gives (300 + 50) / 600, about 0.58. A topY of 500 keeps the current
            // position.
            var offset = _targetScrollRect.rectTransform().localPosition - _targetToggles[_prevSelectedToggleIndex].rectTransform().localPosition;

            float totalHeightDiff = _targetScrollRect.content.rect.height - _targetScrollRect.rectTransform().rect.height;
            float topY = _targetScrollRect.content.rect.height - offset.y;
            float contentPosYinScrollPos = _targetScrollRect.normalizedPosition.y * totalHeightDiff;

            float bottomLimitLine = contentPosYinScrollPos - (_targetToggles[_prevSelectedToggleIndex].rectTransform().GetHeight() / 2.0f) + _targetScrollRect.rectTransform().rect.height;
            float topLimitLine = contentPosYinScrollPos + (_targetToggles[_prevSelectedToggleIndex].rectTransform().GetHeight() / 2.0f);

            if (topY > bottomLimitLine)
            {
                float diff = topY - bottomLimitLine;
                return (contentPosYinScrollPos + diff) / totalHeightDiff;
            }
            if (topY < topLimitLine)
            {
                float diff = topY - topLimitLine;
                return (contentPosYinScrollPos + diff) / totalHeightDiff;
            }

            return _targetScrollRect.verticalNormalizedPosition;
        }
        #endregion OnClick Event

        protected override void OnLoadAllDataCompletedEvent()
        {
            base.OnLoadAllDataCompletedEvent();

            // Once all data has loaded, the character info items are loaded through the base
            // command.
            ExecuteLoadCharacterInfoItems();
        }

        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            base.OnQuestEndEvent(data);

            // Each finished quest passes its event detail on to unlock any character info items
            // tied to it.
            ExecuteUnlockCharacterInfoItems(data.ConversationInfo.EventDetailInfo);
        }

        protected override void OnResetAllDataCompletedEvent()
        {
            base.OnResetAllDataCompletedEvent();

            // A full data reset also resets the character info items.
            ExecuteResetCharacterInfoItems();
        }
    }
}

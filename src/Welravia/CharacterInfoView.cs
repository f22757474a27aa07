/*
 * Drives one character's entry in the character info panel. Awake resolves child widgets by name,
 * and IsUnlockedChanged switches between the locked look (black minimap tint, hidden name, unknown
 * button art) and the unlocked art picked by ChangeButtonThumbnail. A ShowCharInfoNotiCommand for
 * this character shows the notice badge and sets a pending flag that OnEnable consumes to play a
 * punch animation once. The name label comes from a Dialogue System actor chosen by quest
 * progress.
 */
using DG.Tweening;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using TMPro;

namespace Welravia
{
    public class CharacterInfoView : CharacterInfoViewBase
    {
        /// <summary>
        /// Assigned outside this class. It is tinted black while the character is locked and white
        /// once unlocked. Its sprite is swapped only for the two silhouette characters in
        /// ChangeButtonThumbnail.
        /// </summary>
        public Image minimapThumbnail;
        private Button _openPopupButton;
        private GameObject _notice;
        /// <summary>
        /// Set by SetNotification and consumed by OnEnable, so a notice raised while the view is
        /// inactive still animates the next time it is enabled. A click on an unlocked entry clears
        /// it.
        /// </summary>
        private bool _shouldShowNotice;
        private Image _characterThumbnail;
        private TextMeshProUGUI _name;

        protected override void OnEnable()
        {
            base.OnEnable();

            if (_shouldShowNotice == true)
            {
                if (_notice.activeInHierarchy == false)
                {
                    _notice.SetActive(true);
                }

                // Punches x and y by 0.6 over 0.5 s with 6 vibrations and elasticity 1. Z stays 0,
                // so the flat UI element keeps its depth.
                _notice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6, 1f);

                _shouldShowNotice = false;
            }
        }

        private void Awake()
        {
            base.Awake();

            // Child names must match the prefab hierarchy. If a child is missing, Find returns
            // null and the chained GetComponent throws.
            _openPopupButton = transform.Find("Button").GetComponent<Button>();
            _notice = transform.Find("ImageNoti").gameObject;
            _characterThumbnail = _openPopupButton.transform.Find("Image").GetComponent<Image>();
            _name = transform.Find("TextName").GetComponent<TextMeshProUGUI>();

            _notice.SetActive(false);
        }

        protected override void PreBind()
        {
            base.PreBind();

            // Calling Awake here makes the widget references exist before Bind uses them. Each
            // call looks up the children again and hides the badge.
            Awake();
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_openPopupButton, OnPopupButtonClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Every entry receives every ShowCharInfoNotiCommand, and SetNotification filters by
            // character. The subscription is disposed with the view.
            this.OnEvent<ShowCharInfoNotiCommand>().Subscribe(SetNotification).DisposeWith(this);
        }

        public override void IsUnlockedChanged(bool isUnlocked)
        {
            minimapThumbnail.color = !isUnlocked ? Color.black : Color.white;
            _name.gameObject.SetActive(isUnlocked);

            if (isUnlocked == true)
            {
                ChangeButtonThumbnail();
            }
            else
            {
                _characterThumbnail.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_CharInfo_BtnThumb_Unknown, ResourceManager.CacheLifeTime.None);
            }

            Debug.LogFormat("{0} is {1}", CharacterInfo.Name.ToString(), !CharacterInfo.IsUnlocked ? " not unlocked." : " unlocked.");
        }

        private void OnPopupButtonClicked()
        {
            // Only unlocked entries open the detail popup. Locked ones get a modal with the
            // not-unlocked text instead.
            if (CharacterInfo.IsUnlocked == true)
            {
                this.Publish(new OpenCharacterInfoPopupCommand() { CharacterName = CharacterInfo.Name });

                // Opening the popup counts as reading the notice, so both the badge and the
                // pending animation are cleared.
                _notice.SetActive(false);
                _shouldShowNotice = false;
            }
            else
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CharacterInfo),
                    Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CharacterInfo_NotUnlockedCharacter),
                    Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                });
            }
        }

        /// <summary>
        /// Maps this entry to an actor name in the Dialogue System database. Two characters switch
        /// actor by quest progress, and the rest use the enum member name, which must therefore
        /// match an actor name. Example: for PhantomCharacters.Daroga, once entry 6 of Quest_63 has
        /// been completed, the result is "DarogaOld".
        /// </summary>
        private string GetActorName()
        {
            string actorName = string.Empty;
            EventDetailInfo eventDetailInfo = null;

            if (CharacterInfo.Name == PhantomCharacters.Erik)
            {
                eventDetailInfo = new EventDetailInfo("Quest_16");

                if (eventDetailInfo.IsEventCompletedAtLeastOnce() == true)
                {
                    actorName = "Erik";
                }
                else
                {
                    actorName = "Phantom";
                }
            }
            else if (CharacterInfo.Name == PhantomCharacters.Daroga)
            {
                eventDetailInfo = new EventDetailInfo("Quest_63");

                if (eventDetailInfo.IsEntryCompletedAtLeastOnce(6) == true)
                {
                    actorName = "DarogaOld";
                }
                else
                {
                    actorName = "Daroga";
                }
            }
            else
            {
                actorName = CharacterInfo.Name.ToString();
            }

            return actorName;
        }

        private void SetNotification(ShowCharInfoNotiCommand cmd)
        {
            if (cmd.SubjectCharacter == CharacterInfo.Name)
            {
                _notice.SetActive(true);
                _shouldShowNotice = true;

                if (CharacterInfo.IsUnlocked == true)
                {
                    ChangeButtonThumbnail();
                }
            }
        }

        /// <summary>
        /// Two characters show silhouette art on both the button and the minimap until a given
        /// quest entry is completed. After that, and for every other character, the button uses
        /// btnThumbSpriteKey from the character's GDE data. For other characters the minimap sprite
        /// is left unchanged.
        /// </summary>
        private void ChangeButtonThumbnail()
        {
            bool isShowReal = false;

            if (CharacterInfo.Name == PhantomCharacters.Erik)
            {
                EventDetailInfo eventDetailInfo = new EventDetailInfo("Quest_17");
                isShowReal = eventDetailInfo.IsEntryCompletedAtLeastOnce(9);
                _characterThumbnail.sprite = ResourceManager.GetSpriteByGDEKey(isShowReal == false ? GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_CharInfo_BtnThumb_Silhouette : CharacterInfo.GDEData.btnThumbSpriteKey, ResourceManager.CacheLifeTime.None);
                minimapThumbnail.sprite = ResourceManager.GetSpriteByGDEKey(isShowReal == false ? GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_CharInfo_MiniThumb_Silhouette : CharacterInfo.GDEData.miniThumbSpriteKey, ResourceManager.CacheLifeTime.None);
            }
            else if (CharacterInfo.Name == PhantomCharacters.Angel)
            {
                EventDetailInfo eventDetailInfo = new EventDetailInfo("Quest_11");
                isShowReal = eventDetailInfo.IsEntryCompletedAtLeastOnce(4);
                _characterThumbnail.sprite = ResourceManager.GetSpriteByGDEKey(isShowReal == false ? GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_CharInfo_BtnThumb_Silhouette : CharacterInfo.GDEData.btnThumbSpriteKey, ResourceManager.CacheLifeTime.None);
                minimapThumbnail.sprite = ResourceManager.GetSpriteByGDEKey(isShowReal == false ? GameDataEditor.GDEItemKeys.Sprite_Sprite_UI_CharInfo_MiniThumb_Silhouette : CharacterInfo.GDEData.miniThumbSpriteKey, ResourceManager.CacheLifeTime.None);
            }
            else
            {
                _characterThumbnail.sprite = ResourceManager.GetSpriteByGDEKey(CharacterInfo.GDEData.btnThumbSpriteKey, ResourceManager.CacheLifeTime.None);
            }
        }

        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            base.OnQuestEndEvent(data);

            // GetActorName depends on Quest_16 and Quest_63, so the label is refreshed when one of
            // those quests ends in the state that changes the actor. Entries for other characters
            // simply set their unchanged name again.
            if (string.Equals(data.ConversationInfo.EventDetailInfo.MainName, "Quest_16"))
            {
                if (data.ConversationInfo.EventDetailInfo.IsEventCompletedAtLeastOnce() == true)
                {
                    _name.text = DialogueManager.MasterDatabase.GetActor(GetActorName()).LocalizedName;
                }
            }
            else if (string.Equals(data.ConversationInfo.EventDetailInfo.MainName, "Quest_63"))
            {
                if (data.ConversationInfo.EventDetailInfo.IsEntryCompletedAtLeastOnce(6) == true)
                {
                    _name.text = DialogueManager.MasterDatabase.GetActor(GetActorName()).LocalizedName;
                }
            }

            // Quest_11 and Quest_17 gate the silhouettes in ChangeButtonThumbnail, so when either
            // ends, unlocked entries redraw their art.
            if (string.Equals(data.ConversationInfo.EventDetailInfo.MainName, "Quest_11") || string.Equals(data.ConversationInfo.EventDetailInfo.MainName, "Quest_17"))
            {
                if (CharacterInfo.IsUnlocked == true)
                {
                    ChangeButtonThumbnail();
                }
            }
        }

        protected override void OnLoadAllDataCompletedEvent()
        {
            base.OnLoadAllDataCompletedEvent();

            // Sets the first name only after saved data is loaded, because GetActorName reads
            // quest completion state.
            _name.text = DialogueManager.MasterDatabase.GetActor(GetActorName()).LocalizedName;
        }
    }
}

/*
 * Manages one chapter's quest selection screen. The chapter number comes from the GameObject name,
 * and open and close commands for other chapters are ignored. Initialize indexes the quest nodes
 * by name. Each time the screen becomes active it focuses the last completed quest or the first
 * node, which plays the nodes' focus animation and tweens the scroll to centre that node.
 * Activation also sets this chapter's dialogue database and shows the menu bar, currency UI and,
 * unless a purchase is recorded, a promotion UI; deactivation hides them. Closing reopens the
 * chapter map focused on this chapter.
 */
namespace Welravia
{
    using System.Linq;
    using System.Collections.Generic;
    using uFrame.MVVM.Views;
    using uFrame.MVVM.Bindings;
    using uFrame.Kernel;
    using UniRx;
    using uFrame.MVVM.Services;
    using UnityEngine.UI;
    using UnityEngine;
    using TMPro;
    using DG.Tweening;
    using PixelCrushers.DialogueSystem;
    
    public class QuestSelectionScreenView : QuestSelectionScreenViewBase
    {
        private Button _closeButton;
        private TextMeshProUGUI _chapterNameText;

        private int _chapterNum;

        private ScrollRect _scrollRect;
        private CanvasScaler _canvasScaler;

        private Transform _questNodesParent;
        private Dictionary<string, Transform> _questNodesDict = new Dictionary<string, Transform>();

        protected override void Awake()
        {
            base.Awake();

            _scrollRect = uiContainer.transform.Find("ScrollRect").GetComponent<ScrollRect>();
            _closeButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();
            _chapterNameText = uiContainer.transform.Find("ChapterName/Text").GetComponent<TextMeshProUGUI>();

            // Same naming rule as the chapter nodes: X_2 gives chapter 2, and the text after the
            // first underscore must parse as an integer.
            _chapterNum = int.Parse(this.gameObject.name.Split('_')[1]);

            _canvasScaler = this.GetComponentInParent<CanvasScaler>();
            _questNodesParent = _scrollRect.content;
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_closeButton, Close);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Each chapter has its own screen instance, so Open and Close commands carry a chapter
            // and only the matching screen reacts.
            this.OnEvent<OpenQuestSelectionScreenCommand>()
                .Where(a => a.Chapter == _chapterNum)
                .Subscribe(_ => Show())
                .DisposeWith(this);


            this.OnEvent<CloseQuestSelectionScreenCommand>()
                .Where(a => a.Chapter == _chapterNum)
                .Subscribe(_ => Close())
                .DisposeWith(this);                

            this.OnEvent<FocusQuestNodeCommand>()
                .Where(_ => MainMenuRoot.IsActive)
                .Subscribe(a=> MoveScrollToFocusedQuestNode(a.QuestMainName))
                .DisposeWith(this);

            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ => LocalizeText())
                .DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();
            BuildQuestNodesDict();
            LocalizeText();
        }

        /// <summary>
        /// Focusing runs on activation rather than in Initialize, so the focused node is chosen
        /// again every time the screen is shown.
        /// </summary>
        public override void IsActiveChanged(bool active)
        {
            base.IsActiveChanged(active);

            if (active)
            {
                FocusQuestNode();
            }
        }

        protected override void OnActive()
        {
            base.OnActive();
            
            // Switches the dialogue conversation database to this chapter whenever the screen
            // becomes active.
            DSManager.SetDialogueConversationDatabase(_chapterNum);
            
            Publish(new ShowMenuBarCommand(){ShouldShowDirectly = true, ShouldOutDirectly = true});
            Publish(new ShowCurrencyUICommand());

            // The promotion UI opens only when neither of the two purchase IDs is recorded, and
            // OnInactive checks the same pair before closing it.
            if(!EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackage") && !EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackagedc"))
            {
                Publish(new OpenPromotionUICommand());
            }
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            Publish(new HideCurrencyUICommand());
            Publish(new HideMenuBarCommand());
            if(!EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackage") && !EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackagedc"))
            {
                Publish(new ClosePromotionUICommand());
            }
        }

        private void LocalizeText()
        {
            var data = new GameDataEditor.GDEChapterDirectionData("ChapterDirection_" + _chapterNum);
            // Number and name are joined with a space on one line, unlike the chapter node, which
            // breaks the title after its colon.
            _chapterNameText.text = string.Format("{0} {1}", ResourceManager.GetLocalizedText(data.chapterNumLocalKey), ResourceManager.GetLocalizedText(data.chapterNameLocalKey));
        }

        private void FocusQuestNode()
        {
            var lastCompletedQuestMainName = DialogueLua.GetVariable("LastCompletedQuestMainName").AsString;
            string foucsedQuestNodeMainName = null;
            // Falls back to the first quest node when the last completed quest is not among this
            // screen's nodes.
            if (_questNodesDict.ContainsKey(lastCompletedQuestMainName))
            {
                foucsedQuestNodeMainName = lastCompletedQuestMainName;
            }
            else
            {
                foucsedQuestNodeMainName = _questNodesParent.GetChild(0).name;
            }
            
            // If the chosen quest is locked, nothing is published, so no node is focused and the
            // scroll stays where it is.
            if (!EventTools.IsEventUnlocked(foucsedQuestNodeMainName))
            {
                return;
            }
            Publish(new FocusQuestNodeCommand(){QuestMainName = foucsedQuestNodeMainName, Chapter = _chapterNum});
        }

        private void MoveScrollToFocusedQuestNode(string focusedQuestMainName)
        {        
            // Throws KeyNotFoundException if the name is not a child of this screen's content.
            var questNodeTr = _questNodesDict[focusedQuestMainName];
            
            var contentViewWidth = _scrollRect.content.GetWidth();
            var aspect = (float)Screen.width / (float)Screen.height;

            float referenceViewportWidth;
            if(_canvasScaler.matchWidthOrHeight == 1)
            {
                referenceViewportWidth = _canvasScaler.referenceResolution.y * aspect;
            }
            else
            {
                referenceViewportWidth = _canvasScaler.referenceResolution.x;
            }

            // Same centring formula as the chapter map, here using localPosition.x: content 4000,
            // viewport 1920 and x 2000 give (2000 - 960) / 2080 = 0.5.
            var questNodeLocalXPosition = questNodeTr.rectTransform().localPosition.x;
            var normalizedScrollPosition = (questNodeLocalXPosition - referenceViewportWidth / 2) / (contentViewWidth - referenceViewportWidth);
            
            _scrollRect.DOHorizontalNormalizedPos(Mathf.Clamp01(normalizedScrollPosition), 0.3f, false);
        }

        /// <summary>
        /// Keys are child names, which FocusQuestNode and the focus commands use as quest main
        /// names. Dictionary.Add throws on a duplicate name.
        /// </summary>
        private void BuildQuestNodesDict()
        {
            for(int i = 0; i < _questNodesParent.childCount; ++i)
            {
                var child = _questNodesParent.GetChild(i);
                _questNodesDict.Add(child.name, child);
            }
        }

        public override void Close()
        {
            base.Close();
            // Closing always hands control back to the chapter map with this chapter focused. The
            // map scrolls to that chapter unless it is already the focused one there.
            Publish(new OpenChapterSelectionScreenCommand() { FocusChapterNum = _chapterNum });
        }

        protected override void OnGameStatusMainMenuChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusMainMenuChanged(data);

            // Returning to main menu status from a popup while the main menu is active re-shows
            // the currency UI.
            if (data.PrevStatus == GameStatus.Popup && MainMenuRoot.IsActive)
            {
                Publish(new ShowCurrencyUICommand());
            }

        }
    }

}

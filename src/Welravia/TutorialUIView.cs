/*
 * Shows tutorial pages from TutorialUI.TutorialItemCollection. An OpenTutorialCommand names a
 * category, and the matching item is marked unlocked. Its localized title, description and
 * comma-separated sprite list fill the page, and the view opens. The left and right buttons step
 * through the collection with wrap-around, using _maxPage, which is set only once all data has
 * loaded. Page circles and arrows appear only when more than one item is unlocked, and the current
 * page's circle gets the selected icon.
 */
using System.Linq;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia {
    public class TutorialUIView : TutorialUIViewBase {

        /// <summary>
        /// One circle per possible page, taken from the children of PageCircles.
        /// </summary>
        private Image[] _pageCircleImages;
        
        private TextMeshProUGUI _tutorialTitle;
        private TextMeshProUGUI _tutorialDescription;
        /// <summary>
        /// Image slots, each the ImageContent child of a container; a slot's container is what gets
        /// hidden when a page has fewer images.
        /// </summary>
        private Image[] _tutorialImages;
        
        private Button _closeTutorialButton;
        private Button _pageLeftButton;
        private Button _pageRightButton;

        /// <summary>
        /// Stays -1 until OnLoadAllDataCompletedEvent sets it to the item count; while it is -1,
        /// ChangePageCircle hides every circle.
        /// </summary>
        private int _maxPage;
        /// <summary>
        /// 1-based index of the item on screen.
        /// </summary>
        private int _curPage;
        
        protected override void Awake() {
            base.Awake();
            Transform pageCircles = uiContainer.transform.Find("PageCircles");
            _pageCircleImages = new Image[pageCircles.childCount];

            for (int i = 0; i < pageCircles.childCount; i++) {
                _pageCircleImages[i] = pageCircles.GetChild(i).GetComponent<Image>();
            }
            
            _tutorialTitle = uiContainer.transform.Find("PanelHeader/TextTitle").GetComponent<TextMeshProUGUI>();
            _tutorialDescription = uiContainer.transform.Find("TextDescription").GetComponent<TextMeshProUGUI>();

            Transform tutorialImageContainer = uiContainer.transform.Find("ImageContainer");
            _tutorialImages = new Image[tutorialImageContainer.childCount];
            for (int i = 0; i < tutorialImageContainer.childCount; i++) {
                _tutorialImages[i] = tutorialImageContainer.GetChild(i).Find("ImageContent").GetComponent<Image>();
            }
            
            _closeTutorialButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();
            _pageLeftButton = uiContainer.transform.Find("ButtonLeftPage").GetComponent<Button>();
            _pageRightButton = uiContainer.transform.Find("ButtonRightPage").GetComponent<Button>();

            _maxPage = -1;
            _curPage = 1;
        }

        public override void Bind() {
            base.Bind();

            this.BindButtonToHandler(_pageLeftButton, OnPageLeftClicked);
            this.BindButtonToHandler(_pageRightButton, OnPageRightClicked);
            this.BindButtonToHandler(_closeTutorialButton, Close);
        }
        
        protected override void SubscribeEvent() {
            base.SubscribeEvent();

            // The command carries a category name and goes to the string overload.
            this.OnEvent<OpenTutorialCommand>().Subscribe(a => 
            {
                ShowTutorialPage(a.Category);
            }).DisposeWith(this);
        }
        
        protected override void Initialize() {
            base.Initialize();        
            
            TutorialUI.PopupType = PopupType.NewScreen;
            
            // Set maximum pageCircle
            // Need to setActive for current Tutorial popup is opened
            for (int i = 0; i < _pageCircleImages.Length; i++) {
                _pageCircleImages[i].gameObject.SetActive(i < TutorialUI.TutorialItemCollection.Count);
            }
        }

        /// <summary>
        /// Pages are 1-based, so page 1 shows item 0. Paging uses this overload, so it visits every
        /// item whether or not it is unlocked.
        /// </summary>
        private void ShowTutorialPage(int curPage) {
            ShowTutorialPage(TutorialUI.TutorialItemCollection[curPage - 1]);
        }

        private void ShowTutorialPage(string category) {
            for (int i = 0; i < TutorialUI.TutorialItemCollection.Count; i++) {
                // Every item with this category is unlocked and shown. If several match, the last
                // one stays on screen and sets _curPage; if none match, nothing opens.
                if (string.Equals(category, TutorialUI.TutorialItemCollection[i].GDEData.category)) {
                    _curPage = i + 1;
                    TutorialUI.TutorialItemCollection[i].IsUnlocked = true;
                    ShowTutorialPage(TutorialUI.TutorialItemCollection[i]);
                }
            }
        }
        
        private void ShowTutorialPage(TutorialItemViewModel tutorialItem) {
            Debug.LogFormat("Open {0} tutorial", tutorialItem.GDEData.category);
            _tutorialTitle.text = ResourceManager.GetLocalizedText(tutorialItem.GDEData.localizedTitle);
            _tutorialDescription.text = ResourceManager.GetLocalizedText(tutorialItem.GDEData.localizedDescription);

            // For example, keys "a,b" with three slots fill slots 0 and 1 and hide slot 2's
            // container.
            var images = tutorialItem.GDEData.spriteKeys.Split(',');
            for (int i = 0; i < _tutorialImages.Length; i++) {
                if (images.Length <= i) {
                    _tutorialImages[i].transform.parent.gameObject.SetActive(false);
                }
                else {
                    _tutorialImages[i].transform.parent.gameObject.SetActive(true);
                    _tutorialImages[i].sprite = ResourceManager.GetSpriteByGDEKey(images[i], ResourceManager.CacheLifeTime.Temp);
                    _tutorialImages[i].SetNativeSize();
                }
            }
            
            // Make tutorial page
            ChangePageCircle(_curPage);
            // Open Tutorial UI
            Show();
        }
        
        private void ChangePageCircle(int curPage) {
            // Counts unlocked items, not all items, to decide whether paging controls appear at
            // all.
            var count = TutorialUI.TutorialItemCollection.Count(item => item.IsUnlocked);
            
            Debug.Log($"Unlocked TutorialItemCount : {count}");

            // when unlocked tutorial is none or one -> hide page and arrow button
            if (count <= 1) {
                for (int i = 0; i < _pageCircleImages.Length; i++) {
                    _pageCircleImages[i].gameObject.SetActive(false);
                }
                
                _pageLeftButton.gameObject.SetActive(false);
                _pageRightButton.gameObject.SetActive(false);
            }
            // when unlocked tutorial is multiple -> show page circles and change specific page's icon if focused
            else {
                _pageLeftButton.gameObject.SetActive(true);
                _pageRightButton.gameObject.SetActive(true);
                
                for (int i = 0; i < _pageCircleImages.Length; i++) {
                    // The circle count follows _maxPage, the total item count, so once two items
                    // are unlocked, locked items get circles too.
                    if (i >= _maxPage) {
                        _pageCircleImages[i].gameObject.SetActive(false);
                    }
                    else {
                        _pageCircleImages[i].gameObject.SetActive(true);
                        // Only the circle at curPage - 1 gets the selected icon.
                        _pageCircleImages[i].sprite = i == (curPage - 1)
                            ? ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_Tutorial_SelectedPageIcon, ResourceManager.CacheLifeTime.None)
                            : ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Sprite_Sprite_Tutorial_PageIcon, ResourceManager.CacheLifeTime.None);
                    }
                }
            }
        }

        private void OnPageLeftClicked() {
            _curPage -= 1;
            if (_curPage < 1) {
                // Wraps from page 1 to the last page.
                _curPage = _maxPage;
            }
            
            ChangePageCircle(_curPage);
            ShowTutorialPage(_curPage);
        }

        private void OnPageRightClicked() {
            _curPage += 1;
            if (_curPage > _maxPage) {
                // Wraps from the last page to page 1.
                _curPage = 1;
            }
            
            ChangePageCircle(_curPage);
            ShowTutorialPage(_curPage);
        }
        
        protected override void OnLoadAllDataCompletedEvent() {
            base.OnLoadAllDataCompletedEvent();
            // Items are loaded first so that _maxPage reads the filled collection.
            ExecuteLoadTutorialItems();
            _maxPage = TutorialUI.TutorialItemCollection.Count;
        }
    }
}

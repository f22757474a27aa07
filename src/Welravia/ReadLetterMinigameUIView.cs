/*
 * Runs a letter-reading minigame with a moving cursor and keyword bars placed over handwritten
 * words, and after success it shows the letter's full localized text in pages. A start command for
 * this category stores the minigame number, sets up the letter from a per-number settings list and
 * shows a start popup. The start button reveals the letter and hands the cursor's start method to
 * a prepare command. A success event fades the keywords out and the full text in, and a fail event
 * publishes a game-over message. The close button fades to black, restores the letter lines and
 * finishes the minigame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;

namespace Welravia
{
    /// <summary>
    /// Inspector settings for one letter: the minigame number it matches, how many text lines it
    /// uses, the handwritten word objects the keyword bars are placed on, and whether the newspaper
    /// art and layout apply.
    /// </summary>
    [Serializable]
    public struct LetterSettingInfo
    {
        [SerializeField]
        private int minigameNumber;
        
        [SerializeField]
        private int letterLength;
        
        [SerializeField]
        private List<GameObject> cursiveLetters;
        
        [SerializeField]
        private bool isNewspaper;

        public int MinigameNumber
        {
            get { return minigameNumber; }
            set { minigameNumber = value; }
        }

        public int LetterLength
        {
            get { return letterLength; }
            set { letterLength = value; }
        }

        public List<GameObject> CursiveLetters
        {
            get { return cursiveLetters; }
            set { cursiveLetters = value; }
        }
        
        public bool IsNewspaper
        {
            get { return isNewspaper; }
            set { isNewspaper = value; }
        }
    }
    
    public class ReadLetterMinigameUIView : ReadLetterMinigameUIViewBase
    {
        #region View Element
        private StringBuilder _sb;
        
        private GameObject _startPopup;
        private TextMeshProUGUI _guideText;
        private Button _minigameStartButton;
        
        private Image _pnlLetter;
        private Image _letterImage;
        private LetterCursorView _cursor;
        private Button _closeButton;
        
        private CanvasGroup _cursiveLettersCanvasGroup;
        private CanvasGroup _keywordBarsCanvasGroup;

        /// <summary>
        /// Bars, colliders and keyword labels are parallel arrays of maxKeywordCount entries; index
        /// i in each refers to the same keyword.
        /// </summary>
        private RectTransform[] _bars;
        private RectTransform[] _keywordTexts;
        private BoxCollider2D[] _colliders;
        
        private TextMeshProUGUI _fullText;
        
        private Button _nextPageButton;
        private Button _prevPageButton;

        /// <summary>
        /// Page count of the full text, captured when the text is revealed and used as the upper
        /// bound for paging.
        /// </summary>
        private int _maxPage;
        #endregion View Element
        
        /// <summary>
        /// Optional letter line objects that are hidden for shorter letters; see SetLetterLength.
        /// </summary>
        [SerializeField]
        private GameObject[] _fifthAndSixthLines;
        [SerializeField]
        private GameObject[] _seventhAndEighthLines;

        [SerializeField]
        private GameObject[] _memoLines;
        
        [SerializeField]
        private List<LetterSettingInfo> _infos;
        
        /// <summary>
        /// Caps the number of keyword bars; a letter with more handwritten words than this gets
        /// bars only for the first six.
        /// </summary>
        private const int maxKeywordCount = 6;
        
        /// <summary>
        /// True from the start command until success, so success events are handled only while this
        /// letter game is running.
        /// </summary>
        private bool _isReadLetterGameActive;
        
        private int _minigameNumber;

        protected override void Awake()
        {
            base.Awake();
            
            #region ViewElement Init
            _sb = new StringBuilder();
            
            _startPopup = uiContainer.transform.Find("PnlStartPopup").gameObject;
            _guideText = _startPopup.transform.Find("GuideText").GetComponent<TextMeshProUGUI>();
            _minigameStartButton = _startPopup.transform.Find("ButtonStart").GetComponent<Button>();
            
            //여기부터 편지 UI
            _pnlLetter = uiContainer.transform.Find("PnlLetter").GetComponent<Image>();
            _letterImage = _pnlLetter.transform.Find("LetterImage").GetComponent<Image>();

            _cursor = _pnlLetter.transform.Find("PnlGame/Cursor").GetComponent<LetterCursorView>();
            _closeButton = _pnlLetter.transform.Find("CloseButton").GetComponent<Button>();
            
            _keywordBarsCanvasGroup = _pnlLetter.transform.Find("PnlGame").GetComponent<CanvasGroup>();;
            _cursiveLettersCanvasGroup = _pnlLetter.transform.Find("CursiveLetters").GetComponent<CanvasGroup>();

            _fullText = _pnlLetter.transform.Find("FullText").GetComponent<TextMeshProUGUI>();
            
            _nextPageButton = _pnlLetter.transform.Find("ButtonNextPage").GetComponent<Button>();
            _prevPageButton = _pnlLetter.transform.Find("ButtonPrevPage").GetComponent<Button>();

            _bars = new RectTransform[maxKeywordCount];
            _colliders = new BoxCollider2D[maxKeywordCount];
            
            // Bars are looked up as Bar_1 to Bar_6 under the game panel, so the scene needs each
            // of these names with a BoxCollider2D attached.
            for(int i = 0; i < maxKeywordCount; i++)
            {
                _sb.Clear().Append("PnlGame/KeywordBars/Bar_").Append(i + 1);
                _bars[i] = _pnlLetter.transform.Find(_sb.ToString()).GetComponent<RectTransform>();
                _colliders[i] = _bars[i].transform.GetComponent<BoxCollider2D>();
            }

            _keywordTexts = new RectTransform[maxKeywordCount];

            for (int i = 0; i < maxKeywordCount; i++)
            {
                _sb.Clear().Append("PnlGame/Keyword_").Append(i + 1);
                _keywordTexts[i] = _pnlLetter.transform.Find(_sb.ToString()).GetComponent<RectTransform>();
            }
            
            #endregion
            
            _maxPage = 0;
        }

        public override void Bind()
        {
            base.Bind();
            _closeButton.BindButtonToHandler(this, () =>
            {
                StartCoroutine(CloseLetterWithFade());
            });

            _minigameStartButton.BindButtonToHandler(this, StartReadLetterMinigame);
            
            _nextPageButton.BindButtonToHandler(this, ChangeNextPage);
            _prevPageButton.BindButtonToHandler(this, ChangePrevPage);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<StartMinigameCommand>().Where(cmd => cmd.MinigameCategory == MinigameCategory.ReadLetter).Subscribe(cmd =>
            {
                // Hands ResetLetterMinigame to the shared minigame view, which invokes it between
                // its fades.
                MinigameUIView.CallbackBetweenFade = ResetLetterMinigame;
                SetLetterMinigame(cmd.MinigameNumber);
            }).DisposeWith(this);
            
            this.OnEvent<MinigameSuccessEvent>().Where(_ => _isReadLetterGameActive).Subscribe(_ =>
            {
                SuccessHandler();
            }).DisposeWith(this);

            // First().Repeat() re-subscribes after every event, so each failure publishes a
            // game-over event whose message key ends with the current number, e.g.
            // MinigameMsg_ReadLetter_3.
            this.OnEvent<ReadLetterFailEvent>().First().Repeat().Subscribe(_ =>
            {
                Publish(new MinigameOverEvent()
                {
                    MinigameMessageKey = $"MinigameMsg_ReadLetter_{_minigameNumber}"
                });
            }).DisposeWith(this);
        }

        protected override void OnActive()
        {
			base.OnActive();
			Localize();
		}

		private void Localize()
		{
			_guideText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_LetterGame_GuideText);
		}
		
        #region Minigame

        private void SetLetterMinigame(int minigameNumber)
        {
            _minigameNumber = minigameNumber;
            // Close stays disabled until the full text has been revealed.
            _closeButton.interactable = false;
            _isReadLetterGameActive = true;
            
            SetTheLetter(minigameNumber); // 미니게임 넘버에 따른 편지 설정(이미지, 길이, 키단어)
            InitializeLetterMinigame();
        }
        
        private void InitializeLetterMinigame()
        {
            // Shows the view with only the start popup visible; the letter panel stays hidden
            // until the start button is pressed.
            Show();
            _pnlLetter.gameObject.SetActive(false);
            
            _startPopup.SetActive(true);
        }

        /// <summary>
        /// 시작 버튼 바인딩
        /// </summary>
        private void StartReadLetterMinigame()
        {
            Debug.Log("StartReadLetterMinigame");
            
            _startPopup.SetActive(false);
            _pnlLetter.gameObject.SetActive(true);

            // The cursor is reset before the prepare command, and its StartCursorMove is passed as
            // the callback, so movement begins only when the minigame flow calls it.
            _cursor.ResetCursor();
            
            Publish(new PrepareMinigameCommand()
            {
                MinigameStartCallback = _cursor.StartCursorMove
            });
        }

        /// <summary>
        /// Returns to the start-popup state without reloading letter settings, so the letter set up
        /// by the last start command is reused.
        /// </summary>
        private void ResetLetterMinigame()
        {
            _closeButton.interactable = false;
            
            _cursor.ResetCursor();
            InitializeLetterMinigame();
        }

        private void SuccessHandler()
        {
            _isReadLetterGameActive = false; // stop keyword bar
            StartCoroutine(ShowFullText());
        }

        private void SetLetterLength(bool active, int lineNumber = 4)
        {
            //6번째 줄까지 가능합니다.
            if (lineNumber <= 6)
            {
                for (int i = 0; i < _seventhAndEighthLines.Length; i++)
                {
                    _seventhAndEighthLines[i].SetActive(active);
                }

                if (lineNumber == 4)
                {
                    for (int i = 0; i < _fifthAndSixthLines.Length; i++)
                    {
                        _fifthAndSixthLines[i].SetActive(active);
                    }
                }
            }
        }
        
        /// <summary>
        /// 게임 시작전 미니게임 넘버에 해당하는 편지 설정(이미지, 길이, 키단어)  
        /// </summary>
        /// <param name="minigameNumber"></param>
        private void SetTheLetter(int minigameNumber)
        {
            // Hides the lines this letter does not use, then tells the cursor the letter's length.
            int lineToActive = GetLetterLength(minigameNumber);
            SetLetterLength(false, lineToActive);

            _cursor.MiniGameNumber = minigameNumber;
            _cursor.LetterLength = lineToActive;

            _sb.Clear().Append("Local_LetterGame_FullText_").Append(minigameNumber);
            // The full text starts transparent; ShowFullText fades it in after success.
            _fullText.alpha = 0;
            _fullText.text = ResourceManager.GetLocalizedText(_sb.ToString());

            // A previous success may have faded both groups out, so they are made opaque again.
            _keywordBarsCanvasGroup.alpha = _cursiveLettersCanvasGroup.alpha = 1;
            
            #region Setting letter info
            LetterSettingInfo info = new LetterSettingInfo();
            
            try
            {     
                info = _infos.Find((q) =>
                {
                    return q.MinigameNumber == minigameNumber;
                });
            }
            catch (ArgumentException e)
            {
                Debug.LogError($"Wrong with Letter Setting Info. Check minigameNumber");
                return;
            }
            
            // Newspaper letters use different background and letter sprites, and shifted positions
            // for the words, bars, full text and page buttons.
            _pnlLetter.sprite = ResourceManager.GetSpriteByGDEKey(info.IsNewspaper ? GameDataEditor.GDEItemKeys.Sprite_Sprite_Minigame_BackgroundNewspaper : GameDataEditor.GDEItemKeys.Sprite_Sprite_Minigame_BackgroundLetter, ResourceManager.CacheLifeTime.None);
            _letterImage.sprite = ResourceManager.GetSpriteByGDEKey(info.IsNewspaper ? GameDataEditor.GDEItemKeys.Sprite_Sprite_Minigame_Newspaper : GameDataEditor.GDEItemKeys.Sprite_Sprite_Minigame_Letter , ResourceManager.CacheLifeTime.None);
            _letterImage.SetNativeSize();
            
            _cursiveLettersCanvasGroup.rectTransform().anchoredPosition = info.IsNewspaper ? new Vector2(-76f, -34.5f) : Vector2.zero;
            _keywordBarsCanvasGroup.rectTransform().anchoredPosition = info.IsNewspaper ? new Vector2(-76f, -34.5f) : Vector2.zero;
            _fullText.rectTransform().anchoredPosition = info.IsNewspaper ? new Vector2(50f, -42f) : new Vector2(110f, 22f);
            
            _prevPageButton.rectTransform().anchoredPosition = info.IsNewspaper ? new Vector2(-193.8f, 10f) : new Vector2(-76f, 57f);
            _nextPageButton.rectTransform().anchoredPosition = info.IsNewspaper ? new Vector2(271f, 10f) : new Vector2(271f, 57f);
            
            // set keyword bars
            for (int i = 0; i < _bars.Length; i++)
            {
                // Bars beyond the letter's handwritten word count are hidden; with three words,
                // bars 0–2 are placed and bars 3–5 are hidden.
                if (i >= info.CursiveLetters.Count)
                {
                    _bars[i].gameObject.SetActive(false);
                }
                else
                {
                    _bars[i].gameObject.SetActive(true);   
                    RectTransform t = new RectTransform();
                    t = info.CursiveLetters[i].GetComponent<RectTransform>();
                    // Each bar sits on its word and is 60 wider than it, while its collider is 65
                    // narrower than the bar: a 100-wide word gives a 160-wide bar and a 95-wide
                    // collider.
                    _bars[i].anchoredPosition3D = t.anchoredPosition3D;
                    _bars[i].SetWidth(t.rect.width + 60);
                    _colliders[i].size = new Vector2(_bars[i].GetWidth() - 65, _colliders[i].size.y);
                    
                    _keywordTexts[i].anchoredPosition3D = t.anchoredPosition3D;
                    
                    // Gives the matching keyword bar entry its word object and minigame number.
                    ReadLetterMinigameUI.KeywordBarCollection[i].CursiveLetter = info.CursiveLetters[i];
                    ReadLetterMinigameUI.KeywordBarCollection[i].MinigameNumber = info.MinigameNumber;
                }
            }
            #endregion
        }

        /// <summary>
        /// Returns LetterLength from the first settings entry with this number, or 0 when none
        /// matches, because Find then returns the default struct.
        /// </summary>
        private int GetLetterLength(int miniGameNumber)
        {
            LetterSettingInfo info = _infos.Find((q) =>
            {
                return q.MinigameNumber == miniGameNumber;
            });
            return info.LetterLength;
        }

        private IEnumerator CloseLetterWithFade()
        {
            // The wait matches the 1.5 s fade, so the view closes and resets while the screen is
            // black; the filter clears 0.1 s after the finish command.
            Publish(new SetUIColorFilterCommand()
            {
                Color = UnityEngine.Color.black,
                Duration = 1.5f
            });

            yield return new WaitForSeconds(1.5f);

            SetLetterLength(true);
            
            Close();
            Publish<FinishMinigameCommand>();
            _prevPageButton.gameObject.SetActive(false);
            _nextPageButton.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.1f);
            
            Publish(new ClearUIColorFilterCommand()
            {
                Duration = 1.5f
            });
        }

        private IEnumerator ShowFullText()
        {
            // The page count comes from the text's current layout info, and the display starts on
            // page 1 before the fade-in.
            _maxPage = _fullText.textInfo.pageCount;
            _fullText.pageToDisplay = 1;
            
            // Waits two seconds after success before the keywords fade; the close button is
            // enabled only once the 1.5 s cross-fade has ended.
            yield return new WaitForSeconds(2);
            
            _keywordBarsCanvasGroup.DOFade(0, 1.5f);
            _cursiveLettersCanvasGroup.DOFade(0, 1.5f);
            _fullText.DOFade(1f, 1.5f);
            yield return new WaitForSeconds(1.5f);
            _closeButton.interactable = true;

            // Only multi-page text gets a next button; prev stays hidden on page 1.
            if (_maxPage > 1)
            {
                _prevPageButton.gameObject.SetActive(false);
                _nextPageButton.gameObject.SetActive(true);
            }
            else
            {
                _prevPageButton.gameObject.SetActive(false);
                _nextPageButton.gameObject.SetActive(false);
            }
        }

        private void ChangePrevPage()
        {
            // Steps back one page and clamps at 1, hiding prev on the first page; next is shown
            // again because the page moved back.
            int page = _fullText.pageToDisplay;
            page--;
            
            if(page <= 1)
            {
                _prevPageButton.gameObject.SetActive(false);
                page = 1;
            }
            
            _nextPageButton.gameObject.SetActive(true);
            _fullText.pageToDisplay = page;
        }

        private void ChangeNextPage()
        {
            // Steps forward and clamps at _maxPage, hiding next on the last page; with 3 pages,
            // two presses from page 1 reach page 3 and hide next.
            int page = _fullText.pageToDisplay;
            page++;
            
            if(page >= _maxPage)
            {
                _nextPageButton.gameObject.SetActive(false);
                page = _maxPage;
            }
            
            _prevPageButton.gameObject.SetActive(true);
            _fullText.pageToDisplay = page;
        }
        #endregion Minigame
    }
}

/*
 * Plays a chapter title card once the ChapterScene root is loaded, then moves on to the main menu.
 * Awake finds the panel, header texts, canvas group and skip button by child name and turns the
 * background black. The coroutine sets the ChapterDirection status, signals the end of scene
 * setup, fills the header with the localized chapter number and name, then runs a background
 * fade-in, a pause, a header fade-in, a hold, and a joint fade-out of background and header. Last,
 * it requests a black-screen transition to MainMenuScene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using TMPro;
using uFrame.MVVM.Attributes;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UnityEngine.UI;
using UniRx;
using GameDataEditor;

namespace Welravia
{
    public class ChapterSceneRootView : ChapterSceneRootViewBase
    {
        #region ObjectField
        private Transform _trChapterUIPanel;
        private Image _chapterBackgroundImage;
        private Transform _trChapterHeaderPanel;
        private TextMeshProUGUI _textChapterNum;
        private TextMeshProUGUI _textChapterName;
        private CanvasGroup _canvasGroupChapterHeader;
        private Button _btnSkip;
        #endregion
        #region ControllParam
        /// <summary>
        /// The hold times are waited with WaitForSeconds; the fade times are passed to the MMHelper
        /// fade coroutines.
        /// </summary>
        private float _timeShowChapterHeader = 2.5f;
        private float _timeFadeInChapterHeader = 2f;
        private float _timeFadeOutChapterHeader = 2f;
        private float _timeStandByChapterDirection = 1f;
        #endregion

        #region Init
        private void Awake()
        {
            // Child names are fixed, so renaming PnlChapterUI, PnlChapterHeader, TextChapterNum,
            // TextChapterName or BtnSkip in the prefab breaks these lookups.
            _trChapterUIPanel = transform.Find("PnlChapterUI");
            _chapterBackgroundImage = _trChapterUIPanel.GetComponent<Image>();
            // The background starts black; the first fade in the sequence is applied to this
            // image.
            _chapterBackgroundImage.color = Color.black;

            _trChapterHeaderPanel = _trChapterUIPanel.Find("PnlChapterHeader");
            _canvasGroupChapterHeader = _trChapterHeaderPanel.GetComponent<CanvasGroup>();
            _textChapterNum = _trChapterHeaderPanel.Find("TextChapterNum").GetComponent<TextMeshProUGUI>();
            _textChapterName = _trChapterHeaderPanel.Find("TextChapterName").GetComponent<TextMeshProUGUI>();

            _btnSkip = _trChapterUIPanel.Find("BtnSkip").GetComponent<Button>();
        }

        public override void Bind()
        {
            base.Bind();

            OnEvent<SceneLoaderEvent>()
                .Where(a => a.State == SceneState.Loaded && string.Equals(a.SceneRoot.Name, "ChapterScene"))
                .Subscribe(_ => StartCoroutine(StartChapterDirection()))
                .DisposeWith(this);
        }
        #endregion
        #region ChapterDirection
        private IEnumerator StartChapterDirection()
        {
            Debug.Log("[StartChapterDirection]");
            Publish(new GameStatusChangeCommand(){NextStatus = GameStatus.ChapterDirection});
            
            // Published right away, because the loading scene root waits for this event before
            // unloading itself and publishing LoadingEndEvent.
            Publish(new SceneSetupEvent() {State = SceneSetupEventState.End});
            // The chapter data comes from the Settings of the ChapterScene component on the object
            // tagged "ChapterScene".
            GDEChapterDirectionData gdeChapterDirectionData = GameObject.FindWithTag("ChapterScene").GetComponent<ChapterScene>().Settings.gdeChapterDirectionData;

            _textChapterNum.text = ResourceManager.GetLocalizedText(gdeChapterDirectionData.chapterNumLocalKey);
            _textChapterName.text = ResourceManager.GetLocalizedText(gdeChapterDirectionData.chapterNameLocalKey);
            
            yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeInByColor(_chapterBackgroundImage, _timeFadeInChapterHeader));
            
            // Waits between the background fade-in and the start of the header.
            yield return new WaitForSeconds(_timeStandByChapterDirection);
            
            yield return StartCoroutine(ShowChapterHeader());
            
            // Sent only after ShowChapterHeader has finished, so the title card has fully faded
            // before the transition begins.
            Publish(new SceneTransitionCommand()
            {
                UnloadSceneName = "ChapterScene",
                LoadSceneName = "MainMenuScene",
                LoadingType = LoadingType.BlackScreen,
            });
            Debug.Log("ChapterDirection End");
        }
        private IEnumerator ShowChapterHeader()
        {
            Debug.Log("[ShowChapterHeader]");
            yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeIn(_canvasGroupChapterHeader, _timeFadeInChapterHeader));

            yield return new WaitForSeconds(_timeShowChapterHeader);
            
            // The background fade-out is started without being waited on, so it runs alongside the
            // header fade-out; only the header fade is awaited.
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOutByColor(_chapterBackgroundImage, _timeFadeOutChapterHeader));
            yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOut(_canvasGroupChapterHeader, _timeFadeOutChapterHeader));
            Debug.Log("ShowChapterHeader End");
        }
        #endregion
    }
}

/*
 * Runs the closing sequence once the scene loader reports EndingScene as loaded. EndingSequence
 * publishes the status change and the start event, starts the music, then awaits each stage in
 * turn: THE END, the background fade-in, the project title, the Gseeds title, the curtain closing,
 * the credits and the curtain opening, after which the close button appears. Each stage is a
 * coroutine chained with yield return StartCoroutine, so it begins only when the previous one has
 * finished. The one exception is the background fade-out, which runs alongside the wait that
 * follows it. Awake caches the child references that every stage uses, and each title stage
 * rewrites the shared center-title texts and CanvasGroup. Both the close button and a
 * FinishEndingDirectionCommand lead to GoToMainMenu.
 */
using System;
using System.Collections.Generic;
using uFrame.Kernel;
using UnityEngine;
using System.Linq;
using System.Collections;
using uFrame.MVVM.Views;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/*
 * 결말 연출 씬 View
 */
namespace Welravia
{
    public class EndingView : EndingViewBase
    {
        private readonly string[] _backgroundImageNameArray = { "ByStreetInABusyQuarter", "CavendishSquare", "StreetNearRiver", "SohoSuburb", "BoltonStreet", "LanyonsMansion" };

        //중앙타이틀
        private Canvas _endingCanvas;
        /// <summary>
        /// Fading this group's alpha shows or hides the sub title and the main title together, and
        /// ShowCenterTitle reuses it for every title.
        /// </summary>
        private CanvasGroup _centerTitleCanvasGroup;
        private TextMeshProUGUI _centerSubTitle;
        private TextMeshProUGUI _centerMainTitle;
        private Image _backgroundImage;

        private Button _buttonClose;

        //엔딩 자막
        private Transform _credit;
        /// <summary>
        /// Filled in Awake from the Credit children in hierarchy order, which is the order
        /// ShowCredit shows them in.
        /// </summary>
        private Transform[] _creditMembers;
        private CanvasGroup _creditCanvasGroup;

        //승수막
        private Transform _curtain;
        private Transform _curtainLeft;
        private Transform _curtainRight;

        //중앙타이틀 연출 시간
        private const float _theEndFadeInOutDuration = 2f;
        private const float _backgroundImageFadeInOutDuration = 3f;
        private const float _betweenProjectAndGseedsTitleDuration = 1f;
        private const float _betweenGseedsTitleAndCurtainAnimDuration = 2f;
        private const float _centerTitleFadeInOutDuration = 2;
        /// <summary>
        /// ShowCenterTitle spends 2 + 3 + 2 = 7 seconds per title, so THE END, with its 2-second
        /// pause on each side, takes 11 seconds.
        /// </summary>
        private const float _centerTitleShowDuration = 3;

        //승수막 연출 시간
        private const float _curtainAnimationDuration = 5;

        //크레딧 자막 연출 시간
        private const float _creditShowDuration = 2.5f;
        /// <summary>
        /// Each credit member takes 1.5 + 2.5 + 1.5 = 5.5 seconds, so four members run for 22
        /// seconds.
        /// </summary>
        private const float _creditFadeInOutDuration = 1.5f;

        /// <summary>
        /// Caches child references by fixed path. If a child is missing, Find returns null and the
        /// GetComponent call after it throws, so the hierarchy must keep these names.
        /// </summary>
        private void Awake()
        {
            _centerTitleCanvasGroup = transform.Find("CenterTitle").GetComponent<CanvasGroup>();
            _centerSubTitle = transform.Find("CenterTitle/SubTitle/Text").GetComponent<TextMeshProUGUI>();
            _centerMainTitle = transform.Find("CenterTitle/MainTitle/Text").GetComponent<TextMeshProUGUI>();
            _backgroundImage = transform.Find("ImageBackground").GetComponent<Image>();

            _credit = transform.Find("Credit");
            _creditCanvasGroup = _credit.GetComponent<CanvasGroup>();
            // The array is sized from the child count at Awake, so ShowCredit never shows children
            // added later.
            _creditMembers = new Transform[_credit.childCount];
            for (int i = 0; i < _credit.childCount; i++)
            {
                _creditMembers[i] = _credit.GetChild(i);
            }

            _curtain = transform.Find("Curtain");
            _curtainLeft = transform.Find("Curtain/Left");
            _curtainRight = transform.Find("Curtain/Right");

            _buttonClose = transform.Find("ButtonClose").GetComponent<Button>();
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_buttonClose, OnCloseBtnClicked);

            // Nothing starts on Bind. The sequence starts only when a Loaded event names
            // EndingScene, and each such event starts another EndingSequence coroutine.
            this.OnEvent<SceneLoaderEvent>()
                .Where(a => a.State == SceneState.Loaded && string.Equals(a.SceneRoot.Name, "EndingScene"))
                .Subscribe(_ =>
                {
                    StartCoroutine(EndingSequence());
                })
                .DisposeWith(this);

            // A FinishEndingDirectionCommand goes to the main menu at any moment, even while
            // EndingSequence is still running. Both subscriptions are disposed together with this
            // view.
            this.OnEvent<FinishEndingDirectionCommand>()
                .Subscribe(_ =>
                {
                    GoToMainMenu();
                })
                .DisposeWith(this);
        }

        public override void KernelLoaded()
        {
            base.KernelLoaded();
            // Tells listeners that this scene's setup has ended once the kernel is ready.
            Publish(new SceneSetupEvent { State = SceneSetupEventState.End});
        }

        private IEnumerator EndingSequence()
        {
            Debug.Log("EndingSequence");
            // The status change and the start event go out before any music or visuals.
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Ending});
            Publish(new EndingSceneStartEvent());

            PlayEndingMusic();

            // the end
            yield return StartCoroutine(ShowTheEnd());

            // 투명한 이미지 만들고 FadeIn
            yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeIn(_backgroundImage, _backgroundImageFadeInOutDuration));

            // 프로젝트 제목 보여주기
            yield return StartCoroutine(ShowProjectTitle());

            // One-second gap between the project title fading out and the Gseeds title starting.
            yield return new WaitForSeconds(_betweenProjectAndGseedsTitleDuration);

            // gseeds 제목 보여주기
            yield return StartCoroutine(ShowGseedsTitle());

            // 배경이미지 페이드 아웃
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOut(_backgroundImage, _backgroundImageFadeInOutDuration));

            // The background fade-out started above is not awaited. Its 3 seconds run alongside
            // this 2-second wait, so its last second overlaps the start of the curtain animation.
            yield return new WaitForSeconds(_betweenGseedsTitleAndCurtainAnimDuration);

            // 승수막
            yield return StartCoroutine(ShowCurtainAnimation());

            // 크레딧
            yield return StartCoroutine(ShowCredit());

            // 승수막 해제
            yield return StartCoroutine(HideCurtainAnimation());

            // 닫기 버튼
            _buttonClose.gameObject.SetActive(true);
        }

        /// <summary>
        /// THE END 제목 보여줌
        /// </summary>
        /// <returns></returns>
        private IEnumerator ShowTheEnd()
        {
            // An empty subtitle makes ShowCenterTitle hide the subtitle object, so only the main
            // title shows.
            _centerSubTitle.text = string.Empty;
            _centerMainTitle.text = "THE END";

            yield return new WaitForSeconds(_theEndFadeInOutDuration);

            yield return StartCoroutine(ShowCenterTitle());

            yield return new WaitForSeconds(_theEndFadeInOutDuration);
        }

        private IEnumerator ShowProjectTitle()
        {
            // Text is looked up when this stage runs, so it follows the language in effect at that
            // moment.
            _centerSubTitle.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Ending_ProjectTitle_SubTitle);
            _centerMainTitle.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Ending_ProjectTitle_MainTitle);

            yield return StartCoroutine(ShowCenterTitle());
        }

        private IEnumerator ShowGseedsTitle()
        {
            _centerSubTitle.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Ending_GseedsTitle_SubTitle);
            _centerMainTitle.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Ending_GseedsTitle_MainTitle);

            yield return StartCoroutine(ShowCenterTitle());
        }

        private IEnumerator ShowCenterTitle()
        {
            // Null or empty text hides its object, so a title without a subtitle leaves no blank
            // line.
            _centerSubTitle.gameObject.SetActive(!string.IsNullOrEmpty(_centerSubTitle.text));
            _centerMainTitle.gameObject.SetActive(!string.IsNullOrEmpty(_centerMainTitle.text));

            yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeIn(_centerTitleCanvasGroup, _centerTitleFadeInOutDuration));

            yield return new WaitForSeconds(_centerTitleShowDuration);

            yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOut(_centerTitleCanvasGroup, _centerTitleFadeInOutDuration));
        }

        private void StartEndingCharacterDirection()
        {
            Publish(new StartConversationCommand { ConversationInfo = new ConversationInfo("Action/Ending") });
        }

        // 승수막 등장
        private IEnumerator ShowCurtainAnimation()
        {
            // Places the halves one curtain width either side of their anchors; for example, a
            // width of 960 puts the left half at -960 and the right half at 960.
            var newPos = new Vector2(_curtainLeft.rectTransform().GetWidth(), 0);
            _curtainLeft.rectTransform().anchoredPosition = -newPos;
            _curtainRight.rectTransform().anchoredPosition = newPos;

            _curtain.gameObject.SetActive(true);

            // Both halves then tween to world x 0 and x Screen.width over 5 seconds at constant
            // speed. SetAutoKill frees each tween once it completes.
            _curtainLeft.DOMoveX(0, _curtainAnimationDuration)
                .SetEase(Ease.Linear)
                .SetAutoKill();

            _curtainRight.DOMoveX(Screen.width, _curtainAnimationDuration)
                .SetEase(Ease.Linear)
                .SetAutoKill();

            // Waiting 5 + 1 = 6 seconds lets both 5-second tweens finish before the caller moves
            // on.
            yield return new WaitForSeconds(_curtainAnimationDuration + 1);
        }

        // 승수막 제거
        private IEnumerator HideCurtainAnimation()
        {
            // Each half moves out by its own width past a screen edge; for example, a width of 960
            // sends the left half to -960 and the right half to Screen.width + 960.
            var curtainWidth = _curtainLeft.rectTransform().GetWidth();

            _curtain.gameObject.SetActive(true);

            _curtainLeft.DOMoveX(-curtainWidth, _curtainAnimationDuration)
                .SetEase(Ease.Linear)
                .SetAutoKill();

            _curtainRight.DOMoveX(Screen.width + curtainWidth, _curtainAnimationDuration)
                .SetEase(Ease.Linear)
                .SetAutoKill();

            yield return new WaitForSeconds(_curtainAnimationDuration + 1);
        }

        private IEnumerator ShowCredit()
        {
            // Alpha is zeroed before the loop so the first member does not appear before its
            // fade-in.
            _credit.gameObject.SetActive(true);

            _creditCanvasGroup.alpha = 0;

            for (int i = 0; i < _creditMembers.Length; ++i)
            {
                // All members share one CanvasGroup, so only one is active at a time. Each is
                // enabled, faded in, held, faded out and disabled before the next one starts.
                _creditMembers[i].gameObject.SetActive(true);

                yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeIn(_creditCanvasGroup, _creditFadeInOutDuration));

                yield return new WaitForSeconds(_creditShowDuration);

                yield return StartCoroutine(AutoSingletonManager<MMHelper>.Instance.FadeOut(_creditCanvasGroup, _creditFadeInOutDuration));

                _creditMembers[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 배경음악 시작
        /// </summary>
        private void PlayEndingMusic()
        {
            // Sets the Ending track on the Menu sound layer first, then fades it in with a
            // duration of 4.
            Publish(new SetMusicCommand { PlayPoint = "Ending", SoundLayer = SoundLayer.Menu });
            Publish(new FadeInMusicCommand { FadeInDuration = 4 });
        }

        /// <summary>
        /// 배경음악 종료
        /// </summary>
        private void StopEndingMusic()
        {
            // Mirrors PlayEndingMusic by clearing the Menu layer and fading out with a duration of
            // 1.
            Publish(new ClearMusicCommand { SoundLayer = SoundLayer.Menu });
            Publish(new FadeOutMusicCommand { FadeOutDuration = 1 });
        }

        private void OnCloseBtnClicked()
        {
            // Hiding the button first means a second click cannot publish another scene
            // transition.
            _buttonClose.gameObject.SetActive(false);
            GoToMainMenu();
        }

        private void GoToMainMenu()
        {
            Debug.Log("GoToMainMenu");
            // The music stops and EndingSceneEndEvent goes out before the transition that unloads
            // EndingScene and loads MainMenuScene behind a black screen.
            StopEndingMusic();

            Publish(new EndingSceneEndEvent());
            
            Publish(new SceneTransitionCommand { UnloadSceneName = "EndingScene", 
                LoadSceneName = "MainMenuScene", LoadingType = LoadingType.BlackScreen });
        }
    }
}

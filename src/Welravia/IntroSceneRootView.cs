/*
 * Runs the intro scene. In Awake it keeps a shared object alive across scene loads and runs
 * one-time setup covering logging, GDE data, language, version check, DOTween and IAP. Once the
 * kernel is loaded it shows the headphone logo while publishing data-load and game-start messages,
 * then creates object pools and the debug UI and starts the consent popups. Each popup's end event
 * leads to the next check (policy, GDPR for English only, trigger warning, guide), and steps
 * already stored as agreed in ObscuredPrefs are skipped. The guide's end starts LoadMainMenu.
 */
using System.Collections;
using UniRx;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;

namespace Welravia
{
    public class IntroSceneRootView : IntroSceneRootViewBase
    {
        public GameObject dontDestroyObject;
        public GameObject popups;

        private IAPHelper _iapHelper;
        private Transform _pnlIntro;
        private GameObject _welraviaTitleLogo;
        private GameObject _goHeadphone;

        /// <summary>
        /// Seconds the headphone image stays visible after the load and start messages are
        /// published.
        /// </summary>
        private const float _timeHeadphoneDuration = 1.5f;

        /// <summary>
        /// This flag and _isSceneLoaded must both be true before LoadMainMenu publishes the
        /// transition; ShowLogo sets this one, and the IntroScene loaded event sets the other.
        /// </summary>
        private bool _isShowingLogoFinished;
        private bool _isSceneLoaded;

        private void Awake()
        {
            _welraviaTitleLogo = transform.Find("ImageWelraviaLogo").gameObject;
            _goHeadphone = transform.Find("Headphone").gameObject;
            DontDestroyOnLoad(dontDestroyObject);
            // SetupSystemVariable runs first inside Setup, so the logging switch is already
            // applied when the later setup steps write their logs.
            Setup();
        }

        public override void KernelLoaded()
        {
            base.KernelLoaded();

            StartCoroutine(StartIntroProcess());
        }

        public override void Bind()
        {
            base.Bind();

            // Only the Loaded state of the scene root named IntroScene sets the flag; events for
            // other scenes are ignored.
            this.OnEvent<SceneLoaderEvent>().Where(loaderEvent => loaderEvent.State == SceneState.Loaded && string.Equals(loaderEvent.SceneRoot.Name, "IntroScene")).Subscribe(_ => { _isSceneLoaded = true; }).DisposeWith(this);
            this.OnEvent<PolicyPopupEndEvent>().Subscribe(_ => { OnPrivacyPolicyPopupEnd(); }).DisposeWith(this);
            this.OnEvent<GDPRPopupEndEvent>().Subscribe(_ => { OnGDPRPopupEnd(); }).DisposeWith(this);
            this.OnEvent<TriggerWarningPopupEndEvent>().Subscribe(_ => { OnTriggerWarningPopupEnd(); }).DisposeWith(this);
            this.OnEvent<WelraViaGuidePopupEndEvent>().Subscribe(_ => { OnWelraViaGuidePopupEnd(); }).DisposeWith(this);
        }

        private IEnumerator StartIntroProcess()
        {
            // Pools and the debug UI are created only after the logo coroutine finishes, and the
            // popup flow starts only after that.
            yield return StartCoroutine(ShowLogo());
            Initialize();
            yield return StartCoroutine(ShowIntroPopupProcess());
        }

        private void Initialize()
        {
            CreateObjectPool();
            InstantiateDebugUI();
        }

        private IEnumerator ShowLogo()
        {
            _welraviaTitleLogo.SetActive(false);
            _goHeadphone.SetActive(true);
            // One frame passes after the headphone is activated before the load and start messages
            // go out.
            yield return null;

            this.Publish(new LoadAllDataCommand());
            this.Publish(new GameStartEvent());

            yield return new WaitForSeconds(_timeHeadphoneDuration);
            _isShowingLogoFinished = true;

            _goHeadphone.SetActive(false);
            Debug.Log("ShowLogo completed");
        }

        private void Setup()
        {
            SetupSystemVariable();
            InitializeGDE();
            ResourceManager.SetLanguage();
            MMTools.CheckAndUpdateVersion();
            InitializeDoTween();
            InitializeIAPHelper();
        }

        public IEnumerator LoadMainMenu()
        {
            Debug.Log("LoadMainMenu");

            // Polls once per frame. For example, if the guide closes before the IntroScene Loaded
            // event arrives, the loop keeps yielding until that event arrives and the logo has
            // also finished.
            while (!_isShowingLogoFinished || !_isSceneLoaded)
            {
                yield return null;
            }

            this.Publish(new SceneTransitionCommand() { UnloadSceneName = "IntroScene", LoadSceneName = "MainMenuScene", LoadingType = LoadingType.BlackScreen});
        }

        private IEnumerator ShowIntroPopupProcess()
        {
            popups.gameObject.SetActive(true);

            // Each check mirrors one end-event handler, and each branch exits with yield break, so
            // only one popup opens per call. Example: with policy and GDPR stored as true but no
            // trigger-warning key, the trigger warning popup opens first.
            var didAgreeToPolicy = ObscuredPrefs.GetBool("Key_PolicyAgreement", false);

            if(!didAgreeToPolicy)
            {
                this.Publish(new OpenPolicyPopupCommand());
                yield break;
            }

            var didAgreeToGDPR = ObscuredPrefs.GetBool("Key_GDPRAgreement", false);

            // GDPR consent is required only when the language is "en"; for any other language a
            // missing GDPR agreement is skipped.
            if (!didAgreeToGDPR && string.Equals(Localization.Language, "en"))
            {
                this.Publish(new OpenGDPRPopupCommand());
                yield break;
            }

            var didCheckToTriggerWarning = ObscuredPrefs.GetBool("Key_TriggerWarningAgreement", false);

            if(!didCheckToTriggerWarning)
            {
                this.Publish(new OpenTriggerWarningPopupCommand());
                yield break;
            }

            // The guide popup is shown even when every agreement is already stored, and its end
            // event is what starts the main menu load.
            this.Publish(new OpenWelraViaGuidePopupCommand());
            yield return null;
        }

        private void OnPrivacyPolicyPopupEnd()
        {
            var didAgreeToGDPR = ObscuredPrefs.GetBool("Key_GDPRAgreement", false);

            if(!didAgreeToGDPR && string.Equals(Localization.Language, "en"))
            {
                this.Publish(new OpenGDPRPopupCommand());
            }
            else
            {
                // Calling the next end handler directly skips the GDPR step without publishing its
                // event, keeping the chain going.
                OnGDPRPopupEnd();
            }
        }

        private void OnGDPRPopupEnd()
        {
            var didCheckToTriggerWarning = ObscuredPrefs.GetBool("Key_TriggerWarningAgreement", false);

            if (!didCheckToTriggerWarning)
            {
                this.Publish(new OpenTriggerWarningPopupCommand());
            }
            else
            {
                OnTriggerWarningPopupEnd();
            }
        }

        private void OnTriggerWarningPopupEnd()
        {
            this.Publish(new OpenWelraViaGuidePopupCommand());
        }

        private void OnWelraViaGuidePopupEnd()
        {
            StartCoroutine(LoadMainMenu());
        }

        // 시스템 변수 셋팅
        private void SetupSystemVariable()
        {
            Application.targetFrameRate = 30;
            // Release builds start with logging off; the debug panel's log toggle can switch it
            // back on.
            Debug.logger.logEnabled = Debug.isDebugBuild;

            Debug.LogFormat("unity ver : {0}, application ver : {1}", Application.unityVersion, Application.version);
            Debug.Log("SystemLanguage : " + Application.systemLanguage);
            Debug.Log("DebugBuild : " + Debug.isDebugBuild);
            Debug.Log("TargetFrameRate : " + Application.targetFrameRate);
            Debug.Log("Application.identifier : " + Application.identifier);
            Debug.Log("Application.backgroundLoadingPriority : " + Application.backgroundLoadingPriority);
        }

        /// GameDataEditor 에 정의된 JSON 파일들을 각각에 알맞는 형태로 가져옴. (Deserialize)
        private void InitializeGDE()
        {
            // On failure only an error is logged; startup goes on regardless of the result.
            if (!GameDataEditor.GDEDataManager.Init("Data/gde_data", false))
            {
                Debug.LogError("GDE initialization failed");
            }
            else
            {
                Debug.Log("GDE Initalization completed");
            }
        }

        private void InitializeDoTween()
        {
            // The DOTween arguments turn off tween recycling by default and safe mode, and keep
            // only error logs.
            DOTween.Init(false, false, LogBehaviour.ErrorsOnly);
            Debug.Log("DoTween Initialization completed");
        }

        private void InitializeIAPHelper()
        {
            // Purchasing initialization is skipped when IAPHelper already reports it as
            // initialized.
            if (!IAPHelper.IsInitialized())
            {
                IAPHelper.Instance.InitializePurchasing();
            }
        }

        private void CreateObjectPool()
        {
            ObjectPoolingManager.Instance.CreatePool("Player", ResourceManager.Load<GameObject>("Prefabs/Characters/Parents/", "Player", ResourceManager.CacheLifeTime.None), 1, 1, false);
            ObjectPoolingManager.Instance.CreatePool("NPC", ResourceManager.Load<GameObject>("Prefabs/Characters/Parents/", "NPC", ResourceManager.CacheLifeTime.All), 15, 30, false);
        }

        private void InstantiateDebugUI()
        {
            Debug.Log("InstantiateDebugUI");

            // The canvas is created only in development builds and only if no root object named
            // DebugUICanvas exists, so a later pass through here does not duplicate it; the new
            // canvas then survives scene loads.
            if (Debug.isDebugBuild && GameObject.Find("/DebugUICanvas") == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("Debug/DebugUICanvas"));
                DontDestroyOnLoad(go);
            }
        }
    }
}

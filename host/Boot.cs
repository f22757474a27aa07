// The start: does what the Unity player does when the game starts. It names the scenes (Scenes.cs) and the prefabs
// (Prefabs.cs) and the kernel scene (the uFrame kernel with the game's system loaders and services and the global
// objects the game looks up by tag or type; the Dialogue System's manager with the game's dialogue UI sits in
// IntroScene), then loads the first scene, ObbScene (Online.cs), whose boot step opens IntroScene; IntroScene's uFrame
// scene loads the kernel scene beside it. Running the player loop (Engine.Tick) does the rest through the game's own
// code.
using System;
using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welravia;

namespace Host
{
    public static class Boot
    {
        public const string KernelScene = "KernelScene";
        public const string FirstScene = Online.ObbScene;   // the Android build's first scene: it opens IntroScene
        public const float FrameTime = 1f / 30;

        // The system loaders the kernel holds: every concrete SystemLoader of the game. Each pair (X / Jekyll_X)
        // registers controllers the other lacks (IntroSceneRoot only in IntroSystemLoader, MainMenuRoot only in
        // MainMenuSystemLoader, ChapterSceneRoot only in SceneTransitionSystemLoader, LevelManager/Ending/
        // LoadingSceneRoot only in Jekyll_SceneTransitionSystemLoader, BaseModalPopupUI/BaseCreditUI/BaseLanguageUI/
        // BaseSystemMessageUI/BaseIllustItem only in UISystemLoader, the screens only in Jekyll_UISystemLoader), so
        // all are held and no job is lost. The few controllers two loaders register (BasePopupUI, BaseUI,
        // BaseLevelManager, BaseLoadingSceneRoot, BaseStoryReviewUI, BaseIllustGalleryUI, BaseGameMessageUI,
        // BaseGameMessagePiece) are the same type under the same name: the container keeps the last one.
        static readonly Type[] SystemLoaders =
        {
            typeof(GameSystemLoader), typeof(Jekyll_GameSystemLoader),
            typeof(SceneTransitionSystemLoader), typeof(Jekyll_SceneTransitionSystemLoader),
            typeof(UISystemLoader), typeof(Jekyll_UISystemLoader),
            typeof(ObjectSystemLoader), typeof(IntroSystemLoader), typeof(MainMenuSystemLoader),
            typeof(Jekyll_DebugSystemLoader), typeof(SaveSystemLoader), typeof(SoundSystemLoader),
        };

        // The services the kernel holds: every concrete SystemServiceMonoBehavior of the game (GameUIServiceBase and
        // PortalServiceBase have no concrete service and do nothing, so they are left out).
        static readonly Type[] Services =
        {
            typeof(GameService), typeof(GameDataService), typeof(GameSoundService), typeof(SceneTransitionService),
            typeof(QuestService), typeof(ConversationService), typeof(ChapterService), typeof(BaseDialogueScriptService),
            typeof(DialogueScriptService), typeof(AnalyticsService), typeof(PatchService), typeof(DeviceKeyControlService),
            typeof(FxService),
        };

        /// Clears the engine, points it at the data folders, names the scenes and loads the first scene.
        /// dataPath: Application.persistentDataPath (default: env WELRAVIA_DATA, else ~/.welravia);
        /// resourcesRoot: the Resources folder (default: env WELRAVIA_RESOURCES, else src/Resources copied beside the
        /// assembly). developmentBuild: Debug.isDebugBuild, which the game reads to keep its log on (IntroSceneRootView)
        /// and to add its debug UI.
        public static void Start(string dataPath = null, string resourcesRoot = null, bool developmentBuild = true)
        {
            Engine.Reset();
            ClearGameStatics();
            Engine.DataPath = dataPath;
            Engine.ResourcesRoot = resourcesRoot;
            Debug.isDebugBuild = developmentBuild;
            SceneManager.RegisterScene(KernelScene, BuildKernelScene);
            Scenes.Register();
            Online.Register();
            Prefabs.Register();
            AddLevelManager();
            SceneManager.sceneLoaded -= RegisterLevels;
            SceneManager.sceneLoaded += RegisterLevels;
            SceneManager.LoadScene(FirstScene);   // it opens IntroScene, whose uFrame scene loads the kernel scene beside it
        }

        // The level scenes are named from the dialogue database once the kernel scene is loaded.
        static void RegisterLevels(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode) { if (scene.name == KernelScene) Scenes.RegisterLevels(); }

        /// A start in a process that already ran the game begins as a fresh player does: the game's static caches of
        /// engine objects and view models (MMTools' managers), its singletons' own instances (IAPHelper) and the store
        /// handles it keeps (IStoreController) are emptied, as a domain reload would.
        static void ClearGameStatics()
        {
            foreach (var type in typeof(GameManagerView).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                foreach (var f in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public |
                                                 System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                    if (!f.IsLiteral && !f.IsInitOnly && (typeof(UnityEngine.Object).IsAssignableFrom(t) || typeof(uFrame.MVVM.ViewModels.ViewModel).IsAssignableFrom(t)
                        || t == type || (t.IsInterface && t.Namespace == "UnityEngine.Purchasing")))
                        f.SetValue(null, null);
                }
            }
        }

        /// Runs the player loop until the condition holds (true) or maxSeconds of game time have passed (false).
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            for (float t = 0; t < maxSeconds; t += FrameTime)
            {
                if (condition()) return true;
                Engine.Tick(FrameTime);
            }
            return condition();
        }

        /// The game's singleton GameManager view model (registered by GameSystemLoader), once the kernel has loaded.
        public static GameManagerViewModel GameManager
        {
            get { return uFrameKernel.IsKernelLoaded ? uFrameKernel.Container.Resolve<GameManagerViewModel>("GameManager") : null; }
        }

        public static bool IsSceneLoaded(string name) { return SceneManager.GetSceneByName(name).isLoaded; }

        /// MainMenuScene is loaded, the transition's LoadingScene is gone, and the game's status is MainMenu.
        public static bool IsMainMenuReached()
        {
            var gm = GameManager;
            return IsSceneLoaded("MainMenuScene") && !IsSceneLoaded("LoadingScene") && gm != null && gm.GameStatus == GameStatus.MainMenu;
        }

        // The consent popups of the intro and the button that agrees (under the popup's uiContainer).
        static readonly Tuple<Type, string>[] ConsentButtons =
        {
            Tuple.Create(typeof(PrivacyPolicyPopupView), "ButtonAgree"),
            Tuple.Create(typeof(GDPRPopupView), "ButtonAgree"),
            Tuple.Create(typeof(TriggerWarningPopupView), "ButtonConfirm"),
            Tuple.Create(typeof(WelraViaGuidePopupView), "Button"),
        };

        /// The agree button of the consent popup now open (the intro waits for the user), or null.
        public static Button OpenConsentButton()
        {
            foreach (var view in UnityEngine.Object.FindObjectsOfType<BaseUIView>())
            {
                var entry = ConsentButtons.FirstOrDefault(e => e.Item1 == view.GetType());
                if (entry == null || view.uiContainer == null || !view.uiContainer.activeInHierarchy) continue;
                var button = view.uiContainer.transform.Find(entry.Item2);
                if (button != null) return button.GetComponent<Button>();
            }
            return null;
        }

        // ---------------- the kernel scene ----------------
        /// The level manager sets up each level scene as it loads (SceneLoaderEvent) and starts it; it outlives the
        /// levels, as its "first level since play" flag shows. Its _LevelScene stays empty (a level is handed to it by
        /// the event), so it is added outside a scene build, where the engine gives it no placeholder.
        static void AddLevelManager()
        {
            var levelManager = new GameObject("LevelManager");
            levelManager.AddComponent<LevelManagerView>();
            UnityEngine.Object.DontDestroyOnLoad(levelManager);
        }

        static void BuildKernelScene()
        {
            var kernel = new GameObject("uFrameKernel");
            kernel.AddComponent<uFrameKernel>();
            var loaders = Scenes.Child(kernel, "SystemLoaders");
            foreach (var t in SystemLoaders) Scenes.Child(loaders, t.Name).AddComponent(t);
            var services = Scenes.Child(kernel, "Services");
            foreach (var t in Services) Scenes.Child(services, t.Name).AddComponent(t);

            // The sound service's mixer asset and its snapshots, as the kernel scene assigns them (the engine has no
            // mixer asset: a blank one answers the groups and snapshots asked for).
            var sound = kernel.GetComponentInChildren<GameSoundService>();
            sound.mixer = Resources.Load<AudioMixer>("AudioMixer");
            sound.defaultSnapshot = sound.mixer.FindSnapshot("Default");
            sound.muteSnapshot = sound.mixer.FindSnapshot("Mute");
            sound.onUISnapshot = sound.mixer.FindSnapshot("OnUI");

            // The views of the game-wide view models (MMTools finds them by type).
            new GameObject("GameManager").AddComponent<GameManagerView>();
            new GameObject("ConversationManager").AddComponent<ConversationManagerView>();

            // The cameras: found by tag (MainCamera: Camera.main; UICamera: the canvases' world camera). Their views
            // and view components sit on the camera, as the views' EnsureComponent getters expect.
            var mainCamera = new GameObject("Main Camera");
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>().orthographic = true;   // the game's 2-D camera (it sizes orthographicSize)
            mainCamera.AddComponent<AudioListener>();                // the player view turns it off while it is enabled
            mainCamera.AddComponent<CameraAspectUtility>();          // pillar-boxes screens wider than 2:1
            var cameraManager = mainCamera.AddComponent<CameraManagerView>();
            Scenes.SetField(cameraManager, "_CameraMoveControllerVC", mainCamera.AddComponent<CameraMoveControllerVC>());
            Scenes.SetField(cameraManager, "_CameraFxControllerVC", mainCamera.AddComponent<CameraFxControllerVC>());
            var uiCamera = new GameObject("UICamera");
            uiCamera.tag = "UICamera";
            uiCamera.AddComponent<Camera>().orthographic = true;   // the UI camera maps screen points to the UI plane (ScreenToWorldPoint)
            uiCamera.AddComponent<CameraAspectUtility>();
            var uiCameraManager = uiCamera.AddComponent<UICameraManagerView>();
            Scenes.SetField(uiCameraManager, "_UICameraFxControllerVC", uiCamera.AddComponent<UICameraFxControllerVC>());

            foreach (var root in SceneManager.GetSceneByName(KernelScene).GetRootGameObjects())
                UnityEngine.Object.DontDestroyOnLoad(root);
        }

        /// The Dialogue Manager (its database: Resources/Data/dialogue_database) with the game's dialogue UI. It sits in
        /// IntroScene, the first scene that asks for it (the intro sets its language on Awake, before the kernel
        /// loads), and keeps itself across scenes.
        public static void BuildDialogueManager()
        {
            var dialogueManager = new GameObject("Dialogue Manager");
            var controller = dialogueManager.AddComponent<DialogueSystemController>();
            var canvas = Scenes.Child(dialogueManager, "Canvas");
            canvas.AddComponent<Canvas>();
            var dialogueUI = Scenes.BuildDialogueUI(canvas);
            controller.displaySettings.dialogueUI = dialogueUI.gameObject;
            dialogueManager.AddComponent<ConversationCallback>();   // turns conversation start/end into game events
        }
    }
}

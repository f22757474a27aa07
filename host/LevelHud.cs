// Part of the scene table (Scenes.cs): the in-level UI on each level's GameUICanvas (the ads HUD, the hint board and the
// pause popup), and under IntroScene's DontDestroyObject, with the game-wide screens, the HUD with its pause and hint
// buttons (it outlives levels: it hides itself on a level-to-level move and sets its hint button up at the intro's data
// load) and the tutorial, which loads its pages at that load and opens from the settings as from the story. Each view
// holds the children it finds by path under its uiContainer, hidden until the view shows it; the buttons carry
// ButtonSoundActivator. The canvases fit the screen (AdaptiveCanvasScaleSetter), the level's is drawn by the UI camera
// (UICameraAssignInLevelScene).
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Welravia;

namespace Host
{
    public static class LevelHud
    {
        /// The level's UI, on its GameUICanvas (which already holds its 1280x720 scaler).
        public static void Build(GameObject gameUI)
        {
            gameUI.AddComponent<AdaptiveCanvasScaleSetter>();
            gameUI.AddComponent<UICameraAssignInLevelScene>();

            // The ads HUD: its container is its button (it shows itself unless all-in-one is owned).
            var ads = Scenes.Screen<AdsHUDView>(gameUI, "AdsHUD", out _);
            Scenes.SoundButton(ads.gameObject, "UIContainer");
            Scenes.Child<TextMeshProUGUI>(ads.uiContainer, "TextTime");
            Scenes.Child<TextMeshProUGUI>(Scenes.Child<Image>(ads.uiContainer, "ImageCost").gameObject, "Text");

            // The hint board: hidden (switched off) until a hint is bought; its toggle slides the board in and out.
            var hintUI = Scenes.Screen<HintUIView>(gameUI, "HintUI", out _);
            var showHide = Scenes.Child<UIElement>(hintUI.uiContainer, "HintBoardShowHide");
            showHide.startHidden = showHide.disableWhenHidden = true;
            var inOut = Scenes.Child<UIElement>(showHide.gameObject, "HintBoardInOut");
            inOut.startHidden = true;
            var background = Scenes.Child<Image>(inOut.gameObject, "ImageBackground").gameObject;
            Scenes.Child<TextMeshProUGUI>(background, "TextHint");
            var toggle = Scenes.Child<Toggle>(background, "ToggleHint");
            toggle.gameObject.AddComponent<UIToggle>();
            toggle.onValueChanged.AddListener(on => { if (on) inOut.Show(); else inOut.Hide(); });

            // The pause popup (HUD pause button, Back and Home keys): the current quest and level, and its close button.
            var pauseUI = Scenes.Screen<PauseUIView>(gameUI, "PauseUI", out _);
            foreach (var text in new[] { "Text", "TextQuestName", "TextLevelName" })
                Scenes.Child<TextMeshProUGUI>(pauseUI.uiContainer, "Contents/QuestAndLevel/" + text);
            Scenes.SoundButton(pauseUI.uiContainer, "ButtonClose");
        }

        /// Under IntroScene's DontDestroyObject, each on a canvas of its own: the HUD and the tutorial pages.
        public static void BuildGameWide(GameObject dontDestroyObject)
        {
            var hudCanvas = GameWideCanvas(dontDestroyObject, "GameHUDCanvas");
            // The HUD: shown in Normal status, hidden by its animator in popups and events. The UI tutorial arrow points
            // at the hint button and fades in whenever the HUD shows.
            var hud = Scenes.Screen<GameHUDUIView>(hudCanvas, "GameHUDUI", out _);
            hud.gameObject.AddComponent<Animator>();
            var top = Scenes.Child(hud.uiContainer, "GameHUD/GroupTopUI");
            hud.gameObject.AddComponent<AnimatorShowHide>().target = top.transform.parent.gameObject;
            var hint = Scenes.SoundButton(top, "ButtonHint");
            var pause = Scenes.SoundButton(top, "ButtonPause");
            Scenes.Child<Image>(pause.gameObject, "ImageNotice");
            Scenes.Child<TextMeshProUGUI>(pause.gameObject, "TextName");
            var arrow = Scenes.Child<Image>(hint.gameObject, "TutorialArrow");
            arrow.color = new Color(1, 1, 1, 0);
            arrow.gameObject.AddComponent<TutorialArrowForUI>();

            // The tutorial pages (OpenTutorialCommand): a page circle and an image slot per tutorial of the data, title,
            // description, the page buttons and Close.
            var canvas = GameWideCanvas(dontDestroyObject, "TutorialCanvas");
            var tutorial = Scenes.Screen<TutorialUIView>(canvas, "TutorialUI", out _);
            var container = tutorial.uiContainer;
            for (int i = 1; i <= 3; i++)
            {
                Scenes.Child<Image>(container, "PageCircles/Image" + i);
                Scenes.Child<Image>(container, "ImageContainer/Item" + i + "/ImageContent");
            }
            Scenes.Child<TextMeshProUGUI>(container, "PanelHeader/TextTitle");
            Scenes.Child<TextMeshProUGUI>(container, "TextDescription");
            foreach (var name in new[] { "ButtonClose", "ButtonLeftPage", "ButtonRightPage" }) Scenes.SoundButton(container, name);
        }

        static GameObject GameWideCanvas(GameObject parent, string name)
        {
            var canvas = Scenes.Child(parent, name);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
            canvas.AddComponent<AdaptiveCanvasScaleSetter>();
            return canvas;
        }

        /// Stands in for the clips of a view's animator (the HUD's): the last trigger the view set, Show/ShowDirectly or
        /// Hide/HideDirectly, scales the target in or out of sight; here it switches the target on or off, so a hidden
        /// HUD takes no taps.
        public class AnimatorShowHide : MonoBehaviour
        {
            public GameObject target;
            Animator _animator;

            void Awake() { _animator = GetComponent<Animator>(); }

            void LateUpdate()
            {
                bool show = _animator.GetBool("Show") || _animator.GetBool("ShowDirectly");
                bool hide = _animator.GetBool("Hide") || _animator.GetBool("HideDirectly");
                if (show != hide && target.activeSelf != show) target.SetActive(show);
            }
        }
    }
}

// The game-wide screens, kept across scenes under IntroScene's DontDestroyObject: the menu bar (shown from the quest
// selection, the quest summary and the in-game pause, and leaving a level), the currency bar (shown from the main menu
// and the in-game hint board), the promotion banner, and what the menu bar opens, in a level as in the main menu:
// settings (with language, credits), achievements, the illustration gallery, the London journal, the character info
// and the story review. Each screen holds the children its view finds by path under its uiContainer, hidden until the
// view shows it; buttons and toggles carry the game's click-sound activators.
using System.Linq;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Welravia;

namespace Host
{
    public static class MenuScreens
    {
        /// The relation map's arrows "<subject>_<target>", one per target of each character record (GDE CharacterInfoItem).
        static readonly string[] RelationArrows = { "Erik_Raoul", "Erik_Daroga", "Raoul_Erik", "Daroga_Erik", "Angel_Erik" };
        /// Where the character tiles sit on the relation map (in PhantomCharacters order).
        static readonly Vector2[] TilePositions = { new Vector2(0, 0), new Vector2(300, 0), new Vector2(0, -200), new Vector2(-300, 0) };

        public static void Build(GameObject dontDestroyObject)
        {
            var canvas = Scenes.Child(dontDestroyObject, "Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);   // the story review reads it
            MenuBar(canvas);
            Screen<CurrencyUIView>(canvas, "CurrencyUI", "ButtonCurrencyUI:Button", "ButtonCurrencyUI/TextCurrency:TextMeshProUGUI");
            Screen<PromotionUIView>(canvas, "PromotionUI", "Root/ButtonBanner:Button", "Root/PromotionTimeRemaining/Text:TextMeshProUGUI");
            Settings(canvas);
            var toggles = "PnlBackground/ToggleGroupLanguage/";
            var language = Screen<BaseLanguageUIView>(canvas, "BaseLanguageUI", "PnlBackground/TextTitle:TextMeshProUGUI", "PnlBackground/BtnClose:Button",
                toggles + "ToggleKorean:Toggle", toggles + "ToggleEnglish:Toggle", toggles + "ToggleJapanese:Toggle", toggles + "ToggleGerman:Toggle",
                toggles + "ToggleFrench:Toggle");
            GroupToggles(language.uiContainer.transform.Find(toggles));
            Screen<BaseCreditUIView>(canvas, "BaseCreditUI", "ScrollPanel/PnlCreditMenu/Info/TextVersion:TextMeshProUGUI",
                "ScrollPanel/PnlCreditMenu/Member/Support", "ButtonClose:Button");
            Achievements(canvas);
            Gallery(canvas);
            Screen<LondonJournalUIView>(canvas, "LondonJournalUI");
            CharacterInfo(canvas);
            StoryReview(canvas);
            AddSoundActivators(canvas);
        }

        /// The menu bar: its Doozy elements (shown/hidden, slid in/out), the toggle button, the screen buttons with their
        /// labels and "new" badges. Its container stays active (the view keeps the bar's view model active and hides the bar
        /// through its canvas group and show/hide element, which switches the hidden bar off).
        static void MenuBar(GameObject canvas)
        {
            const string bar = "GroupBottomUI/BottomMenuInOut/";
            var view = Screen<MenuBarUIView>(canvas, "MenuBarUI", "GroupBottomUI:CanvasGroup", bar + "ButtonBottomMenu:Button", bar + "ImageBackground/LeftButtonGroup:Image");
            var container = view.uiContainer;
            Scenes.Child<UIElement>(container, "GroupBottomUI").disableWhenHidden = true;
            Scenes.Child<UIElement>(container, bar.TrimEnd('/'));
            foreach (var name in new[] { "LeftButtonGroup/ButtonCharacterInfo", "LeftButtonGroup/ButtonStoryReview", "LeftButtonGroup/ButtonAchievement",
                "LeftButtonGroup/ButtonIllustGallery", "RightButtonGroup/ButtonSettings", "RightButtonGroup/ButtonMainMenu", "RightButtonGroup/ButtonShop" })
            {
                var button = Scenes.Child<Button>(container, bar + "ImageBackground/" + name).gameObject;
                Scenes.Child<TextMeshProUGUI>(button, "TextName");
                if (name.StartsWith("Left")) Scenes.Child(button, "ImageNotice").SetActive(false);
            }
            container.SetActive(true);
        }

        /// Settings: its buttons and texts, and the volume sliders and enable toggles wired to its setters; its mixer is the
        /// sound service's (the kernel scene's GameSoundService loads the same asset).
        static void Settings(GameObject canvas)
        {
            const string contents = "PanelBackground/Contents/", left = contents + "Center/LeftGroupButton/";
            var view = Screen<SettingsUIView>(canvas, "SettingsUI", "ButtonClose:Button", "PanelBackground/ImageTitle/TextTitle:TextMeshProUGUI",
                contents + "TextVersion:TextMeshProUGUI", left + "ButtonLanguage:Button", left + "ButtonLanguage/Text:TextMeshProUGUI",
                left + "ButtonCloudService:Button", left + "ButtonCloudService/Text:TextMeshProUGUI", left + "ButtonTutorial:Button", left + "ButtonReset:Button",
                contents + "PolicyAndTerms/ButtonPolicy:Button", contents + "PolicyAndTerms/ButtonPolicy/Text:TextMeshProUGUI",
                contents + "PolicyAndTerms/ButtonTerms:Button", contents + "PolicyAndTerms/ButtonTerms/Text:TextMeshProUGUI",
                contents + "Center/RightGroupButton/ButtonCredit:Button", contents + "Center/RightGroupButton/ButtonCredit/Text:TextMeshProUGUI",
                contents + "SNS/ButtonFacebook:Button", contents + "SNS/ButtonNavercafe:Button", contents + "SNS/ButtonTwitter:Button",
                contents + "SNS/ButtonInstagram:Button", "PanelBackground/ButtonDevelopPage:Button", "PanelBackground/ButtonReview:Button");
            view.mixer = Resources.Load<UnityEngine.Audio.AudioMixer>("AudioMixer");   // the mixer asset the sound service holds too
            // The sliders start full, as the mixer does, so that a saved volume (0 too) moves them; the toggles start on.
            var bgm = Scenes.Child<Slider>(view.uiContainer, contents + "SoundSetting/BGM/Slider");
            var sfx = Scenes.Child<Slider>(view.uiContainer, contents + "SoundSetting/SFX/Slider");
            bgm.value = sfx.value = 1f;
            bgm.onValueChanged.AddListener(view.SetVolumeBGM);
            sfx.onValueChanged.AddListener(view.SetVolumeSFX);
            var bgmOn = Scenes.Child<Toggle>(view.uiContainer, contents + "SoundSetting/BGM/Toggle");
            var sfxOn = Scenes.Child<Toggle>(view.uiContainer, contents + "SoundSetting/SFX/Toggle");
            bgmOn.isOn = sfxOn.isOn = true;
            bgmOn.onValueChanged.AddListener(view.SetEnableBGM);
            sfxOn.onValueChanged.AddListener(view.SetEnableSFX);
            // The reset button's label is the one the view leaves alone: it localizes itself.
            var reset = Scenes.Child<TextMeshProUGUI>(view.uiContainer, left + "ButtonReset/Text").gameObject.AddComponent<TextLocalizer>();
            reset.localizedTextKey = "Local_DataReset";
            reset.textLocalStyles = new TextLocalStyle[0];
        }

        /// Achievements: one button per item order (0..2, the data's orders, which the view takes as child indexes; each
        /// opens its item's popup), the popup, the switch toggle.
        static void Achievements(GameObject canvas)
        {
            var view = Screen<AchievementUIView>(canvas, "AchievementUI", "ImageIllust/ImageHeader/TextHeader:TextMeshProUGUI", "ButtonClose:Button",
                "ToggleSwitch:Toggle", "PnlPopup/PnlBoard/ButtonClosePopup:Button", "PnlPopup/PnlBoard/TextAchievementTitle:TextMeshProUGUI",
                "PnlPopup/PnlBoard/TextDescription:TextMeshProUGUI");
            for (int i = 0; i < 3; i++)
            {
                var button = Scenes.Child<Button>(view.uiContainer, "ImageIllust/Buttons/Button" + i);
                button.gameObject.AddComponent<CanvasGroup>();
                Scenes.Child<TextMeshProUGUI>(button.gameObject, "Title");
                Scenes.Child(button.gameObject, "ImageNotice");
                int order = i;
                button.onClick.AddListener(() => view.ShowPopup(order));
            }
            view.uiContainer.transform.Find("PnlPopup").gameObject.SetActive(false);
        }

        /// The gallery: one thumbnail slot a page, the type toggles (grouped), paging, and the full-screen popup beside the
        /// container (hidden until an illustration opens).
        static void Gallery(GameObject canvas)
        {
            const string slot = "Center/IllustList/Item0/";
            var view = Screen<IllustGalleryUIView>(canvas, "IllustGalleryUI", "Center/IllustList/Item0:CanvasGroup:Image:Button",
                slot + "PanelTitle/TextName:TextMeshProUGUI", slot + "ImageBackground:Image", slot + "ImageStoryLock:Image", slot + "PanelShopLock:Image",
                slot + "PanelShopLock/PnlCost/TextCost:TextMeshProUGUI", slot + "PanelComingSoon", "Center/ButtonLeft:Button", "Center/ButtonRight:Button",
                "ButtonClose:Button", "Center/IllustTypeToggle:ToggleGroup", "Center/IllustTypeToggle/ToggleAchievement:Toggle",
                "Center/IllustTypeToggle/ToggleStory:Toggle", "Center/IllustTypeToggle/ToggleLevel:Toggle", "PageCircle/Circle0:Image", "PageCircle/Circle1:Image");
            GroupToggles(view.uiContainer.transform.Find("Center/IllustTypeToggle"));
            var popup = Scenes.Child(view.gameObject, "IllustPopup");
            Add(popup, "CloseButton:Button", "ImagePanel:Image", "PurchaseGuide", "CaptionPanel:UIElement", "CaptionPanel/Text:TextMeshProUGUI",
                "CaptionPanel/Button:Button", "CaptionPanel/Button/Image:Image");
            popup.SetActive(false);
        }

        /// The character info: its popup parts, two target toggles, a tile per character (its button, notification dot,
        /// name and minimap icon) and a relation arrow per pair the GDE character records relate (from the subject's tile
        /// to the target's), shown once the relation is unlocked.
        static void CharacterInfo(GameObject canvas)
        {
            const string center = "PnlPopup/Center/", desc = center + "Mask/Description/", targets = center + "Targets/Viewport/Contents";
            var view = Screen<CharacterInfoUIView>(canvas, "CharacterInfoUI", "ButtonClose:Button", center + "Mask/ImagePortrait:Image",
                center + "ImageTargetBackground:Image", center + "Targets/ButtonNext:Button", center + "Targets/ButtonPrev:Button", "PnlPopup/ButtonBack:Button",
                center + "RevertButton:Button", center + "RevertButton/Background/Thumbnail:Image", desc + "TextCharacterFullName:TextMeshProUGUI",
                desc + "TextHeader:TextMeshProUGUI", desc + "ScrollView/Viewport/Content/TextDescription:TextMeshProUGUI", center + "Mask/GradationUp",
                center + "Targets/Viewport:ScrollRect", targets + ":ToggleGroup");
            var container = view.uiContainer;
            for (int i = 0; i < 2; i++)
            {
                var toggle = Scenes.Child<Toggle>(container, targets + "/Target" + i);
                toggle.targetGraphic = toggle.gameObject.AddComponent<Image>();
                Add(toggle.gameObject, "ImageThumbnail:Image", "ImageNoti");
            }
            GroupToggles(container.transform.Find(targets)).allowSwitchOff = true;
            var tiles = Scenes.Child(container, "Characters");
            Scenes.SetField(view, "_CharacterCollectionParent", tiles.transform);
            foreach (PhantomCharacters name in System.Enum.GetValues(typeof(PhantomCharacters)))
            {
                var tile = Scenes.Child(tiles, name.ToString());
                ((RectTransform)tile.transform).anchoredPosition = TilePositions[(int)name];
                Add(tile, "Button:Button", "Button/Image:Image", "ImageNoti", "TextName:TextMeshProUGUI");
                var tileView = tile.AddComponent<CharacterInfoView>();
                tileView._Name = name;
                tileView.minimapThumbnail = Scenes.Child<Image>(tile, "Minimap");
            }
            foreach (var pair in RelationArrows)
            {
                var ends = pair.Split('_');
                var arrow = Scenes.Child<UIArrowRenderer>(container, "Arrows/" + pair).gameObject;
                arrow.SetActive(false);
                arrow.AddComponent<RelationArrow>().paths = ends.Select(end => (RectTransform)tiles.transform.Find(end)).ToArray();
            }
            // As the main menu's hidden screens: the container starts active, so the tiles wake and bind before the
            // intro's data load (which names them), then goes out of sight (HiddenScreenStart).
            container.SetActive(true);
            view.gameObject.AddComponent<HiddenScreenStart>().view = view;
        }

        /// The story review: chapter toggles 0..4, two quest toggles, the dialogue text with its entry indicator (17 nodes).
        static void StoryReview(GameObject canvas)
        {
            const string body = "PanelContents/PanelBody/", list = body + "PanelQuestElementList/ScrollRect", dialogue = body + "PanelDialogue/ScrollRect";
            var view = Screen<StoryReviewUIView>(canvas, "StoryReviewUI", "PanelContents/ToggleGroupChapter:ToggleGroup", list + ":ScrollRect",
                list + "/Viewport/Content:ToggleGroup", dialogue + ":ScrollRect", dialogue + "/Viewport/Content/TextDialogue:TextMeshProUGUI",
                dialogue + "/EntryIndicator/ButtonLeft:Button", dialogue + "/EntryIndicator/ButtonRight:Button");
            var container = view.uiContainer;
            for (int i = 0; i < 5; i++) Scenes.Child<Toggle>(container, "PanelContents/ToggleGroupChapter/Chapter" + i);
            for (int i = 0; i < 2; i++) Add(Scenes.Child<Toggle>(container, list + "/Viewport/Content/Quest" + i).gameObject, "TextName:TextMeshProUGUI");
            for (int i = 0; i < 17; i++) Add(container, dialogue + "/EntryIndicator/EntryNodes/Node" + i + ":Image", dialogue + "/EntryIndicator/EntryNodes/Node" + i + "/Focus");
            foreach (var path in new[] { list, dialogue })
            {
                var scroll = container.transform.Find(path).GetComponent<ScrollRect>();
                scroll.content = (RectTransform)scroll.transform.Find("Viewport/Content");
                scroll.viewport = (RectTransform)scroll.transform.Find("Viewport");
            }
            foreach (var group in container.GetComponentsInChildren<ToggleGroup>(true)) GroupToggles(group.transform);
            // The view picks the quest itself and clears the panel where none can be picked (a locked quest stays off).
            container.transform.Find(list + "/Viewport/Content").GetComponent<ToggleGroup>().allowSwitchOff = true;
        }

        // ---------------- helpers ----------------
        /// A screen: its view on an object under the canvas, with the children ("path", "path:Type:Type") under its
        /// uiContainer, which stays hidden until the view shows it.
        static T Screen<T>(GameObject canvas, string name, params string[] children) where T : BaseUIView
        {
            var go = Scenes.Child(canvas, name);
            var container = Scenes.Child(go, "UIContainer");
            Add(container, children);
            container.SetActive(false);
            var view = go.AddComponent<T>();
            view.uiContainer = container;
            return view;
        }

        /// The children at the paths ("path:Type:Type", the types from UnityEngine.UI, TMPro or DoozyUI).
        static void Add(GameObject parent, params string[] specs)
        {
            foreach (var spec in specs)
            {
                var parts = spec.Split(':');
                var child = Scenes.Child(parent, parts[0]);
                foreach (var typeName in parts.Skip(1))
                {
                    var type = new[] { typeof(Button).Namespace, typeof(TextMeshProUGUI).Namespace, typeof(UIElement).Namespace, typeof(CanvasGroup).Namespace }
                        .Select(ns => typeof(Button).Assembly.GetType(ns + "." + typeName)).First(t => t != null);
                    if (child.GetComponent(type) == null) child.AddComponent(type);
                }
            }
        }

        /// The toggles under the group object join its ToggleGroup, as the scene wires them.
        static ToggleGroup GroupToggles(Transform groupObject)
        {
            var group = groupObject.GetComponent<ToggleGroup>();
            if (group == null) group = groupObject.gameObject.AddComponent<ToggleGroup>();
            foreach (Transform child in groupObject)
            {
                var toggle = child.GetComponent<Toggle>();
                if (toggle != null) toggle.group = group;
            }
            return group;
        }

        /// Every button and toggle plays the click sound (ButtonSoundActivator/ToggleSoundActivator), through the canvas
        /// group and scroll view it sits in.
        public static void AddSoundActivators(GameObject root)
        {
            foreach (var button in root.GetComponentsInChildren<Button>(true))
            {
                var activator = button.gameObject.AddComponent<ButtonSoundActivator>();
                activator.canvasGroup = button.GetComponentInParent<CanvasGroup>(true);
                activator.scrollRect = button.GetComponentInParent<ScrollRect>(true);
            }
            foreach (var toggle in root.GetComponentsInChildren<Toggle>(true))
            {
                var activator = toggle.gameObject.AddComponent<ToggleSoundActivator>();
                activator.canvasGroup = toggle.GetComponentInParent<CanvasGroup>(true);
                activator.scrollRect = toggle.GetComponentInParent<ScrollRect>(true);
            }
        }
    }

    /// Stands in for the animator of a main-menu screen whose container the scene leaves active, so that the nodes under
    /// it wake and bind with the scene: its start state takes the screen out of sight once the view is bound, here by
    /// switching the container off (a hidden screen takes no taps), unless the view has shown the screen meanwhile.
    public class HiddenScreenStart : MonoBehaviour
    {
        public BaseUIView view;

        void LateUpdate()
        {
            if (!view.IsBound) return;
            if (!view.BaseUI.IsActive) view.uiContainer.SetActive(false);
            Destroy(this);
        }
    }
}

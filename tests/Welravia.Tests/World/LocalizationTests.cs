/*
 * Checks text localization: ResourceManager lookups follow Localization.Language. TextLocalizer
 * and TextLocalizerByPlatform set a label when they wake and again on each LanguageChangedEvent.
 * TextWrapper copies legacy Text settings onto a TextMeshPro label, and an open main menu relabels
 * itself. Each test sets Localization.Language directly and then publishes the event. The language
 * read when the test instance is built is written back in Dispose, so one test's language does not
 * carry into the next.
 */
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class LocalizationTests : ScreenTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this holds the language in effect before
        /// that test ran.
        /// </summary>
        readonly string language = Localization.Language;

        public override void Dispose()
        {
            // Restored before the base cleanup runs.
            Localization.Language = language;
            base.Dispose();
        }

        // A label object that is built inactive, so the localizer's Awake runs once it is set up and activated.
        static GameObject InactiveLabel(out TextMeshProUGUI label)
        {
            var go = new GameObject("Label");
            // Unity defers Awake for components added to an inactive GameObject until it is
            // activated, so callers can set the components' fields first.
            go.SetActive(false);
            label = go.AddComponent<TextMeshProUGUI>();
            return go;
        }

        [Fact]
        public void LocalizedTextFollowsTheCurrentLanguageAndAnUnknownCodeGivesNull()
        {
            Localization.Language = "de";
            Assert.Equal("[de] Cancel", ResourceManager.GetLocalizedText("Local_Cancel"));
            Localization.Language = "en";
            Assert.Equal("Cancel", ResourceManager.GetLocalizedText("Local_Cancel"));
            Localization.Language = "xx";
            // An unknown language code yields null, not the English text.
            Assert.Null(ResourceManager.GetLocalizedText("Local_Cancel"));
        }

        [Fact]
        public void TextLocalizerSetsTheLabelOnAwakeAndAgainWithItsStyleWhenTheLanguageChanges()
        {
            ToQuestSelection();
            Localization.Language = "en";
            // Settings' reset button label, which wakes when Settings first shows; given a French style as the
            // inspector would (the host's label holds none).
            var settings = Object.FindObjectOfType<SettingsUIView>();
            var label = Find<TextMeshProUGUI>(settings, "PanelBackground/Contents/Center/LeftGroupButton/ButtonReset/Text");
            var localizer = label.GetComponent<TextLocalizer>();
            // Only a fr entry is given, so under en the font size must stay as it was.
            localizer.textLocalStyles = new[] { new TextLocalStyle { language = TextLocalStyle.Language.fr, fontSize = 40 } };
            var size = label.fontSize;
            // Showing Settings wakes the localizer, which fills the label.
            Tap(MenuBar + "RightButtonGroup/ButtonSettings");
            Assert.Equal("Data Reset", label.text);
            Assert.Equal(size, label.fontSize);              // no style for "en"

            Localization.Language = "fr";
            // The label is checked right after Publish, so the localizer updates during the
            // publish call.
            Publish(new LanguageChangedEvent { Language = "fr" });
            Assert.Equal("[fr] Data Reset", label.text);
            Assert.Equal(40f, label.fontSize);

            // Unity destroys the component at the end of the frame, hence the tick before the next
            // publish.
            Object.Destroy(localizer);                       // the subscription goes with the component
            Engine.Tick(Host.Boot.FrameTime);
            Localization.Language = "de";
            Publish(new LanguageChangedEvent { Language = "de" });
            // With the localizer gone, the label keeps its French text.
            Assert.Equal("[fr] Data Reset", label.text);
        }

        [Fact]
        public void TextLocalizerByPlatformUsesTheFirstEntryForThisPlatform()
        {
            Localization.Language = "en";
            var go = InactiveLabel(out var label);
            // Entries are matched against the running platform in order. The Android entry is
            // skipped here; the second entry is the first match, so its key is used and the third
            // entry's literal never is.
            go.AddComponent<TextLocalizerByPlatform>().localizedTexts = new[]
            {
                new LocalizedText { platform = RuntimePlatform.Android, localizedText = "Tap" },
                new LocalizedText { platform = Application.platform, localizedTextKey = "Local_Cancel" },
                new LocalizedText { platform = Application.platform, localizedText = "never used" },
            };
            // Activation runs the deferred Awake, which writes the label.
            go.SetActive(true);
            Assert.Equal("Cancel", label.text);

            Localization.Language = "jp";
            Publish(new LanguageChangedEvent { Language = "jp" });
            // The matched entry is keyed, so a language change looks the key up again.
            Assert.Equal("[jp] Cancel", label.text);
        }

        [Fact]
        public void TextWrapperCopiesALegacyTextOntoATextMeshProLabel()
        {
            var text = new GameObject("Old").AddComponent<Text>();
            text.text = "Hello";
            text.fontSize = 31;
            text.fontStyle = FontStyle.BoldAndItalic;
            text.alignment = TextAnchor.MiddleRight;
            text.horizontalOverflow = HorizontalWrapMode.Wrap;
            text.resizeTextForBestFit = true;
            text.resizeTextMinSize = 10;
            text.resizeTextMaxSize = 50;
            text.color = Color.red;
            text.rectTransform.sizeDelta = new Vector2(300, 80);

            var tmp = new GameObject("New").AddComponent<TextMeshProUGUI>();
            // Wrapping is switched off first, so finding it on afterwards proves it was copied
            // from HorizontalWrapMode.Wrap.
            tmp.enableWordWrapping = false;
            new TextWrapper(text).ProcessTMPro(tmp);

            Assert.Equal("Hello", tmp.text);
            Assert.Equal(31f, tmp.fontSize);
            // BoldAndItalic becomes the combination of the Bold and Italic flags.
            Assert.Equal(FontStyles.Bold | FontStyles.Italic, tmp.fontStyle);
            Assert.Equal(TextAlignmentOptions.Right, tmp.alignment);
            Assert.True(tmp.enableWordWrapping);
            Assert.True(tmp.enableAutoSizing);
            Assert.Equal(10f, tmp.fontSizeMin);
            Assert.Equal(50f, tmp.fontSizeMax);
            Assert.Equal(Color.red, tmp.color);
            Assert.Equal(new Vector2(300, 80), tmp.rectTransform.sizeDelta);
        }

        [Fact]
        public void AnOpenScreenReReadsItsLabelsWhenTheLanguageChanges()
        {
            Localization.Language = "en";
            PlayToMainMenu();
            TextMeshProUGUI label = null;
            // The menu scene loads over several frames, so this polls; the assignment inside the
            // lambda keeps the last label found.
            Assert.True(RunUntil(() => (label = FindLabel("TextTapToStart")) != null && label.text == "Tap To Start", 20f));

            Localization.Language = "kr";
            Publish(new LanguageChangedEvent { Language = "kr" });
            Assert.Equal("[kr] Tap To Start", label.text);
        }

        /// <summary>
        /// Searches only MainMenuScene, inactive objects included, and returns the first label with
        /// that name; null if the scene is not loaded or nothing matches.
        /// </summary>
        static TextMeshProUGUI FindLabel(string name)
        {
            var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName("MainMenuScene");
            if (!scene.isLoaded) return null;
            foreach (var root in scene.GetRootGameObjects())
                foreach (var t in root.GetComponentsInChildren<TextMeshProUGUI>(true))
                    if (t.name == name) return t;
            return null;
        }
    }
}

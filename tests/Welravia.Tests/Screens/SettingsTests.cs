/*
 * Exercises the settings popup opened from the quest selection's menu bar, and the language chosen
 * at startup. The tests check the mixer, GDE storage, opened URLs and published commands and
 * events. SettingsTests boots through ScreenTest, opens the popup with OpenSettings and taps paths
 * below its uiContainer; some tests reboot in the same data folder to see what survives a restart.
 * StartupLanguageTests skips the constructor boot, so each Reboot is a start with a chosen device
 * language, and it puts Application.systemLanguage back afterwards.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class SettingsTests : ScreenTest
    {
        /// <summary>
        /// Prefixes for paths under the settings view's uiContainer, where Find and Tap resolve any
        /// path without a leading "/".
        /// </summary>
        const string Contents = "PanelBackground/Contents/";
        const string Left = Contents + "Center/LeftGroupButton/";

        /// <summary>
        /// Each call replays the main menu and chapter 0 through ToQuestSelection before tapping
        /// the settings button.
        /// </summary>
        static SettingsUIView OpenSettings() { return OpenFromMenuBar<SettingsUIView>("RightButtonGroup/ButtonSettings"); }

        static void Click(BaseUIView view, string path) { Tap(view, path); }

        /// <summary>
        /// AudioMixer.GetFloat returns false for a parameter the mixer does not expose, so a wrong
        /// parameter name fails the assert instead of yielding a default.
        /// </summary>
        static float Mixer(SettingsUIView view, string param) { float v; Assert.True(view.mixer.GetFloat(param, out v)); return v; }

        // The settings command shows the popup with the version and localised labels and hides the currency
        // bar; closing shows the currency bar again.
        [Fact]
        public void OpenShowsVersionAndLabelsAndCloseRestoresTheCurrencyBar()
        {
            var view = OpenSettings();
            // The currency bar's uiContainer is taken while the popup is open, so the same object
            // can be seen hidden now and shown again after closing.
            var currency = Object.FindObjectOfType<CurrencyUIView>().uiContainer;
            Assert.False(currency.activeSelf);
            Assert.Equal("v3.0.0", Find<TextMeshProUGUI>(view, Contents + "TextVersion").text);
            Assert.Equal("Setting", Find<TextMeshProUGUI>(view, "PanelBackground/ImageTitle/TextTitle").text);
            // Compared with the localized lookup rather than a literal, so the check holds for
            // whatever text the resource table has for the current language.
            Assert.Equal(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_CloudService),
                Find<TextMeshProUGUI>(view, Left + "ButtonCloudService/Text").text);

            Click(view, "ButtonClose");
            Assert.False(view.uiContainer.activeSelf);
            Assert.True(currency.activeSelf);
        }

        // Volume v sets the mixer to -80 + 80 * v^(1/4) dB (clamped to 0..10) and is kept in GDE; the
        // enable toggles set 1 or 0 and lock the slider; a new settings screen seeds its sliders, and so the mixer, from GDE.
        [Fact]
        public void VolumeFollowsTheCurveIsStoredAndSeedsTheSliders()
        {
            var view = OpenSettings();
            var bgm = Find<Slider>(view, Contents + "SoundSetting/BGM/Slider");

            // Worked: 1^(1/4) = 1, so -80 + 80 = 0 dB.
            bgm.value = 1f;
            Assert.Equal(0f, Mixer(view, "BGMSettingParam"), 3);
            bgm.value = 0.5f;
            // Worked: 0.5^(1/4) ≈ 0.841, so -80 + 67.3 ≈ -12.7 dB; precision 3 compares to three
            // decimals.
            Assert.Equal(-80f + 80f * Mathf.Sqrt(Mathf.Sqrt(0.5f)), Mixer(view, "BGMSettingParam"), 3);
            Assert.Equal(0.5f, GDEDataManager.GetFloat("SoundSettings", "BGMVolume", -1f));

            // The view and the sound service must hold the same mixer, or the values read here
            // would not reach the audio.
            Assert.Same(Object.FindObjectOfType<GameSoundService>().mixer, view.mixer);
            // 20 is clamped to 10 before the curve: 10^(1/4) ≈ 1.778 gives about 62.3; below, -3
            // is clamped to 0 and gives -80.
            view.SetVolumeSFX(20f);
            Assert.Equal(-80f + 80f * Mathf.Sqrt(Mathf.Sqrt(10f)), Mixer(view, "SFXSettingParam"), 3);
            view.SetVolumeSFX(-3f);
            Assert.Equal(-80f, Mixer(view, "SFXSettingParam"), 3);

            Click(view, Contents + "SoundSetting/SFX/Toggle");              // off, then on: full
            Click(view, Contents + "SoundSetting/SFX/Toggle");
            Assert.Equal(0f, Mixer(view, "SFXSettingParam"), 3);
            Click(view, Contents + "SoundSetting/BGM/Toggle");              // off: muted
            Assert.Equal(-80f, Mixer(view, "BGMSettingParam"), 3);
            // Turning the channel off locks the slider and stores 0 in GDE, not the slider's last
            // value.
            Assert.False(bgm.interactable);
            Assert.Equal(0f, GDEDataManager.GetFloat("SoundSettings", "BGMVolume", -1f));

            // Slider values set from code are not blocked by the locked slider, so a new screen
            // seeds from these stored values.
            bgm.value = 0.25f;
            Find<Slider>(view, Contents + "SoundSetting/SFX/Slider").value = 0f;
            // Reboot starts again in the same data folder, so only what was stored reaches the new
            // screen.
            Reboot();
            view = OpenSettings();
            Assert.Equal(0.25f, Find<Slider>(view, Contents + "SoundSetting/BGM/Slider").value);
            Assert.Equal(0f, Find<Slider>(view, Contents + "SoundSetting/SFX/Slider").value);
            Assert.Equal(-80f, Mixer(view, "SFXSettingParam"), 3);         // a saved 0 mutes the mixer again
        }

        // Policy and terms open the page of the current language; review opens the store page of the
        // platform and records that the player rated the app.
        [Fact]
        public void ExternalPagesFollowLanguageAndPlatform()
        {
            var view = OpenSettings();
            // Application.platform is changed below and restored in finally, so a failing assert
            // does not leave Android set for later tests.
            var platform = Application.platform;
            try
            {
                // Each click runs under the language set just before it, and the expected list
                // pairs URLs by index, so the order of clicks matters.
                Localization.Language = "kr";
                Click(view, Contents + "PolicyAndTerms/ButtonPolicy");
                Click(view, Contents + "PolicyAndTerms/ButtonTerms");
                Localization.Language = "en";
                Click(view, Contents + "PolicyAndTerms/ButtonPolicy");
                Click(view, Contents + "SNS/ButtonFacebook");
                // These are fragments, not whole URLs: each is checked with Contains against the
                // URL opened at the same index.
                var expected = new[] { "privacy-policy-kor", "terms-of-service-kor", "privacy-policy-eng", "facebook.com" };
                Assert.Equal(expected.Length, Application.OpenedURLs.Count);
                for (int i = 0; i < expected.Length; i++) Assert.Contains(expected[i], Application.OpenedURLs[i]);

                // Cleared so that Assert.Single sees only the review click's URL.
                Application.OpenedURLs.Clear();
                Application.platform = RuntimePlatform.Android;
                Click(view, "PanelBackground/ButtonReview");
                Assert.StartsWith("market://", Assert.Single(Application.OpenedURLs));
                // Read through a new GDE wrapper, so the flag is checked in the stored user info.
                Assert.True(new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable).didRateApp);
            }
            finally { Application.platform = platform; }
        }

        // Reset asks first; confirming resets and reloads all data, then notifies that the reset is done.
        [Fact]
        public void ResetAsksThenResetsReloadsAndNotifies()
        {
            var view = OpenSettings();
            // The recorders are created before the click, so they hold only what the reset flow
            // publishes from here on.
            var modals = Record<ShowModalPopupCommand>();
            var resets = Record<ResetAllDataEvent>();
            var loads = Record<LoadAllDataEvent>();
            var notes = Record<ShowPredefinedPopupCommand>();
            // A non-zero ending count gives the reset something it visibly clears by the end of
            // the test.
            new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount = 1;

            // The first click only asks: one modal and no reset yet.
            Click(view, Left + "ButtonReset");
            var modal = Assert.Single(modals);
            Assert.Empty(resets);
            Assert.Equal(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_DataReset), modal.Header);

            TapModalButton(1);                // the modal's "Reset" button
            // The test expects two reset events and two load events from one confirm.
            Assert.Equal(2, resets.Count);
            Assert.Equal(2, loads.Count);
            // Re-read from GDE: the reset brought the ending count from 1 back to 0.
            Assert.Equal(0, new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount);
            var note = Assert.Single(notes);
            Assert.Equal(PredefinedPopupType.Notification, note.PredefinedPopupType);
            Assert.Equal(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_SystemMessage_AllDataResetDone), note.Description);
        }

        // The Tutorial button opens the interaction tutorial's page.
        [Fact]
        public void TutorialButtonOpensTheInteractionTutorial()
        {
            var view = OpenSettings();
            var tutorials = Record<OpenTutorialCommand>();
            Click(view, Left + "ButtonTutorial");
            // The single recorded command names the category, and the opened tutorial view shows
            // it as its title.
            Assert.Equal("Interaction", Assert.Single(tutorials).Category);
            var tutorial = Object.FindObjectOfType<TutorialUIView>();
            Assert.True(tutorial.uiContainer.activeInHierarchy);
            Assert.Equal("Interaction", Find<TextMeshProUGUI>(tutorial, "PanelHeader/TextTitle").text);
        }

        // The language screen pre-selects the current language; another choice sets the language, stores
        // it in GDE and announces it, and the open settings screen re-localises; the current one changes nothing.
        [Fact]
        public void ChoosingALanguageStoresAndAnnouncesIt()
        {
            var settings = OpenSettings();
            // The language view already exists before the click; the click only shows its
            // uiContainer.
            var view = Object.FindObjectOfType<BaseLanguageUIView>();
            var changes = Record<LanguageChangedEvent>();
            // Precondition: the game starts in English, so choosing French is a change.
            Assert.Equal("en", Localization.Language);

            Click(settings, Left + "ButtonLanguage");
            Assert.True(view.uiContainer.activeSelf);
            Assert.True(Find<Toggle>(view, "PnlBackground/ToggleGroupLanguage/ToggleEnglish").isOn);
            Assert.Empty(changes);

            Click(view, "PnlBackground/ToggleGroupLanguage/ToggleFrench");
            Assert.Equal("fr", Localization.Language);
            Assert.Equal("fr", new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable).Language);
            Assert.Equal("fr", Assert.Single(changes).Language);
            // The settings title, which is already open, picks up the new language without being
            // reopened.
            Assert.Equal("[fr] Setting", Find<TextMeshProUGUI>(settings, "PanelBackground/ImageTitle/TextTitle").text);

            // The toggles form a group, so choosing French turns English off.
            Assert.False(Find<Toggle>(view, "PnlBackground/ToggleGroupLanguage/ToggleEnglish").isOn);
            Click(view, "PnlBackground/ToggleGroupLanguage/ToggleFrench");          // the current one
            // Still one event, because choosing the current language again publishes nothing.
            Assert.Single(changes);
            Click(view, "PnlBackground/BtnClose");
            Assert.False(view.uiContainer.activeSelf);
        }
    }

    public class StartupLanguageTests : ScreenTest
    {
        /// <summary>
        /// Passing false skips the boot in the constructor, so each Reboot in the test is a start
        /// with the device language set just before it.
        /// </summary>
        public StartupLanguageTests() : base(false) { }

        // The first start takes the device language (unknown ones give English) and saves it;
        // later starts keep the saved one; a language stored in GDE wins; localized text follows the language.
        [Fact]
        public void StartupLanguageComesFromGdeThenSavedThenDevice()
        {
            var device = Application.systemLanguage;
            try
            {
                Application.systemLanguage = SystemLanguage.German;
                Reboot();
                Assert.Equal("de", Localization.Language);
                // The first start saves the language in ObscuredPrefs under "Key_Language".
                Assert.Equal("de", ObscuredPrefs.GetString("Key_Language"));
                Assert.Equal("[de] Setting", ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Setting));

                Application.systemLanguage = SystemLanguage.French;
                Reboot();
                // The saved pref wins over the new device language.
                Assert.Equal("de", Localization.Language);

                new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable).Language = "kr";
                // Saved explicitly so that the reboot reads the GDE language from the data folder.
                GDEDataManager.Save();
                Reboot();
                Assert.Equal("kr", Localization.Language);
                Assert.Equal("[kr] Setting", ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Setting));

                // With the pref gone and Spanish as the device language, the test expects English
                // and the unprefixed title.
                ObscuredPrefs.DeleteAll();
                Application.systemLanguage = SystemLanguage.Spanish;
                Reboot();
                Assert.Equal("en", Localization.Language);
                Assert.Equal("Setting", ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Setting));
            }
            finally { Application.systemLanguage = device; }
        }
    }
}

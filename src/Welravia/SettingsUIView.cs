/*
 * Runs the settings panel. Awake caches buttons, labels and the two volume sliders by fixed
 * hierarchy paths, and Bind wires each button to a handler that either opens an external page or
 * publishes a command for another UI. Initialize fills the localized labels and loads the stored
 * volumes into the sliders. SetVolumeBGM and SetVolumeSFX write both the audio mixer and the
 * GameDataEditor store under the SoundSettings key, and that store is saved when the panel becomes
 * inactive. Opening and closing the panel hide and restore the currency UI, and a language change
 * refreshes the localized labels.
 */
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Welravia
{
    using System;
    using TMPro;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.Views;
    using uFrame.Kernel;
    using UniRx;
	
	// ReSharper disable once InconsistentNaming
    public class SettingsUIView : SettingsUIViewBase 
    {
	    
		/// <summary>
		/// SetVolumeBGM and SetVolumeSFX write these item and field names, and
		/// SetGDESoundSettingsToMixer reads them. Renaming only one side makes the stored volume
		/// unreachable, and the read then falls back to its default of 1.0.
		/// </summary>
		private const string _GDE_SOUND_SETTING_KEY = "SoundSettings";
		private const string _GDE_BGM_VOLUME_FIELD = "BGMVolume";
		private const string _GDE_SFX_VOLUME_FIELD = "SFXVolume";
		
		/// <summary>
		/// These are the mixer parameter names passed to SetMixerParameter. They must match
		/// parameters exposed on the assigned mixer, or AudioMixer.SetFloat returns false and the
		/// error branch runs.
		/// </summary>
		private const string _MIXER_PARAM_BGM_VOLUME = "BGMSettingParam";
		private const string _MIXER_PARAM_SFX_VOLUME = "SFXSettingParam";
		
		/// <summary>
		/// This must be set before any volume setter runs, since SetMixerParameter calls SetFloat
		/// on it every time.
		/// </summary>
		public AudioMixer mixer;

		/// <summary>
		/// Initialize fills these sliders from stored values, and SetEnableBGM and SetEnableSFX
		/// lock or unlock them.
		/// </summary>
		private Slider _bgmSlider; 
		private Slider _sfxSlider;

		private Button _closeButton;
		private TextMeshProUGUI _headerText;
		
		private TextMeshProUGUI _versionText;
		
		private Button _languageButton;
		private TextMeshProUGUI _languageText;

		private Button _cloudServiceButton;
		private TextMeshProUGUI _cloudServiceText;

		private Button _resetButton;
		private Button _tutorialButton;

		private Button _policyButton;
		private TextMeshProUGUI _policyText;

		private Button _termsOfButton;
		private TextMeshProUGUI _termsOfServiceText;
		
		private Button _creditButton;
		private TextMeshProUGUI _creditText;
		
		//SNS

		private Button _facebookButton;
		private Button _naverButton;
		private Button _twitterButton;
		private Button _instagramButton;

		private Button _developPageButton;
		private Button _reviewButton;
		
		protected override void Awake() {
			base.Awake();
			// Every lookup below uses a fixed child path under uiContainer. If the prefab
			// hierarchy is renamed, Transform.Find returns null and the chained GetComponent
			// throws, so the paths and the prefab must change together.
			_closeButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();
			_headerText = uiContainer.transform.Find("PanelBackground/ImageTitle/TextTitle").GetComponent<TextMeshProUGUI>();
			Transform contents = uiContainer.transform.Find("PanelBackground/Contents");
			
			_versionText = contents.Find("TextVersion").GetComponent<TextMeshProUGUI>();
			// The version string is set only here, once, and LocalizeUI never touches it.
			_versionText.text = $"v{MMTools.GetGameVersion()}";
			
			_languageButton = contents.Find("Center/LeftGroupButton/ButtonLanguage").GetComponent<Button>();
			_languageText = _languageButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
			
			_cloudServiceButton = contents.Find("Center/LeftGroupButton/ButtonCloudService").GetComponent<Button>();
			_cloudServiceText = _cloudServiceButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
			
			_tutorialButton = contents.Find("Center/LeftGroupButton/ButtonTutorial").GetComponent<Button>();
			_resetButton = contents.Find("Center/LeftGroupButton/ButtonReset").GetComponent<Button>();

			_policyButton = contents.Find("PolicyAndTerms/ButtonPolicy").GetComponent<Button>();
			_policyText = _policyButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
			
			_termsOfButton = contents.Find("PolicyAndTerms/ButtonTerms").GetComponent<Button>();
			_termsOfServiceText = _termsOfButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();

			_creditButton = contents.Find("Center/RightGroupButton/ButtonCredit").GetComponent<Button>();
			_creditText = _creditButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
			
			_facebookButton = contents.Find("SNS/ButtonFacebook").GetComponent<Button>();
			_naverButton = contents.Find("SNS/ButtonNavercafe").GetComponent<Button>();
			_twitterButton = contents.Find("SNS/ButtonTwitter").GetComponent<Button>();
			_instagramButton = contents.Find("SNS/ButtonInstagram").GetComponent<Button>();
			
			_developPageButton = uiContainer.transform.Find("PanelBackground/ButtonDevelopPage").GetComponent<Button>();
			_reviewButton = uiContainer.transform.Find("PanelBackground/ButtonReview").GetComponent<Button>();
			
			_bgmSlider = contents.Find("SoundSetting/BGM/Slider").GetComponent<Slider>();
			_sfxSlider = contents.Find("SoundSetting/SFX/Slider").GetComponent<Slider>();

			// The developer page button is forced visible, whatever its state in the prefab.
			_developPageButton.gameObject.SetActive(true);
		}

		protected override void SubscribeEvent()
		{
			base.SubscribeEvent();
			
			// DisposeWith ties the subscription to this view's lifetime, so anything that
			// publishes this command can open the panel while the view exists.
			this.OnEvent<OpenSettingsUICommand>().Subscribe(_ =>
			{
				Show();
			}).DisposeWith(this);
			
			// Whenever the language changes, the six localized labels are rewritten.
			this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
			{
				LocalizeUI();
			}).DisposeWith(this);
		}

		public override void Bind() {
			base.Bind();

			// Every handler is bound to a field cached in Awake, so Awake must have run before
			// Bind.
			this.BindButtonToHandler(_closeButton, Close);
			this.BindButtonToHandler(_languageButton, OnLanguageButtonClicked);
			this.BindButtonToHandler(_cloudServiceButton, OnCloudServiceButtonClicked);

			this.BindButtonToHandler(_policyButton, OnPolicyButtonClcked);
			this.BindButtonToHandler(_termsOfButton, OnTermsOfServiceButtonClicked);
			this.BindButtonToHandler(_creditButton, OnCreditBtnClicked);
			
			this.BindButtonToHandler(_facebookButton, OnFacebookButtonClicked);
			this.BindButtonToHandler(_naverButton, OnNavercafeButtonClicked);
			this.BindButtonToHandler(_twitterButton, OnTwitterButtonClicked);
			this.BindButtonToHandler(_instagramButton, OnInstagramButtonClicked);

			this.BindButtonToHandler(_developPageButton, OnDevelopPageButtonClicked);
			
			this.BindButtonToHandler(_reviewButton, OnReviewButtonClicked);
			this.BindButtonToHandler(_resetButton, OnResetButtonClicked);
			
			// The tutorial button has no named handler and publishes a command that opens the
			// tutorial in its Interaction category.
			this.BindButtonToHandler(_tutorialButton, () =>
			{
				this.Publish(new OpenTutorialCommand() {Category = "Interaction"});
			});
		}

		protected override void Initialize() {
			base.Initialize();
			// Labels are localized first, then the stored volumes are pushed into the sliders;
			// both steps need the references Awake cached.
			LocalizeUI();
			
			SetGDESoundSettingsToMixer();
		}

		protected override void OnActive()
		{
			base.OnActive();
			// The currency display is hidden while settings are open, and OnInactive publishes the
			// matching show command.
			this.Publish(new HideCurrencyUICommand());
		}

		protected override void OnInactive()
		{
			base.OnInactive();
			
			// Volume values written with GDEDataManager.SetFloat while the panel was open are
			// persisted here, before the currency display comes back.
			GDEDataManager.Save();
			this.Publish(new ShowCurrencyUICommand());
		}

		/// <summary>
		/// Each label's text is fetched from ResourceManager by its GameDataEditor key. This runs
		/// at Initialize and on each LanguageChangedEvent.
		/// </summary>
		private void LocalizeUI()
		{
			_termsOfServiceText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_TermsOfService);
			_policyText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_PrivacyPolicy);
			_languageText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_LanguageSetting);
			_cloudServiceText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_CloudService);
			_headerText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Setting);
			_creditText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Credit);
		}

		
		private void OnBGMSliderChanged(float value) {
		}
		
		/// <summary>
		/// Opens a fixed external developer page through Application.OpenURL.
		/// </summary>
		private void OnDevelopPageButtonClicked() {
			Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
		}

		/// <summary>
		/// MMTools handles sending the player to the app rating page.
		/// </summary>
		private void OnReviewButtonClicked()
		{
			MMTools.GoToRateApp();
		}
		
		private void OnCreditBtnClicked() {
			
			this.Publish(new OpenCreditCommand());
		}

		private void OnPolicyButtonClcked()
		{
			// Only the exact language code "kr" (an ordinal, case-sensitive comparison) picks the
			// Korean page. Every other value, including null, gets the English page.
			if (string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "kr"))
			{
				Application.OpenURL("http://studio.example/home/privacy-policy-kor.html");
			}
			else
			{
				Application.OpenURL("http://studio.example/home/privacy-policy-eng.html");
			}
		}

		private void OnTermsOfServiceButtonClicked()
		{
			// The same language rule as the privacy policy applies: "kr" gets the Korean terms
			// page and anything else gets the English one.
			if (string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "kr"))
			{
				Application.OpenURL("http://studio.example/home/terms-of-service-kor.html");
			}
			else
			{
				Application.OpenURL("http://studio.example/home/terms-of-service-eng.html");	
			}
		}

		private void OnCloudServiceButtonClicked()
		{
			// The connectivity check runs as a coroutine on this view. The cloud service UI opens
			// only from the success callback, and no failure callback is passed.
			StartCoroutine(MMHelper.Instance.ValidateInternetConnect(
				() =>
				{
					this.Publish(new OpenCloudServiceUICommand());
				}, 
				null));
		}

		private void OnLanguageButtonClicked()
		{
			this.Publish(new OpenLanguageUICommand());
		}

		/// <summary>
		/// Each social button opens a fixed external page through Application.OpenURL.
		/// </summary>
		private void OnFacebookButtonClicked()
		{
			Application.OpenURL("https://www.facebook.com/examplestudio/");
		}

		private void OnNavercafeButtonClicked()
		{
			Application.OpenURL("http://cafe.naver.com/examplestudio");
		}

		private void OnTwitterButtonClicked()
		{
			Application.OpenURL("https://twitter.com/examplestudio?lang=ko");
		}

		private void OnInstagramButtonClicked()
		{
			Application.OpenURL("https://www.instagram.com/examplestudio/");
		}

		private void OnResetButtonClicked() {
			
			// Asks for confirmation before wiping data. Only the first popup button has a
			// callback, and it leads to OnAllDataResetPopupYesClicked. The second button is
			// labeled Cancel and has no callback set here.
			this.Publish(new ShowModalPopupCommand() {
				Header = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_DataReset),
				Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Reset_Desc),
				Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Reset),
				Button1Callback = new UnityEngine.Events.UnityAction(() => { OnAllDataResetPopupYesClicked(); }),
				Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Cancel),
			});
		}

		private void OnAllDataResetPopupYesClicked()
		{
			// The reset command is published before the reload, so the load follows the wipe, and
			// the success notification is published last.
			this.Publish(new ResetAllDataCommand());
			
			this.Publish(new LoadAllDataCommand());
			
			this.Publish(new ShowPredefinedPopupCommand()
			{
				PredefinedPopupType = PredefinedPopupType.Notification, 
				Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_SystemMessage_AllDataResetDone),
			});

		}

		/// <summary>
		/// Enabling always restores full volume 1.0 rather than any earlier slider level, and
		/// disabling sets 0.0, which becomes mixer value -80. The slider's interactable flag
		/// follows, but its value is not changed here.
		/// </summary>
		public void SetEnableBGM(bool enable)
		{
			SetVolumeBGM(enable ? 1.0f : 0.0f);
			_bgmSlider.interactable = enable;
		}

		public void SetEnableSFX(bool enable)
		{
			SetVolumeSFX(enable ? 1.0f : 0.0f);
			_sfxSlider.interactable = enable;
		}
		
		/// <summary>
		/// The value goes to the mixer and is stored under SoundSettings/BGMVolume. The store is
		/// persisted only when OnInactive calls Save.
		/// </summary>
		public void SetVolumeBGM(float value)
		{
			SetMixerParameter(_MIXER_PARAM_BGM_VOLUME, value);
			GDEDataManager.SetFloat(_GDE_SOUND_SETTING_KEY, _GDE_BGM_VOLUME_FIELD, value);
		}

		/// <summary>
		/// Works like SetVolumeBGM but uses SFXSettingParam and SoundSettings/SFXVolume.
		/// </summary>
		public void SetVolumeSFX(float value)
		{
			SetMixerParameter(_MIXER_PARAM_SFX_VOLUME, value);
			GDEDataManager.SetFloat(_GDE_SOUND_SETTING_KEY, _GDE_SFX_VOLUME_FIELD, value);
		}

		/// <summary>
		/// Maps a volume value to a mixer value: clamp it to 0..10, take the fourth root, then
		/// compute -80 + root * 80. Traced: 0 gives -80; 0.0625 gives root 0.5 and -40; 1 gives 0;
		/// 10 gives root about 1.778 and about +62.2.
		/// </summary>
		private void SetMixerParameter(string channelName, float value)
		{
			float setValue = Mathf.Clamp(value, 0.0f, 10.0f);
			setValue = Mathf.Sqrt(Mathf.Sqrt(setValue));
			
			float mixerValue = -80.0f + setValue * 80.0f;
            Debug.Log(mixerValue);

			// On a false result only an error is logged and the mixer keeps its previous value.
			// The caller still writes the new value to the GameDataEditor store afterwards.
			bool result = mixer.SetFloat(channelName, mixerValue);
			if (result == false)
			{
				Debug.LogError("no such channalName or parameter controlled by other side");
				return;
			}
		}

		/// <summary>
		/// Reads both stored volumes, defaulting to 1.0 when none is stored, and writes them only
		/// into the sliders. The mixer is not set directly here, so any mixer change depends on
		/// what a slider value change triggers.
		/// </summary>
		private void SetGDESoundSettingsToMixer()
		{
			float bgmValue = GDEDataManager.GetFloat(_GDE_SOUND_SETTING_KEY, _GDE_BGM_VOLUME_FIELD, 1.0f);
			float sfxValue = GDEDataManager.GetFloat(_GDE_SOUND_SETTING_KEY, _GDE_SFX_VOLUME_FIELD, 1.0f);
			
			_bgmSlider.value = bgmValue;
			_sfxSlider.value = sfxValue;
		}
    }
}

/*
 * Drives the loading screen's panels and progress bar. Awake caches child objects found by name.
 * SetLoadingUI then shows either a hint panel with a random localized hint or a plain black
 * screen. Bind subscribes to scene loader events so that progress during instantiation moves the
 * bar forward up to 0.7. OnSceneUnloaded fills the bar to 1.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    public class LoadingSceneRootView : LoadingSceneRootViewBase
    {
        private Transform _pnlBlackScreenLoading;
        private Transform _pnlMessageLoading;
        private Transform _trHint;
        private TextMeshProUGUI _textHint;
        private Slider _loadingBar;

        protected override void Awake()
        {
            base.Awake();

            // transform.Find returns null for a missing child, and the later Find and GetComponent
            // calls would then throw. The hierarchy must contain these exact names. _trHint and
            // the loading bar are looked up under _pnlMessageLoading, so that panel must be found
            // first.
            _pnlBlackScreenLoading = transform.Find("PnlBlackScreenLoading");
            _pnlMessageLoading = transform.Find("PnlMessageLoading");
            _trHint = _pnlMessageLoading.Find("Hint");
            _textHint = _trHint.Find("TextHint").GetComponent<TextMeshProUGUI>();
            _loadingBar = _pnlMessageLoading.Find("LoadingBar").GetComponent<Slider>();
        }

        public override void Bind()
        {
            base.Bind();
            // Only Instantiating-state events move the bar. DisposeWith ties the subscription's
            // lifetime to this view.
            this.OnEvent<SceneLoaderEvent>()
                    .Where(a => a.State == SceneState.Instantiating)
                    .Subscribe(a => OnSceneInstantiating(a))
                    .DisposeWith(this);
        }

        protected override void SetLoadingUI(LoadingType loadingType)
        {
            base.SetLoadingUI(loadingType);
            Debug.Log("Loading Type : " + loadingType.ToString());

            // Any loading type other than Hint falls back to the black screen panel.
            if (loadingType.Equals(LoadingType.Hint))
            {
                SetupHintMessageUI();
            }
            else
            {
                SetupBlackScreenLoadingUI();
            }
        }

        void SetupBlackScreenLoadingUI()
        {
            _pnlBlackScreenLoading.gameObject.SetActive(true);
        }

        void SetupHintMessageUI()
        {
            Debug.Log("SetupHintMessageUI", gameObject);
            // Text is set before the panels are activated, so the hint appears already filled in.
            _textHint.text = GetHintMessage(_nextLevelInfo);
            _trHint.gameObject.SetActive(true);
            _pnlMessageLoading.gameObject.SetActive(true);
        }

        private string GetHintMessage(LevelInfo nextLevelInfo)
        {
            Debug.Log("GetHintMessage", gameObject);
            List<string> allKeys;
            List<string> hintKeys;

            string hintMesssage = null;

            GameDataEditor.GDEDataManager.GetAllDataKeysBySchema(GameDataEditor.GDESchemaKeys.LoadingMessage, out allKeys);

            // Keeps keys whose second underscore-separated segment is exactly "Hint". For example,
            // "Loading_Hint_03" splits into Loading, Hint and 03 and is kept. A key with no
            // underscore has no second segment, and indexing [1] throws.
            hintKeys = allKeys.FindAll(key => string.Equals(key.Split('_')[1], "Hint"));
            Debug.Log("hintKeys count : " + hintKeys.Count);

            // The integer Range excludes its upper bound, so the index falls in 0 to Count−1. With
            // no hint keys, Range(0, 0) returns 0 and hintKeys[0] throws, so at least one hint
            // entry must exist.
            var randomIndex = UnityEngine.Random.Range(0, hintKeys.Count);
            var item = new GameDataEditor.GDELoadingMessageData(hintKeys[randomIndex]);
            // The stored message value is resolved to the current language before display.
            hintMesssage = ResourceManager.GetLocalizedText(item.LoadingMessage);
            Debug.Log("hintMesssage : " + hintMesssage);

            return hintMesssage;
        }

        protected override void OnSceneInstantiating(SceneLoaderEvent sceneLoaderEvent)
        {
            // The bar never moves backwards. If it shows 0.5 and an event reports 0.4, nothing
            // changes.
            if (this._loadingBar.value > sceneLoaderEvent.Progress)
            {
                return;
            }

            // Progress is capped at 0.7, leaving the remainder for the unload step. A report of
            // 0.9 sets the bar to 0.7, and a report of 0.3 sets it to 0.3.
            this._loadingBar.value = Mathf.Clamp(sceneLoaderEvent.Progress, 0, 0.7f);
        }

        protected override void OnSceneUnloaded(SceneLoaderEvent sceneLoaderEvent)
        {
            base.OnSceneUnloaded(sceneLoaderEvent);
            // Completes the bar after the base handling, since instantiation alone never takes it
            // past 0.7.
            this._loadingBar.value = 1;
        }

    }

}

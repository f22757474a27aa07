using System.Collections;
using DG.Tweening;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Welravia
{
    // The View is able to observe and set properties on ViewModels.
    public class CurrencyUIView : CurrencyUIViewBase
    {
        private Button _currencyUIButton;
        private TextMeshProUGUI _currencyText;
        Coroutine _countCrownCoroutine;

        public CurrencyUIView()
        {

        }

        // Awake is called when the script instance is being loaded.
        protected override void Awake()
        {
            base.Awake();
            _currencyUIButton = uiContainer.transform.Find("ButtonCurrencyUI").GetComponent<Button>();
            _currencyText = _currencyUIButton.transform.Find("TextCurrency").GetComponent<TextMeshProUGUI>();
        }

        protected override void Initialize()
        {
            base.Initialize();

            RefreshCurrnecyUI();
        }

        public override void Bind()
        {
            base.Bind();

            // Create a local binding for the '_currencyUIButton' with a method reference in order to call the appropriate methods on the controller
            this
                .BindButtonToHandler(_currencyUIButton, () =>
                {
                    Publish(new OpenIAPShopCommand());
                });
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Subscribe to the ShowCurrencyUI command
            OnEvent<ShowCurrencyUICommand>()
                .Subscribe(_ =>
                {
                    // Handle what happens when the ShowCurrencyUI command is published, this is where you can handle displaying views
                    Show();
                })
                .DisposeWith(this);
            
            // Subscribe to the HideCurrencyUI command
            OnEvent<HideCurrencyUICommand>()
                .Subscribe(_ =>
                {
                    // Handle what happens when the HideCurrencyUI command is published, this is where you can handle displaying views
                    Close();
                })
                .DisposeWith(this);

            OnEvent<EncryptedStorage.CurrencyChangedEvent>()
                .Subscribe(OnCurrencyChanged)
                .DisposeWith(this);
        }
        
        private void RefreshCurrnecyUI()
        {
            _currencyText.text = EncryptedStorage.GetCurrency().ToString();
        }

        /// <summary>
        /// Coroutine to count
        /// </summary>
        private IEnumerator CountCrownCoroutine(int oldCrown, int curCrown)
        {
            // 한 frame에 증가시킬 값
            int rateIncrementGold = 2;
            
            if (oldCrown < curCrown)
            {
                while (curCrown >= oldCrown + rateIncrementGold)
                {
                    oldCrown += rateIncrementGold++;
                    _currencyText.text = oldCrown.ToString();
                    yield return null;
                }
            }
            else
            {
                while (curCrown < oldCrown - rateIncrementGold)
                {
                    oldCrown -= rateIncrementGold++;
                    _currencyText.text = oldCrown.ToString();
                    yield return null;
                }
            }

            oldCrown = curCrown;
            _currencyText.text = oldCrown.ToString();
        }

        private void OnCurrencyChanged(EncryptedStorage.CurrencyChangedEvent command)
        {
            if (_countCrownCoroutine != null)
            {
                StopCoroutine(_countCrownCoroutine);
            }
            
            int oldCurrency = int.Parse(_currencyText.text);
            int curCurrency = EncryptedStorage.GetCurrency();

            _countCrownCoroutine = StartCoroutine(CountCrownCoroutine(oldCurrency, curCurrency));
            
            Publish(new PlayUIEffectSoundCommand()
            {
                SoundName = "Coins_01"
            });
        }


        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);
           
            Close();
        }
    }
}

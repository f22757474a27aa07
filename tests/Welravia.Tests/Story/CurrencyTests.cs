using System.Collections.Generic;
using System.Linq;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class CurrencyTests : GameTest
    {
        // JOBS 15.8: the currency bar shows and hides on command and hides in Normal; a change counts up frame by frame
        // (accelerating steps) to the new amount, and down again, with the coin sound; a tap opens the shop.
        [Fact]
        public void CurrencyBarCountsToTheNewAmountAndATapOpensTheShop()
        {
            var view = UI.Build<CurrencyUIView>("CurrencyUI", "ButtonCurrencyUI", "ButtonCurrencyUI/TextCurrency");
            Run(0.1f);
            var text = UI.Find<TextMeshProUGUI>(view, "ButtonCurrencyUI/TextCurrency");
            var sounds = new List<string>();
            int shop = 0;
            uFrameKernel.EventAggregator.GetEvent<PlayUIEffectSoundCommand>().Subscribe(c => sounds.Add(c.SoundName));
            uFrameKernel.EventAggregator.GetEvent<OpenIAPShopCommand>().Subscribe(_ => shop++);
            Assert.Equal("0", text.text);

            Publish(new ShowCurrencyUICommand());
            Assert.True(view.uiContainer.activeSelf);
            EncryptedStorage.IncreaseCurrency(100);
            var shown = new List<int> { int.Parse(text.text) };
            Assert.True(RunUntil(() => { shown.Add(int.Parse(text.text)); return text.text == "100"; }, 2f), "count did not reach 100");
            var steps = shown.Distinct().ToList();
            Assert.True(steps.Count > 5, "no counting up: " + string.Join(",", shown));
            Assert.True(steps[2] - steps[1] > steps[1] - steps[0] && steps[1] > steps[0], "steps do not grow: " + string.Join(",", steps));
            Assert.Equal(new[] { "Coins_01" }, sounds);

            EncryptedStorage.DecreaseCurrency(70);
            Assert.True(RunUntil(() => text.text == "30", 2f), "count did not reach 30");

            UI.Find<Button>(view, "ButtonCurrencyUI").onClick.Invoke();
            Assert.Equal(1, shop);
            Publish(new HideCurrencyUICommand());
            Assert.False(view.uiContainer.activeSelf);
            Publish(new ShowCurrencyUICommand());
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Assert.False(view.uiContainer.activeSelf);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using TMPro;
using Xunit;

namespace Welravia.Tests
{
    public class CurrencyTests : ScreenTest
    {
        // The currency bar shows in the quest selection and hides on command and in Normal; a change counts up
        // frame by frame (accelerating steps) to the new amount, and down again, with the coin sound; a tap opens the shop.
        [Fact]
        public void CurrencyBarCountsToTheNewAmountAndATapOpensTheShop()
        {
            var view = UnityEngine.Object.FindObjectOfType<CurrencyUIView>();
            var text = Find<TextMeshProUGUI>(view, "ButtonCurrencyUI/TextCurrency");
            Assert.Equal("0", text.text);
            Assert.False(view.uiContainer.activeSelf);
            ToQuestSelection();
            Assert.True(view.uiContainer.activeSelf);
            var sounds = Record<PlayUIEffectSoundCommand>();
            var shops = Record<OpenIAPShopCommand>();

            EncryptedStorage.IncreaseCurrency(100);
            var shown = new List<int> { int.Parse(text.text) };
            Assert.True(RunUntil(() => { shown.Add(int.Parse(text.text)); return text.text == "100"; }, 2f), "count did not reach 100");
            var steps = shown.Distinct().ToList();
            Assert.True(steps.Count > 5, "no counting up: " + string.Join(",", shown));
            Assert.True(steps[2] - steps[1] > steps[1] - steps[0] && steps[1] > steps[0], "steps do not grow: " + string.Join(",", steps));
            Assert.Equal(new[] { "Coins_01" }, sounds.Select(s => s.SoundName));

            EncryptedStorage.DecreaseCurrency(70);
            Assert.True(RunUntil(() => text.text == "30", 2f), "count did not reach 30");

            Tap(view, "ButtonCurrencyUI");
            Assert.Single(shops);
            Publish(new HideCurrencyUICommand());
            Assert.False(view.uiContainer.activeSelf);
            Publish(new ShowCurrencyUICommand());
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Assert.False(view.uiContainer.activeSelf);
        }
    }
}

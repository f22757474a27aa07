using System.Linq;
using DoozyUI;
using GameDataEditor;
using TMPro;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class HintTests : LevelUITest
    {
        // In a new game's first level, once Quest_1's entry 2 is played, the HUD's hint button asks for a
        // modal with the GDE hint price and the currency bar. "Use" without enough gold asks for the shortage popup and
        // takes nothing; with enough gold it takes the price, shows the board with the next entry's (3) hint of the current
        // quest, stores the quest as using a hint, disables the hint button and logs the hint use. The pause popup hides the board, Normal shows it again;
        // starting the quest over hides it and enables the hint button again.
        [Fact]
        public void BuyingAHintShowsTheNextEntrysHintAndShortageAsksForThePredefinedPopup()
        {
            PlayToLevel();
            PlayThroughTests.PlayQuest1ToEntry2();
            var hint = View<HintUIView>();
            var board = Find<UIElement>(hint, "HintBoardShowHide");
            var hintButton = UnityEngine.GameObject.Find(Hud + "ButtonHint").GetComponent<Button>();
            var modal = View<BaseModalPopupUIView>();
            var use = Find<Button>(modal, "PnlPopupUI/BtnGroup/BtnButton1").gameObject;
            var currencyBars = Record<ShowCurrencyUICommand>();
            var popups = Record<ShowPredefinedPopupCommand>();
            var uses = Record<AnalyticsHintUseEvent>();
            Assert.False(board.gameObject.activeSelf);

            EncryptedStorage.DecreaseCurrency(EncryptedStorage.GetCurrency());
            Tap(hintButton.gameObject);
            Assert.True(modal.uiContainer.activeInHierarchy);
            Assert.Contains("30", Find<TextMeshProUGUI>(modal, "PnlPopupUI/TextFooter1").text);
            Assert.Single(currencyBars);
            Tap(use);
            Assert.Equal(PredefinedPopupType.ShortageOfCurrency, popups.Single().PredefinedPopupType);
            Assert.False(board.gameObject.activeSelf);
            Assert.True(modal.uiContainer.activeInHierarchy);                // the shortage popup
            Tap(Find<Button>(modal, "PnlPopupUI/BtnGroup/BtnButton2").gameObject);

            EncryptedStorage.IncreaseCurrency(40);
            Run(0.1f);
            Tap(hintButton.gameObject);
            Tap(use);
            Assert.Equal(10, EncryptedStorage.GetCurrency());
            Assert.True(board.gameObject.activeSelf && board.isVisible);
            Assert.Equal("Erik has something for you.", Find<TextMeshProUGUI>(hint, "HintBoardShowHide/HintBoardInOut/ImageBackground/TextHint").text);
            Assert.Equal("Quest_1", GDEDataManager.GetString(HintUIView.GDE_GAME_DATA_KEY, HintUIView.GDE_QUEST_MAIN_NAME_USING_HINT_FIELD, null));
            Assert.False(hintButton.interactable);
            Assert.Equal("Quest_1_3", uses.Single().EventID);

            Run(0.1f);
            Tap(Hud + "ButtonPause");
            Assert.False(board.gameObject.activeSelf);
            Tap("_GameSceneRoot/GameUICanvas/PauseUI/UIContainer/ButtonClose");
            Assert.True(board.gameObject.activeSelf);

            Publish(new QuestStartEvent { QuestMainName = "Quest_1", StartOver = true });
            Assert.False(board.gameObject.activeSelf);
            Assert.True(hintButton.interactable);
        }
    }
}

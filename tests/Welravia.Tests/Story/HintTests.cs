using System.Collections.Generic;
using DoozyUI;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class HintTests : GameTest
    {
        // JOBS 17.5, 17.6: the HUD's hint request opens a modal with the GDE hint price and the currency bar. "Use" with
        // enough gold takes the price, shows the board with the next entry's hint of the current quest, stores the quest
        // as using a hint, disables the HUD hint button and logs the hint use; an event hides the board and Normal shows
        // it again. Without enough gold the shortage popup follows and nothing is taken. Starting the quest over hides the
        // board and enables the hint button again.
        [Fact]
        public void BuyingAHintShowsTheNextEntrysHintAndShortageOpensThePredefinedPopup()
        {
            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            var popup = UI.Build<BaseModalPopupUIView>("ModalPopup", "PnlPopupUI/ImgHeader", "PnlPopupUI/Header/Text", "PnlPopupUI/TextDesc",
                "PnlPopupUI/TextFooter1", "PnlPopupUI/TextFooter2", "PnlPopupUI/SpaceFooterStart", "PnlPopupUI/SpaceFooterEnd",
                "PnlPopupUI/BtnGroup/BtnButton1", "PnlPopupUI/BtnGroup/BtnButton2", "PnlPopupUI/BtnGroup/BtnButton3",
                "PnlPopupUI/BtnGroup/BtnButton1/Text", "PnlPopupUI/BtnGroup/BtnButton2/Text", "PnlPopupUI/BtnGroup/BtnButton3/Text");
            var hint = UI.Build<HintUIView>("HintUI", c =>
            {
                Host.Scenes.Child<UIElement>(c, "HintBoardShowHide");
                Host.Scenes.Child<UIElement>(c, "HintBoardShowHide/HintBoardInOut");
                Host.Scenes.Child<UIToggle>(c, "HintBoardShowHide/HintBoardInOut/ImageBackground/ToggleHint");
            }, "HintBoardShowHide/HintBoardInOut/ImageBackground/TextHint");
            Run(0.1f);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            var board = hint.uiContainer.transform.Find("HintBoardShowHide").GetComponent<UIElement>();
            var events = new List<string>();
            uFrameKernel.EventAggregator.GetEvent<ShowCurrencyUICommand>().Subscribe(_ => events.Add("currency bar"));
            uFrameKernel.EventAggregator.GetEvent<SetHintButtonInteractableCommand>().Subscribe(c => events.Add("hint button " + c.Active));
            uFrameKernel.EventAggregator.GetEvent<AnalyticsHintUseEvent>().Subscribe(e => events.Add("used " + e.EventID));
            uFrameKernel.EventAggregator.GetEvent<ShowPredefinedPopupCommand>().Subscribe(c => events.Add("popup " + c.PredefinedPopupType));
            var use = UI.Find<Button>(popup, "PnlPopupUI/BtnGroup/BtnButton1");
            EncryptedStorage.IncreaseCurrency(40);

            Publish(new ShowHintPopupUICommand());
            Assert.True(popup.uiContainer.activeSelf);
            Assert.Contains("30", UI.Find<TextMeshProUGUI>(popup, "PnlPopupUI/TextFooter1").text);
            use.onClick.Invoke();
            Assert.Equal(10, EncryptedStorage.GetCurrency());
            Assert.Equal("Erik waits in the foyer.", hint.uiContainer.transform.Find("HintBoardShowHide/HintBoardInOut/ImageBackground/TextHint").GetComponent<TextMeshProUGUI>().text);
            Assert.True(board.isVisible);
            Assert.Equal("Quest_1", GDEDataManager.GetString(HintUIView.GDE_GAME_DATA_KEY, HintUIView.GDE_QUEST_MAIN_NAME_USING_HINT_FIELD, null));
            Assert.Equal(new[] { "currency bar", "hint button False", "used Quest_1_1" }, events);

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            Assert.False(board.isVisible);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Assert.True(board.isVisible);

            events.Clear();
            Publish(new ShowHintPopupUICommand());
            use.onClick.Invoke();
            Assert.Equal(10, EncryptedStorage.GetCurrency());
            Assert.Contains("popup ShortageOfCurrency", events);
            Assert.DoesNotContain(events, e => e.StartsWith("used"));

            events.Clear();
            Publish(new QuestStartEvent { QuestMainName = "Quest_1", StartOver = true });
            Assert.False(board.isVisible);
            Assert.Equal(new[] { "hint button True" }, events);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class PopupTests : GameTest
    {
        static BaseModalPopupUIView Modal { get { return Object.FindObjectOfType<BaseModalPopupUIView>(); } }
        static GameObject Part(string path) { return Modal.uiContainer.transform.Find("PnlPopupUI/" + path).gameObject; }
        static string Text(string path) { return Part(path).GetComponent<TextMeshProUGUI>().text; }
        static string Localized(string key) { return ResourceManager.GetLocalizedText(key); }

        static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
            Run(0.1f);
        }

        // In the main menu the Back key opens the scene's modal popup as the quit popup: its
        // header, description and two buttons (no third); the status turns Popup and a UI depth is pushed; a button tap
        // plays the click sound. "Close" closes it (status and depth back), Back closes it too, and its first button quits.
        [Fact]
        public void BackKeyInTheMainMenuAsksToQuitInTheModalPopup()
        {
            PlayToMainMenu();
            var depth = Record<UIDepthChangedEvent>();
            var sounds = Record<PlayUIEffectSoundCommand>();

            PressKey(KeyCode.Escape);
            Assert.True(Modal.uiContainer.activeSelf);
            Assert.Equal(GameStatus.Popup, GameManager.GameStatus);
            Assert.Equal(Localized(GDEItemKeys.LocalizedText_Local_Notification), Text("Header/Text"));
            Assert.Equal(Localized(GDEItemKeys.LocalizedText_Local_QuitGame_Desc), Text("TextDesc"));
            Assert.False(Part("ImgHeader").activeSelf);
            Assert.False(Part("TextFooter1").activeSelf);
            Assert.Equal(Localized(GDEItemKeys.LocalizedText_Local_Close), Text("BtnGroup/BtnButton2/Text"));
            Assert.False(Part("BtnGroup/BtnButton3").activeSelf);

            Tap(Part("BtnGroup/BtnButton2"));
            Assert.False(Modal.uiContainer.activeSelf);
            Assert.Equal(GameStatus.MainMenu, GameManager.GameStatus);
            Assert.Equal("button", Assert.Single(sounds).SoundName);

            PressKey(KeyCode.Escape);
            PressKey(KeyCode.Escape);
            Assert.False(Modal.uiContainer.activeSelf);
            PressKey(KeyCode.Escape);
            Assert.False(Application.QuitRequested);
            Tap(Part("BtnGroup/BtnButton1"));
            Assert.True(Application.QuitRequested);
            Assert.Equal(new[] { UIDepthChangeType.Push, UIDepthChangeType.Pop, UIDepthChangeType.Push, UIDepthChangeType.Pop,
                UIDepthChangeType.Push, UIDepthChangeType.Pop }, depth.Select(d => d.UIDepthChangeType));
        }

        // A ShowRateAppPopup() sequence queues the rate-app popup for the next MainMenu status:
        // in the main menu it shows once the quit popup (Back) is closed; "review" closes it and records the rating (GDE
        // didRateApp).
        [Fact]
        public void RateAppPopupShowsWhenTheMainMenuStatusReturns()
        {
            PlayToMainMenu();
            DialogueManager.PlaySequence("ShowRateAppPopup()");
            Run(0.1f);
            Assert.False(Modal.uiContainer.activeSelf);

            PressKey(KeyCode.Escape);
            Tap(Part("BtnGroup/BtnButton2"));
            Assert.True(RunUntil(() => Modal.uiContainer.activeSelf, 1f), "no rate-app popup");
            Assert.Equal(Localized(GDEItemKeys.LocalizedText_Local_GameReview), Text("Header/Text"));
            Assert.Equal(Localized(GDEItemKeys.LocalizedText_Local_ReviewApp), Text("BtnGroup/BtnButton1/Text"));
            Tap(Part("BtnGroup/BtnButton1"));
            Assert.False(Modal.uiContainer.activeSelf);
            Assert.True(new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable).didRateApp);
        }

        // In the main menu, the quest summary's "start over" of a quest in progress asks first in the
        // modal popup (a warning); its "start" closes it and starts the quest over.
        [Fact]
        public void StartOverAsksInTheModalPopupFirst()
        {
            PlayToMainMenu();
            QuestLog.SetQuestState("Quest_1", QuestState.Active);
            QuestLog.SetQuestEntryState("Quest_1", 1, QuestState.Success);
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            var chapter = DialogueManager.MasterDatabase.GetItem("Quest_1").LookupInt("Chapter");
            DialogueLua.SetVariable("CurChapter", chapter);
            var starts = Record<StartQuestCommand>();
            TapToStart();
            const string menu = "MainMenuScene/Canvas/";
            var quest = menu + "QuestSelectionScreen_" + chapter + "/UIContainer/ScrollRect/Viewport/Content/Quest_1/UIContainer";
            TapUntil(menu + "ChapterSelectionScreen/UIContainer/ScrollRect/Viewport/Content/ChapterNode_" + chapter + "/UIContainer", quest);
            TapUntil(quest, menu + "QuestSummaryPopupUI/UIContainer/ButtonStartOver");

            Tap(menu + "QuestSummaryPopupUI/UIContainer/ButtonStartOver");
            Assert.True(Modal.uiContainer.activeSelf);
            Assert.Equal(Localized(GDEItemKeys.LocalizedText_Local_Warning), Text("Header/Text"));
            Assert.Equal(Localized(GDEItemKeys.LocalizedText_Local_QuestSummaryPopup_StartOverWarningIfQuestIsNotCompletedAtLeastOnce), Text("TextDesc"));
            Assert.Empty(starts);
            Tap(Part("BtnGroup/BtnButton1"));
            Assert.False(Modal.uiContainer.activeSelf);
            Assert.True(Assert.Single(starts).StartOver);
        }

        /// Taps the object at path (once it shows) until the object at next shows.
        static void TapUntil(string path, string next)
        {
            Assert.True(RunUntil(() =>
            {
                if (GameObject.Find(next) != null) return true;
                var target = GameObject.Find(path);
                if (target != null) UnityEngine.EventSystems.UserInput.Tap(target);
                return false;
            }, 5f), next + " did not show");
        }

        // A system message writes its text into the scene's system-message popup and shows it; a new one
        // replaces it.
        [Fact]
        public void SystemMessageShowsItsText()
        {
            PlayToMainMenu();
            var view = Object.FindObjectOfType<BaseSystemMessageUIView>();
            var text = view.uiContainer.transform.Find("PnlSystemMessage/TextMessage").GetComponent<TextMeshProUGUI>();

            Publish(new ShowSystemMessageCommand { Message = "Saved." });
            Assert.True(view.uiContainer.activeSelf);
            Assert.Equal("Saved.", text.text);
            Publish(new ShowSystemMessageCommand { Message = "Loaded." });
            Assert.Equal("Loaded.", text.text);
        }

        // The Test() sequence queues four game messages; the scene's game-message UI shows them
        // one after another, each in a message piece that then fades out and is reset (emptied, alpha back, hidden).
        [Fact]
        public void GameMessagesShowOneAfterAnotherAndGo()
        {
            PlayToMainMenu();
            var pieces = Object.FindObjectOfType<GameMessageUIView>().uiContainer.GetComponentsInChildren<GameMessagePieceView>(true);
            var shown = new List<string>();

            DialogueManager.PlaySequence("Test()");
            Assert.True(RunUntil(() =>
            {
                foreach (var piece in pieces.Where(p => p.gameObject.activeSelf && p.GameMessagePiece.MessageCanvasGroup.alpha == 1f))
                    if (!shown.Contains(piece.GameMessagePiece.TextMessage.text)) shown.Add(piece.GameMessagePiece.TextMessage.text);
                return shown.Count == 4 && pieces.All(p => !p.gameObject.activeSelf);
            }, 15f), "messages shown: " + string.Join(", ", shown));
            Assert.Equal(new[] { "Hello", "Hello2", "Hello3", "Hello4" }, shown);
            Assert.All(pieces, p => Assert.Equal("", p.GameMessagePiece.TextMessage.text));
            Assert.All(pieces, p => Assert.Equal(1f, p.GameMessagePiece.MessageCanvasGroup.alpha));
        }

        // In a level (Normal status) with no popup open, the Home key opens the pause popup, not the quit popup.
        [Fact]
        public void HomeKeyInALevelOpensThePause()
        {
            PlayToLevel();
            var pause = Record<OpenPauseUICommand>();
            var quit = Record<ShowPredefinedPopupCommand>();

            PressKey(KeyCode.Home);
            Assert.Single(pause);
            Assert.Empty(quit);
        }
    }
}

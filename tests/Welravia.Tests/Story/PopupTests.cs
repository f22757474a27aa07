using System.Collections.Generic;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// Builds a UI view as its prefab holds it: an inactive object with its "UIContainer" and the children the view finds
    /// by path (a path ending in "Btn..."/"Button..." gets a Button, "Text..."/".../Text" a TextMeshProUGUI, "Img..."/"Image..."
    /// an Image), then the view, then activates it (Awake runs).
    static class UI
    {
        public static T Build<T>(string name, params string[] paths) where T : BaseUIView { return Build<T>(name, null, paths); }

        /// As Build, with an Animator on the view (the view takes it in Awake).
        public static T Build<T>(string name, bool animator, params string[] paths) where T : BaseUIView
        {
            return Build<T>(name, animator ? (System.Action<GameObject>)(c => c.transform.parent.gameObject.AddComponent<Animator>()) : null, paths);
        }

        /// As Build; arrange gets the container to add the other components the prefab holds before the view wakes.
        public static T Build<T>(string name, System.Action<GameObject> arrange, params string[] paths) where T : BaseUIView
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var container = Host.Scenes.Child(go, "UIContainer");
            foreach (var path in paths)
            {
                var leaf = path.Substring(path.LastIndexOf('/') + 1);
                if (leaf.StartsWith("Btn") || leaf.StartsWith("Button")) Host.Scenes.Child<Button>(container, path);
                else if (leaf.StartsWith("Text")) Host.Scenes.Child<TextMeshProUGUI>(container, path);
                else if (leaf.StartsWith("Img") || leaf.StartsWith("Image")) Host.Scenes.Child<Image>(container, path);
                else Host.Scenes.Child(container, path);
            }
            container.SetActive(false);
            if (arrange != null) arrange(container);
            var view = go.AddComponent<T>();
            view.uiContainer = container;
            go.SetActive(true);
            return view;
        }

        public static T Find<T>(BaseUIView view, string path) where T : Component
        {
            return view.uiContainer.transform.Find(path).GetComponent<T>();
        }
    }

    public class PopupTests : GameTest
    {
        readonly BaseModalPopupUIView _popup;

        public PopupTests()
        {
            _popup = UI.Build<BaseModalPopupUIView>("ModalPopup", "PnlPopupUI/ImgHeader", "PnlPopupUI/Header/Text", "PnlPopupUI/TextDesc",
                "PnlPopupUI/TextFooter1", "PnlPopupUI/TextFooter2", "PnlPopupUI/SpaceFooterStart", "PnlPopupUI/SpaceFooterEnd",
                "PnlPopupUI/BtnGroup/BtnButton1", "PnlPopupUI/BtnGroup/BtnButton2", "PnlPopupUI/BtnGroup/BtnButton3",
                "PnlPopupUI/BtnGroup/BtnButton1/Text", "PnlPopupUI/BtnGroup/BtnButton2/Text", "PnlPopupUI/BtnGroup/BtnButton3/Text");
            Run(0.1f);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
        }

        bool IsOpen { get { return _popup.uiContainer.activeSelf; } }
        Button Button(int n) { return UI.Find<Button>(_popup, "PnlPopupUI/BtnGroup/BtnButton" + n); }

        // JOBS 14.4, 14.7: a modal popup shows the text header, description and only the buttons given (button 3 disabled
        // by ForceYes); opening sets the status Popup and pushes a UI depth; a button closes it, then runs its callback,
        // and the status and depth pop back.
        [Fact]
        public void ModalPopupShowsItsPartsAndAButtonClosesItThenRunsItsCallback()
        {
            var depth = new List<UIDepthChangeType>();
            uFrameKernel.EventAggregator.GetEvent<UIDepthChangedEvent>().Subscribe(e => depth.Add(e.UIDepthChangeType));
            bool called = false;

            Publish(new ShowModalPopupCommand { Header = "Title", Description = "Body", Button1Description = "OK",
                Button1Callback = () => called = IsOpen == false, Button3Description = "Yes", ForceYes = true });

            Assert.True(IsOpen);
            Assert.Equal(GameStatus.Popup, GameManager.GameStatus);
            Assert.Equal("Title", UI.Find<TextMeshProUGUI>(_popup, "PnlPopupUI/Header/Text").text);
            Assert.False(UI.Find<Image>(_popup, "PnlPopupUI/ImgHeader").gameObject.activeSelf);
            Assert.Equal("Body", UI.Find<TextMeshProUGUI>(_popup, "PnlPopupUI/TextDesc").text);
            Assert.False(UI.Find<TextMeshProUGUI>(_popup, "PnlPopupUI/TextFooter1").gameObject.activeSelf);
            Assert.False(Button(2).gameObject.activeSelf);
            Assert.True(Button(3).gameObject.activeSelf);
            Assert.False(Button(3).interactable);

            Button(1).onClick.Invoke();
            Assert.False(IsOpen);
            Assert.True(called, "callback did not run after the popup closed");
            Assert.Equal(GameStatus.Normal, GameManager.GameStatus);
            Assert.Equal(new[] { UIDepthChangeType.Push, UIDepthChangeType.Pop }, depth);
        }

        // JOBS 14.5: the shortage popup's first button opens the shop; the quit popup's first button quits the app.
        [Fact]
        public void PredefinedPopupsWireTheirActions()
        {
            int shopOpened = 0;
            uFrameKernel.EventAggregator.GetEvent<OpenIAPShopCommand>().Subscribe(_ => shopOpened++);

            Publish(new ShowPredefinedPopupCommand { PredefinedPopupType = PredefinedPopupType.ShortageOfCurrency });
            Assert.True(IsOpen);
            Assert.True(Button(2).gameObject.activeSelf);
            Button(1).onClick.Invoke();
            Assert.Equal(1, shopOpened);

            Publish(new ShowPredefinedPopupCommand { PredefinedPopupType = PredefinedPopupType.QuitGame });
            Assert.False(Application.QuitRequested);
            Button(1).onClick.Invoke();
            Assert.True(Application.QuitRequested);
        }

        // JOBS 14.3: a system message writes its text into the system-message popup and shows it; a new one replaces it.
        [Fact]
        public void SystemMessageShowsItsText()
        {
            var view = UI.Build<BaseSystemMessageUIView>("SystemMessageUI", "PnlSystemMessage/TextMessage");
            Run(0.1f);
            var text = UI.Find<TextMeshProUGUI>(view, "PnlSystemMessage/TextMessage");

            Publish(new ShowSystemMessageCommand { Message = "Saved." });
            Assert.True(view.uiContainer.activeSelf);
            Assert.Equal("Saved.", text.text);
            Publish(new ShowSystemMessageCommand { Message = "Loaded." });
            Assert.Equal("Loaded.", text.text);
        }

        // JOBS 14.2: activating a message piece shows it as the last sibling; resetting it empties its text, restores its
        // alpha and hides it.
        [Fact]
        public void MessagePieceResetEmptiesAndHidesIt()
        {
            var parent = new GameObject("Messages");
            GameMessagePieceView first = null;
            foreach (var name in new[] { "Piece1", "Piece2" })
            {
                var go = Host.Scenes.Child(parent, name);
                go.SetActive(false);
                var piece = go.AddComponent<GameMessagePieceView>();   // its serialized text and canvas group, as in the prefab
                piece._MessageCanvasGroup = go.AddComponent<CanvasGroup>();
                piece._TextMessage = Host.Scenes.Child<TextMeshProUGUI>(go, "TextMessage");
                go.SetActive(true);
                if (first == null) first = piece;
            }
            Run(0.1f);
            var vm = first.GameMessagePiece;

            vm.IsActive = true;
            Assert.True(first.gameObject.activeSelf);
            Assert.Equal(1, first.transform.GetSiblingIndex());
            vm.TextMessage.text = "Quest unlocked";
            vm.MessageCanvasGroup.alpha = 0.3f;

            vm.ExecuteResetGameMessagePiece();
            Assert.Equal("", vm.TextMessage.text);
            Assert.Equal(1f, vm.MessageCanvasGroup.alpha);
            Assert.False(first.gameObject.activeSelf);
        }

        // JOBS 14.6, 14.8: CloseModalPopupCommand hides the popup; the device Back key runs the top UI depth's callback,
        // which closes the popup that is open; with none open, Back and Home open the pause popup in Normal, Back asks to
        // quit in the main menu, and the keys do nothing during an event.
        [Fact]
        public void CloseCommandAndDeviceKeysCloseThePopupOrOpenPauseOrQuit()
        {
            Publish(new ShowModalPopupCommand { Header = "A", Button1Description = "OK" });
            Publish(new CloseModalPopupCommand());
            Assert.False(IsOpen);
            Assert.Equal(GameStatus.Normal, GameManager.GameStatus);

            Publish(new ShowModalPopupCommand { Header = "B", Button1Description = "OK" });
            Input.PressKey(KeyCode.Escape);
            Run(0.1f);
            Assert.False(IsOpen);
            Assert.Equal(GameStatus.Normal, GameManager.GameStatus);

            var asked = new List<string>();
            uFrameKernel.EventAggregator.GetEvent<OpenPauseUICommand>().Subscribe(_ => asked.Add("pause"));
            uFrameKernel.EventAggregator.GetEvent<ShowPredefinedPopupCommand>().Subscribe(c => asked.Add(c.PredefinedPopupType.ToString()));
            Input.PressKey(KeyCode.Escape);
            Run(0.1f);
            Input.PressKey(KeyCode.Home);
            Run(0.1f);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.MainMenu });
            Input.PressKey(KeyCode.Escape);
            Run(0.1f);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            Input.PressKey(KeyCode.Escape);
            Run(0.1f);
            Assert.Equal(new[] { "pause", "pause", "QuitGame" }, asked);
        }
    }
}

// The prefab "Debug/DebugUICanvas" (the intro instantiates it in a debug build and keeps it across scenes): stands
// in for the game's prefab. It holds the debug root view with its toggle button and its bar of buttons, each of which
// shows one debug panel; the panels with the controls their views find (serialized fields, children by name); the
// debug HUD; and the "continue" button. Buttons are wired as the prefab's inspector wires them (persistent listeners,
// kept by Instantiate).
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Welravia;

namespace Host
{
    public static class DebugCanvas
    {
        public static void Build(GameObject go)
        {
            go.AddComponent<Canvas>();
            var root = go.AddComponent<DebugUIRootView>();
            // The toggle button sits directly on the canvas, outside the bar it shows and hides,
            // so it stays reachable while the bar is hidden.
            Button(go, "BtnToggleDebug").onClick.AddPersistentListener(root.OnToggleDebugBtnContainer);
            root.DebugBtnContainer = Scenes.Child(go, "DebugBtnContainer");
            // The bar starts hidden, and only the toggle's listener brings it up, so the select
            // buttons are out of sight until the first tap.
            root.DebugBtnContainer.SetActive(false);

            // One button a panel in the bar; each shows its panel.
            BaseUIView[] panels = { Dialogue(go), SequenceConsole(go), LevelSelection(go), Data(go), Convenience(go) };
            foreach (var panel in panels)
                Button(root.DebugBtnContainer, "BtnSelect" + panel.name.Replace("DebugUI", "")).onClick.AddPersistentListener(panel.Show);

            // The HUD is a plain child of the canvas with no container or close button, unlike the
            // panels.
            var hud = Scenes.Child(go, "HudDebugUI");
            var hudView = hud.AddComponent<HudDebugUIView>();
            hudView.timeScaleInputField = Scenes.Child<InputField>(hud, "InputTimeScale");
            hudView.textMode = Scenes.Child<TextMeshProUGUI>(hud, "TextMode");
            hudView.textGameState = Scenes.Child<TextMeshProUGUI>(hud, "TextGameState");
            hudView.textFPS = Scenes.Child<TextMeshProUGUI>(hud, "TextFPS");
            hudView.textVersion = Scenes.Child<TextMeshProUGUI>(hud, "TextVersion");

            // The DebugContinue component and the button below are both looked up under the same
            // path, "BtnDebugContinue", and the click goes to that component's OnContinueClick.
            var debugContinue = Scenes.Child<DebugContinue>(go, "BtnDebugContinue");
            Button(go, "BtnDebugContinue").onClick.AddPersistentListener(debugContinue.OnContinueClick);
        }

        /// A panel: its view on an object of that name, its controls under the hidden UIContainer, and a close button.
        static T Panel<T>(GameObject canvas, string name, out GameObject container) where T : BaseUIView
        {
            // Scenes.Screen hands back the panel's container through the out parameter, and every
            // control of the panel is then found or made under it.
            var view = Scenes.Screen<T>(canvas, name, out container);
            // Every panel gets its close button wired to its own view's Close, so this does not
            // need repeating in each panel builder.
            Button(container, "ButtonClose").onClick.AddPersistentListener(view.Close);
            return view;
        }

        static BaseUIView Dialogue(GameObject canvas)
        {
            GameObject c;
            var view = Panel<DialogueDebugUIView>(canvas, "DialogueDebugUI", out c);
            // The row's transform goes to the view, and "TextLevel" is made as a child of the row.
            view.pnlLevel = Panel(c, "PnlLevel", "TextLevel");
            view.pnlCurChapter = Panel(c, "PnlCurChapter");
            // Inputs take a path through their row, such as "PnlCurChapter/InputCurChapter", so
            // they land under the row that Panel just made.
            view.inputCurChapter = Scenes.Child<InputField>(c, "PnlCurChapter/InputCurChapter");
            // The view's field says StoreOrder while the object path says StoryOrder; the field
            // name is kept as the view declares it.
            view.pnlLastCompletedChapterByStoreOrder = Panel(c, "PnlLastCompletedChapterByStoryOrder");
            view.inputLastCompletedChapterByStoreOrder = Scenes.Child<InputField>(c, "PnlLastCompletedChapterByStoryOrder/InputLastCompletedChapterByStoryOrder");
            view.pnlPlayerChar = Panel(c, "PnlPlayerChar", "TextPlayerChar");
            view.btnLeftPlayerChar = Button(c, "PnlPlayerChar/BtnLeft");
            view.btnRightPlayerChar = Button(c, "PnlPlayerChar/BtnRight");
            view.pnlChar = Panel(c, "PnlChar", "TextChar");
            view.btnLeftChar = Button(c, "PnlChar/BtnLeft");
            view.btnRightChar = Button(c, "PnlChar/BtnRight");
            view.pnlStatus = Panel(c, "PnlStatus");
            view.inputStatus = Scenes.Child<InputField>(c, "PnlStatus/InputStatus");
            view.pnlIsPlayer = Panel(c, "PnlIsPlayer");
            view.toggleIsPlayer = Scenes.Child<Toggle>(c, "PnlIsPlayer/ToggleIsPlayer");
            view.pnlIsUnlocked = Panel(c, "PnlIsUnlocked");
            view.toggleIsUnlocked = Scenes.Child<Toggle>(c, "PnlIsUnlocked/ToggleIsUnlocked");
            view.pnlItemContainer = Panel(c, "PnlItemContainer");
            // Five item toggles, Item_0 to Item_4, are gathered in index order into the view's
            // array.
            view.toggleItemContainer = Enumerable.Range(0, 5).Select(i => Scenes.Child<Toggle>(c, "PnlItemContainer/Item_" + i)).ToArray();
            view.toggleQuest = Scenes.Child<Toggle>(c, "PnlEvent/ToggleQuest");
            view.toggleDirection = Scenes.Child<Toggle>(c, "PnlEvent/ToggleDirection");
            view.toggleMinigame = Scenes.Child<Toggle>(c, "PnlEvent/ToggleMinigame");
            // The three event toggles share the ToggleGroup on their parent PnlEvent, so switching
            // one on switches the others off.
            var group = Scenes.Child<ToggleGroup>(c, "PnlEvent");
            foreach (var toggle in new[] { view.toggleQuest, view.toggleDirection, view.toggleMinigame }) toggle.group = group;
            view.inputEvent = Scenes.Child<InputField>(c, "PnlEvent/InputEvent");
            view.pnlEventState = Panel(c, "PnlEventState", "TextEvent", "TextEventState");
            view.toggleIsEventUnlocked = Scenes.Child<Toggle>(c, "PnlEventState/ToggleIsEventUnlocked");
            view.btnLeftEventState = Button(c, "PnlEventState/BtnLeft");
            view.btnRightEventState = Button(c, "PnlEventState/BtnRight");
            view.pnlEventEntryContainer = Panel(c, "PnlEventEntryContainer");
            // The entry rows are numbered 1 to 5, unlike the items, which start at 0. Array slot 0
            // holds PnlEntry_1.
            view.btnEventEntryStateContainer = Enumerable.Range(1, 5).Select(i =>
            {
                var entry = "PnlEventEntryContainer/PnlEntry_" + i;
                // The state text is made under each entry, but only the entry's left and right
                // buttons are stored.
                Scenes.Child<TextMeshProUGUI>(c, entry + "/TextEventEntryState");
                return new DialogueDebugUIView.LeftRightButton { btnLeft = Button(c, entry + "/BtnLeft"), btnRight = Button(c, entry + "/BtnRight") };
            }).ToArray();
            return view;
        }

        static BaseUIView SequenceConsole(GameObject canvas)
        {
            GameObject c;
            var view = Panel<SequenceConsoleDebugUIView>(canvas, "SequenceConsoleDebugUI", out c);
            view.sequenceInputField = Scenes.Child<InputField>(c, "InputSequence");
            return view;
        }

        static BaseUIView LevelSelection(GameObject canvas)
        {
            GameObject c;
            var view = Panel<LevelSelectionDebugUIView>(canvas, "LevelSelectionDebugUI", out c);
            // The view keeps only the container's transform, not the GameObject.
            view.LevelBtnContainer = Scenes.Child(c, "LevelBtnContainer").transform;
            return view;
        }

        static BaseUIView Data(GameObject canvas)
        {
            GameObject c;
            var view = Panel<DataDebugUIView>(canvas, "DataDebugUI", out c);
            view.btnGameDataSave = Button(c, "BtnGameDataSave");
            view.btnGameDataReset = Button(c, "BtnGameDataReset");
            view.btnCurrencyReset = Button(c, "BtnCurrencyReset");
            // The object's name, "BtnAllSavedProductReset", is shorter than the view's field name.
            view.btnAllSavedProductInEncryptedStorageReset = Button(c, "BtnAllSavedProductReset");
            return view;
        }

        static BaseUIView Convenience(GameObject canvas)
        {
            GameObject c;
            var view = Panel<ConvenienceDebugUIView>(canvas, "ConvenienceDebugUI", out c);
            view.allIAPEventUnlockButton = Button(c, "BtnAllIAPEventUnlock");
            view.completeAllEventButton = Button(c, "BtnCompleteAllEvent");
            view.endingCountInputField = Scenes.Child<InputField>(c, "InputEndingCount");
            view.showLogToggle = Scenes.Child<Toggle>(c, "ToggleShowLog");
            return view;
        }

        /// A panel row at path with its texts.
        static Transform Panel(GameObject parent, string path, params string[] texts)
        {
            // The texts are made as direct children of the row, and the row's transform, not its
            // GameObject, is returned to the view.
            var row = Scenes.Child(parent, path);
            foreach (var text in texts) Scenes.Child<TextMeshProUGUI>(row, text);
            return row.transform;
        }

        /// A button with its label.
        static Button Button(GameObject parent, string path)
        {
            var button = Scenes.Child<Button>(parent, path);
            // Each button gets a TextMeshPro label named "Text" as its child; the label is not
            // stored.
            Scenes.Child<TextMeshProUGUI>(button.gameObject, "Text");
            return button;
        }
    }
}

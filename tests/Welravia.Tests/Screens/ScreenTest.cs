using System;
using System.Collections.Generic;
using Host;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Welravia.Tests
{
    /// Boots the game and lets the intro's first load (LoadAllDataCommand) run before a test changes anything; helpers
    /// for the screen tests: reboot in the same data folder, reach a screen through the menu bar, tap its parts.
    public abstract class ScreenTest : GameTest
    {
        protected ScreenTest(bool boot = true) : base(boot)
        {
            if (boot) Run(0.2f);
        }

        /// Boots again in the same data folder (what the player sees after restarting the app).
        protected void Reboot()
        {
            Boot.Start(DataDir);
            Assert.True(RunUntil(() => uFrameKernel.IsKernelLoaded, 5f), "kernel did not load");
            Run(0.2f);
        }


        /// The menu bar's buttons ("LeftButtonGroup/ButtonAchievement", "RightButtonGroup/ButtonSettings", ...).
        protected const string MenuBar = "DontDestroyObject/Canvas/MenuBarUI/UIContainer/GroupBottomUI/BottomMenuInOut/ImageBackground/";

        /// The user, back in the main menu after playing Quest_1's first entry (chapter 0), taps "tap to start" (the
        /// chapters open on chapter 0) and chapter 0 (its quests open and show the menu bar).
        protected static void ToQuestSelection()
        {
            PlayToMainMenu();
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            TapToStart();
            Tap("MainMenuScene/Canvas/ChapterSelectionScreen/UIContainer/ScrollRect/Viewport/Content/ChapterNode_0/UIContainer");
            Assert.True(RunUntil(() => GameObject.Find(MenuBar) != null, 2f), "no menu bar");
        }

        /// From the quest selection, the user taps the menu bar's button and the screen T it opens shows.
        protected static T OpenFromMenuBar<T>(string button) where T : BaseUIView
        {
            ToQuestSelection();
            Tap(MenuBar + button);
            var view = Object.FindObjectOfType<T>();
            Assert.True(view.uiContainer.activeInHierarchy, typeof(T).Name + " is not showing");
            return view;
        }

        /// The user taps the open modal popup's button n (1: confirm).
        protected static void TapModalButton(int n) { Tap("DontDestroyObject/PopupCanvas/BaseModalPopupUI/UIContainer/PnlPopupUI/BtnGroup/BtnButton" + n); }

        /// The user taps the object at the path under the screen's uiContainer ("/path": under the view itself).
        protected static void Tap(BaseUIView view, string path) { Tap(Find<Transform>(view, path).gameObject); }

        protected static string LuaString(string variable) { return DialogueLua.GetVariable(variable).AsString; }

        /// The event published when a quest conversation ends.
        protected static ConversationEvent QuestEnd(string questFullName)
        {
            var info = new ConversationInfo("Quest/Test") { EventDetailInfo = new EventDetailInfo(questFullName) };
            return new ConversationEvent { State = ConversationEventState.End, ConversationType = ConversationType.Quest, ConversationInfo = info };
        }

        /// A screen as a scene holds it: an inactive object on a canvas with the children the view finds by path
        /// under its uiContainer ("path", "path:Type" for a component, "/path" under the view itself), the view added,
        /// then activated and bound by the kernel.
        protected static T Screen<T>(params string[] children) where T : BaseUIView
        {
            return Screen<T>(null, children);
        }

        /// The same, with arrange putting more under the uiContainer before the view is added.
        protected static T Screen<T>(Action<GameObject> arrange, params string[] children) where T : BaseUIView
        {
            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<UnityEngine.UI.CanvasScaler>();
            var go = Scenes.Child(canvas, typeof(T).Name);
            go.SetActive(false);
            var container = Scenes.Child(go, "UIContainer");
            container.SetActive(false);
            foreach (var spec in children)
                if (spec.StartsWith("/")) AddChild(go, spec.Substring(1)); else AddChild(container, spec);
            if (arrange != null) arrange(container);
            var view = go.AddComponent<T>();
            view.uiContainer = container;
            go.SetActive(true);
            Assert.True(RunUntil(() => view.IsBound, 2f), typeof(T).Name + " was not bound");
            Run(0.1f);
            return view;
        }

        protected static GameObject AddChild(GameObject parent, string spec)
        {
            var parts = spec.Split(':');
            var child = Scenes.Child(parent, parts[0]);
            for (int i = 1; i < parts.Length; i++)
            {
                var type = Type.GetType("UnityEngine.UI." + parts[i] + ", Stubs") ?? Type.GetType("TMPro." + parts[i] + ", Stubs")
                           ?? Type.GetType("UnityEngine." + parts[i] + ", Stubs") ?? Type.GetType("DoozyUI." + parts[i] + ", Stubs");
                Assert.True(type != null, "no type " + parts[i]);
                if (child.GetComponent(type) == null) child.AddComponent(type);
            }
            return child;
        }

        protected static T Find<T>(Component view, string path) where T : Component
        {
            var t = path.StartsWith("/") ? view.transform.Find(path.Substring(1)) : ((BaseUIView)view).uiContainer.transform.Find(path);
            Assert.True(t != null, "no " + path);
            return t.GetComponent<T>();
        }
    }
}

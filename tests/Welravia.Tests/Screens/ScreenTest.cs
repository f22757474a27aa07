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
        internal const string MenuBar = "DontDestroyObject/Canvas/MenuBarUI/UIContainer/GroupBottomUI/BottomMenuInOut/ImageBackground/";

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

        /// The component T at the path under the screen's uiContainer ("/path": under the view itself).
        protected static T Find<T>(Component view, string path) where T : Component
        {
            var t = path.StartsWith("/") ? view.transform.Find(path.Substring(1)) : ((BaseUIView)view).uiContainer.transform.Find(path);
            Assert.True(t != null, "no " + path);
            return t.GetComponent<T>();
        }
    }
}

using System;
using System.Collections.Generic;
using Host;
using uFrame.Kernel;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// Boots the game and lets the intro's first load run; helpers to record published messages and to build a screen's
    /// objects by path ("path", "path:Type:Type" adds those components).
    public abstract class InfoTest : GameTest
    {
        protected InfoTest() { Run(0.2f); }

        protected static List<T> Record<T>()
        {
            var list = new List<T>();
            uFrameKernel.EventAggregator.GetEvent<T>().Subscribe(list.Add);
            return list;
        }

        /// Taps the dialogue UI's continue buttons until the conversation is over.
        protected static bool TapThroughConversation()
        {
            var ui = UnityEngine.Object.FindObjectOfType<MMDialogueUI>();
            return RunUntil(() =>
            {
                if (!PixelCrushers.DialogueSystem.DialogueManager.IsConversationActive) return true;
                foreach (var b in new[] { ui.dialogue.pcSubtitle.continueButton, ui.dialogue.npcSubtitle.continueButton })
                    if (b != null && b.gameObject.activeInHierarchy && b.interactable) { b.onClick.Invoke(); break; }
                return !PixelCrushers.DialogueSystem.DialogueManager.IsConversationActive;
            }, 20f);
        }

        /// The event published when a quest conversation ends.
        protected static ConversationEvent QuestEnd(string questFullName)
        {
            var info = new ConversationInfo("Quest/Test") { EventDetailInfo = new EventDetailInfo(questFullName) };
            return new ConversationEvent { State = ConversationEventState.End, ConversationType = ConversationType.Quest, ConversationInfo = info };
        }

        /// A screen as a scene holds it: an inactive object on a canvas with the children the view finds under its
        /// uiContainer, whatever else arrange puts there, the view added, then activated and bound by the kernel.
        protected static T Screen<T>(Action<GameObject> arrange, params string[] children) where T : BaseUIView
        {
            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<UnityEngine.UI.CanvasScaler>();
            var go = Scenes.Child(canvas, typeof(T).Name);
            go.SetActive(false);
            var container = Scenes.Child(go, "UIContainer");
            container.SetActive(false);
            foreach (var spec in children) AddChild(container, spec);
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
                           ?? Type.GetType("UnityEngine." + parts[i] + ", Stubs");
                Assert.True(type != null, "no type " + parts[i]);
                if (child.GetComponent(type) == null) child.AddComponent(type);
            }
            return child;
        }

        protected static T Find<T>(BaseUIView view, string path) where T : Component
        {
            var t = view.uiContainer.transform.Find(path);
            Assert.True(t != null, "no " + path);
            return t.GetComponent<T>();
        }
    }
}

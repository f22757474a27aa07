using System.Linq;
using HedgehogTeam.EasyTouch;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// The user's way to the minigames of a new game in Hall1910: walk (tap the ground), talk to the character who
    /// starts one (tap its trigger icon), continue the dialogue's lines.
    public static class MinigamePlay
    {
        /// Runs until the new game's level (Hall1910) has started with the characters its data places.
        public static void InHall1910(System.Func<GameManagerViewModel> gameManager)
        {
            Assert.True(Host.Boot.RunUntil(() => gameManager().GameStatus == GameStatus.Normal
                && MMTools.GetObject(ObjectType.Character, "Phantom") != null, 20f), "in Hall1910");
        }

        /// The user taps the ground at a world point and the player walks there.
        public static void WalkTo(Vector3 world)
        {
            var g = new Gesture { position = Camera.main.WorldToScreenPoint(world) };
            EasyTouch.RaiseTouchDown(g);
            EasyTouch.RaiseTouchUp(g);
            var agent = WorldLevel.Player.GetComponent<PolyNav.PolyNavAgent>();
            Assert.True(Host.Boot.RunUntil(() => !agent.hasPath, 10f), "walked");
        }

        /// Walks to the character and taps its trigger icon (its Minigame conversation starts).
        public static void TalkTo(string character)
        {
            var npc = MMTools.GetObject(ObjectType.Character, character);
            WalkTo(npc.transform.position);
            var icon = npc.transform.Find("TriggerIcon/ButtonTriggerIcon").gameObject;
            Assert.True(Host.Boot.RunUntil(() => icon.activeInHierarchy && icon.GetComponentInParent<Canvas>().enabled, 2f), "icon shown");
            Assert.True(UserInput.Tap(icon), "icon took no tap");
        }

        /// The user taps the dialogue's continue buttons until the conversation ends.
        public static void TalkToTheEnd()
        {
            var ui = Object.FindObjectOfType<MMDialogueUI>();
            while (DialogueManager.IsConversationActive)
            {
                Button next = null;
                Assert.True(Host.Boot.RunUntil(() => !DialogueManager.IsConversationActive
                    || (next = new[] { ui.dialogue.npcSubtitle.continueButton, ui.dialogue.pcSubtitle.continueButton }
                        .FirstOrDefault(b => b.gameObject.activeInHierarchy && b.transform.Find("ImgSkip").gameObject.activeSelf)) != null, 5f), "a line to continue");
                if (next != null) Assert.True(UserInput.Tap(next.gameObject), "continue took no tap");
                Engine.RunFrames(2);
            }
        }
    }
}

using System.Linq;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// A new game in Hall1910 (WorldLevel), where the level's data places the characters who start the minigames: the
    /// user walks to one, taps its trigger icon, plays, then continues the dialogue's lines.
    public abstract class MinigameLevel : WorldLevel
    {
        /// The level object's iso position (a character, a zone).
        protected static Vector3 Iso(GameObject go) { return go.GetComponent<IsoTransform>().Position; }

        /// Walks to the character and taps its trigger icon (its Minigame conversation starts).
        protected static void TalkTo(string character)
        {
            var npc = MMTools.GetObject(ObjectType.Character, character);
            WalkTo(Iso(npc));
            var icon = npc.transform.Find("TriggerIcon/ButtonTriggerIcon").gameObject;
            Assert.True(RunUntil(() => icon.activeInHierarchy && icon.GetComponentInParent<Canvas>().enabled, 2f), "icon shown");
            Tap(icon);
        }

        /// The user talks to the character who starts the minigame, which then runs (Minigame status).
        protected static void StartWith(string character)
        {
            TalkTo(character);
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Minigame, 5f), "minigame started");
            Engine.RunFrames(2);
        }

        /// The user taps the dialogue's continue buttons until the conversation ends.
        protected static void TalkToTheEnd()
        {
            var ui = Object.FindObjectOfType<MMDialogueUI>();
            while (DialogueManager.IsConversationActive)
            {
                Button next = null;
                Assert.True(RunUntil(() => !DialogueManager.IsConversationActive
                    || (next = new[] { ui.dialogue.npcSubtitle.continueButton, ui.dialogue.pcSubtitle.continueButton }
                        .FirstOrDefault(b => b.gameObject.activeInHierarchy && b.transform.Find("ImgSkip").gameObject.activeSelf)) != null, 5f), "a line to continue");
                if (next != null) Tap(next.gameObject);
                Engine.RunFrames(2);
            }
        }
    }
}

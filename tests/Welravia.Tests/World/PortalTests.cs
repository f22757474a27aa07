/*
 * Checks the Front1910 portal in the first level. While locked at chapter 0, its sprite is hidden
 * and walking onto it records no scene transition. After the Lua call unlocks it, the sprite and
 * name UI show and the actor's IsUnlocked field is true. Walking onto it then records one
 * transition to Level_Front1910, and the game reaches Front1910 in Normal status with a player
 * present.
 */
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class PortalTests : WorldLevel
    {
        [Fact]
        public void AnUnlockedInnerPortalShowsItselfAndTakesThePlayerToTheNextLevel()
        {
            // The level's inner portal to Front1910 (actor Portal_X_Front1910, unlocked from chapter 1) at (-3, 0, -3).
            var atPortal = new Vector3(-3, 0, -3);
            var portal = Field("Portals/Portal_X_Front1910");
            var sprite = portal.transform.Find("Sprite").gameObject;
            var nameUI = portal.transform.Find("NameUI").gameObject;
            Assert.False(sprite.activeSelf);                           // chapter 0: still locked
            Assert.Equal("To the Opera Front", nameUI.GetComponentInChildren<TextMeshProUGUI>(true).text);

            // The same recorded list is checked empty after the locked walk and holding exactly
            // one transition after the unlocked walk.
            var transitions = Record<SceneTransitionCommand>();
            WalkTo(atPortal);
            Assert.Empty(transitions);                                 // a locked portal does nothing
            WalkTo(Vector3.zero);

            Lua.Run("SetPortalUnlocked(\"Portal_X_Front1910\", true)");
            Assert.True(sprite.activeSelf && nameUI.activeSelf);
            Assert.True(DialogueLua.GetActorField("Portal_X_Front1910", "IsUnlocked").AsBool);

            WalkTo(atPortal);
            Assert.Equal("Level_Front1910", Assert.Single(transitions).LoadSceneName);
            // Waits up to 20 seconds, needing both the Lua level name and GameStatus Normal before
            // the load counts as done.
            Assert.True(RunUntil(() => DialogueLua.GetVariable("CurLevelName").AsString == "Front1910" && GameManager.GameStatus == GameStatus.Normal, 20f),
                "not in Front1910");
            Assert.NotNull(Field("Characters/Player"));
        }
    }
}

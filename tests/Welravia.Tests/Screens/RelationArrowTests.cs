using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Welravia.Tests
{
    /// The relation map's arrows on the character info screen, from the subject's tile to the target's.
    public class RelationArrowTests : ScreenTest
    {
        static Vector2 TileAt(CharacterInfoUIView view, string name) { return ((RectTransform)Find<Transform>(view, "Characters/" + name)).anchoredPosition; }

        // A load that unlocks Erik's line with Raoul (SetRelationArrowsCommand) shows that arrow,
        // drawn at once, and no other; an arrow enabled with shouldPlayAnim grows one segment after another until it
        // reaches every point; each flag acts once.
        [Fact]
        public void UnlockedRelationsShowTheirArrowDrawnAtOnceOrGrowing()
        {
            var view = OpenFromMenuBar<CharacterInfoUIView>("LeftButtonGroup/ButtonCharacterInfo");
            var arrow = Find<RelationArrow>(view, "Arrows/Erik_Raoul");
            var renderer = arrow.GetComponent<UIArrowRenderer>();
            Assert.False(arrow.gameObject.activeSelf);
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1,2");
            Publish(new LoadAllDataCommand());
            Assert.True(arrow.gameObject.activeSelf);
            Assert.False(Find<Transform>(view, "Arrows/Erik_Daroga").gameObject.activeSelf);
            Assert.False(Find<Transform>(view, "Arrows/Raoul_Erik").gameObject.activeSelf);
            var line = new[] { TileAt(view, "Erik"), TileAt(view, "Raoul") };
            Assert.Equal(line, renderer.Points);
            Assert.False(arrow.shouldSetPoints);

            arrow.gameObject.SetActive(false);
            arrow.shouldPlayAnim = true;
            arrow.gameObject.SetActive(true);
            Assert.Equal(2, renderer.Points.Length);
            Assert.Equal(line[0], renderer.Points[1]);                 // the segment starts at its origin
            Run(2f);
            Assert.Equal(line, renderer.Points);

            arrow.gameObject.SetActive(false);
            arrow.gameObject.SetActive(true);                          // no flag: the line stays as it is
            Assert.Equal(line, renderer.Points);
        }

        // The line unlocked in play by Quest_1's entry 2 (Erik, then the stairs tile, in the first level) has
        // its arrow on the character info screen opened from the pause popup's menu bar, with no load in between.
        [Fact]
        public void ALineUnlockedInPlayShowsItsArrow()
        {
            PlayToLevel();
            PlayThroughTests.PlayQuest1ToEntry2();
            Tap(LevelUITest.Hud + "ButtonPause");
            Tap(MenuBar + "LeftButtonGroup/ButtonCharacterInfo");
            var view = Object.FindObjectOfType<CharacterInfoUIView>();
            Assert.True(view.uiContainer.activeInHierarchy);
            Assert.True(Find<Transform>(view, "Arrows/Erik_Raoul").gameObject.activeSelf);
        }
    }
}

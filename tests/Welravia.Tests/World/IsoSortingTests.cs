using Assets.UltimateIsometricToolkit.Scripts.Core;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// The sorting of the level's own iso objects: Hall1910's field sorts by size, Front1910's (behind Hall1910's
    /// portal) topologically. Erik (3, 0, 3) and Raoul (5, 0, 5) stand behind the player (origin) on the diagonal.
    public class IsoSortingTests : WorldLevel
    {
        static IsoTransform Iso(GameObject go) { return go.GetComponent<IsoTransform>(); }

        // The sequence the game's conversations remove a character with; returns once it is gone from the field.
        static void DestroyCharacter(IsoTransform character)
        {
            DialogueManager.PlaySequence("DestroyCharacter(" + character.name + ", false)");
            Assert.True(RunUntil(() => character == null || !character.gameObject.activeInHierarchy, 2f), character.name + " stays");
            Engine.RunFrames(1);
        }

        [Fact]
        public void SizeSortingGivesTheFrontmostTheLowestDepthAndResortsAfterAMoveOrRemoval()
        {
            var player = Iso(Player);
            var erik = Iso(Field("Characters/Erik"));
            var raoul = Iso(Field("Characters/Raoul"));
            Assert.True(player.Depth < erik.Depth && erik.Depth < raoul.Depth, "depths " + player.Depth + ", " + erik.Depth + ", " + raoul.Depth);
            Assert.Equal(300f, raoul.Depth);                  // in front of nothing
            // Placed on screen from the iso position (x and y), keeping the depth.
            var musicBox = Iso(Field("Items/Music_Box"));
            Assert.Equal(musicBox.Position.IsoToUnitySpace().x, musicBox.transform.position.x, 3);

            var erikDepth = erik.Depth;
            WalkTo(new Vector3(5, 0, 9));                     // now behind the two others (walking round them)
            Assert.Equal(300f, player.Depth);
            Assert.Equal(299f, raoul.Depth);
            Assert.Equal(erikDepth - 1, erik.Depth);

            DestroyCharacter(raoul);                          // removed from the sorting
            Assert.Equal(erikDepth, erik.Depth);
            Assert.Equal(300f, player.Depth);
        }

        [Fact]
        public void TopologicalSortingWritesDecreasingDepthsFromTheBackAndKeepsWorkingAfterARemoval()
        {
            // Through the portal to Front1910, where the data creates Erik at the entrance (the origin).
            WalkOntoTheFront1910Portal();
            Assert.True(RunUntil(() => DialogueLua.GetVariable("CurLevelName").AsString == "Front1910" && GameManager.GameStatus == GameStatus.Normal, 20f),
                "not in Front1910");
            Assert.IsType<IsoTopologicalSorting>(Field("IsoSorting").GetComponent<SortingStrategy>());
            var player = Iso(Player);
            var erik = Iso(Field("Characters/Erik"));
            var entrance = Iso(Field("Entrances/Entrance_Front1910"));

            WalkTo(new Vector3(2, 0, 2));                     // behind Erik and the entrance, which overlap each other
            Assert.Equal(300f, player.Depth);
            Assert.Equal(new[] { 298f, 299f }, new[] { Mathf.Min(erik.Depth, entrance.Depth), Mathf.Max(erik.Depth, entrance.Depth) });

            DestroyCharacter(erik);
            WalkTo(new Vector3(-2, 0, -2));                   // in front of the entrance
            Assert.Equal(299f, player.Depth);
            Assert.Equal(300f, entrance.Depth);
        }

        [Fact]
        public void GOAnimMovesAndJumpsAnIsoObjectOverTimeThroughCoroutines()
        {
            // The field's GOAnim (nothing in the game calls it) moves the level's music box from (-3, 0, 3).
            var anim = GOAnim.instance;
            Assert.Same(Field("GOAnim").GetComponent<GOAnim>(), anim);
            var iso = Iso(Field("Items/Music_Box"));
            Assert.Equal(new Vector3(-3, 0, 3), iso.Position);

            anim.StartCoroutine(anim.MoveTo(iso, new Vector3(0, 0, 3), 3f));
            Engine.RunSeconds(0.5f);
            Assert.InRange(iso.Position.x, -1.8f, -1.2f);     // halfway after half the time
            Engine.RunSeconds(1f);
            Assert.Equal(new Vector3(0, 0, 3), iso.Position);    // ends on the destination, not past it

            anim.StartCoroutine(anim.Jump(iso, new Vector3(0, 0, 5), 1f, 2f));
            Engine.RunFrames(15);                            // half way: the arc adds the full height
            Assert.InRange(iso.Position.z, 4.8f, 5.1f);
            Engine.RunFrames(30);
            Assert.Equal(new Vector3(0, 0, 5), iso.Position);
        }
    }
}

using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class IsoSortingTests : GameTest
    {
        public IsoSortingTests() : base(false) { }

        // Three overlapping boxes, each a half step further back on x and z than the one before.
        static IsoTransform[] ThreeOverlapping()
        {
            var isos = new IsoTransform[3];
            for (int i = 0; i < 3; i++)
            {
                isos[i] = new GameObject("Iso" + i).AddComponent<IsoTransform>();
                isos[i].Position = new Vector3(0.5f * i, 0, 0.5f * i);
            }
            return isos;
        }

        // JOBS 25.1
        [Fact]
        public void SizeSortingGivesTheFrontmostTheLowestDepthAndResortsAfterAMoveOrRemoval()
        {
            new GameObject("Sorter").AddComponent<IsoSizeSorting>();
            var iso = ThreeOverlapping();
            Engine.Tick(1f / 30);
            Assert.Equal(new[] { 298f, 299f, 300f }, new[] { iso[0].Depth, iso[1].Depth, iso[2].Depth });
            // Placed on screen from the iso position (x and y), keeping the depth.
            Assert.Equal(Assets.UltimateIsometricToolkit.Scripts.Utils.Isometric.IsoToUnitySpace(iso[1].Position).x, iso[1].transform.position.x, 3);

            iso[0].Position = new Vector3(5, 0, 5);          // now behind the two others
            Engine.Tick(1f / 30);
            Assert.Equal(new[] { 300f, 298f, 299f }, new[] { iso[0].Depth, iso[1].Depth, iso[2].Depth });

            iso[1].gameObject.SetActive(false);              // removed from the sorting
            Engine.Tick(1f / 30);
            Assert.Equal(299f, iso[2].Depth);
            Assert.Equal(300f, iso[0].Depth);
        }

        // JOBS 25.2
        [Fact]
        public void TopologicalSortingWritesDecreasingDepthsFromTheBackAndKeepsWorkingAfterARemoval()
        {
            new GameObject("Sorter").AddComponent<IsoTopologicalSorting>();
            var iso = ThreeOverlapping();
            Engine.Tick(1f / 30);
            Assert.Equal(new[] { 298f, 299f, 300f }, new[] { iso[0].Depth, iso[1].Depth, iso[2].Depth });

            iso[1].gameObject.SetActive(false);
            Engine.Tick(1f / 30);
            Assert.Equal(299f, iso[0].Depth);
            Assert.Equal(300f, iso[2].Depth);
        }

        // JOBS 25.3
        [Fact]
        public void GOAnimMovesAndJumpsAnIsoObjectOverTimeThroughCoroutines()
        {
            var anim = new GameObject("GOAnim").AddComponent<GOAnim>();
            Assert.Same(anim, GOAnim.instance);
            var iso = new GameObject("Mover").AddComponent<IsoTransform>();

            anim.StartCoroutine(GOAnim.instance.MoveTo(iso, new Vector3(3, 0, 0), 3f));
            Engine.RunSeconds(0.5f);
            Assert.InRange(iso.Position.x, 1.2f, 1.8f);      // halfway after half the time
            Engine.RunSeconds(1f);
            Assert.InRange(iso.Position.x, 2.89f, 3.11f);

            anim.StartCoroutine(GOAnim.instance.Jump(iso, new Vector3(3, 0, 2), 1f, 2f));
            Engine.RunFrames(15);                            // half way: the arc adds the full height
            Assert.InRange(iso.Position.z, 1.8f, 2.1f);
            Engine.RunFrames(30);
            Assert.Equal(new Vector3(3, 0, 2), iso.Position);
        }
    }
}

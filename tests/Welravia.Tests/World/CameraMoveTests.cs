/*
 * These tests cover the camera mover in a new game's first level. They drive it with published
 * commands and then assert where the camera ends up. With tracking on, the camera eases towards
 * the target plus an offset, whose default is (0, 0.43). Pans, zooms on a point and snaps bypass
 * that easing and turn tracking off until it is set again. All positions are compared on x and y
 * with a tolerance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Welravia.Tests
{
    /// The camera jobs inside the first level of a new game (the camera tracks the player, standing at the origin).
    /// The level's camera boundary is 40 x 20 units around the origin;
    /// at 1920x1080 with the 1280x720 UI reference the camera shows 3.6 units up and 6.4 across, so its centre stays
    /// within x -13.6..13.6 and y -6.4..6.4.
    public class CameraMoveTests : WorldLevel
    {
        /// <summary>
        /// Both fields are set once per test in the constructor; the mover is the component on the
        /// main camera.
        /// </summary>
        readonly Camera camera;
        readonly CameraMoveControllerVC mover;

        public CameraMoveTests()
        {
            camera = Camera.main;
            mover = camera.GetComponent<CameraMoveControllerVC>();
        }

        /// The level's music box, at iso (-3, 0, 3): Unity (-5.196, 0).
        static Transform MusicBox { get { return Field("Items/Music_Box").transform; } }

        /// <summary>
        /// Only x and y are compared, so the camera's z never affects the result.
        /// </summary>
        void AssertCameraAt(float x, float y, float precision = 0.05f)
        {
            var p = camera.transform.position;
            Assert.True(Mathf.Abs(p.x - x) < precision && Mathf.Abs(p.y - y) < precision, "camera at " + p + ", expected (" + x + ", " + y + ")");
        }

        [Fact]
        public void CameraFollowsThePlayerWithTheOffsetInsideTheBoundaryUntilTheLevelEnds()
        {
            Assert.Equal(3.6f, camera.orthographicSize, 3);
            Assert.True(mover.isTargetTracking);
            var agent = Player.GetComponent<PolyNav.PolyNavAgent>();
            TapGround(new Vector2(3, 2));
            Run(0.5f);
            // Half a second after the tap the camera is only partway to the player, which shows it
            // eases rather than snaps.
            Assert.True(camera.transform.position.x > 0.1f && camera.transform.position.x < 2.5f, "lerps after the player");
            Assert.True(RunUntil(() => !agent.hasPath));
            Run(5f);
            // The 0.43 is the default y offset that ResetCameraOffsetCommand also restores.
            AssertCameraAt(Player.transform.position.x, Player.transform.position.y + 0.43f);

            // Sixteen taps, each 2.5 across and 1.5 up, take the player well past the boundary, so
            // the camera stops at its corner limit.
            for (int i = 0; i < 16; i++)                       // out of the level: the camera stays inside it
            {
                TapGround((Vector2)Player.transform.position + new Vector2(2.5f, 1.5f));   // a tap on the screen
                Assert.True(RunUntil(() => !agent.hasPath));
            }
            Run(5f);
            AssertCameraAt(13.6f, 6.4f);

            // Once the level-end event is in, a target change with isDirect false no longer moves
            // the camera.
            Publish(new LevelEndReadyEvent { State = LevelEndReadyEventState.End });
            Publish(new ChangeCameraTargetCommand { targetObject = MusicBox, isDirect = false });
            Run(1f);
            AssertCameraAt(13.6f, 6.4f);
        }

        [Fact]
        public void ZoomTweensTheSizeFromTheDefaultAndAZoomOnAPointStopsTracking()
        {
            bool done = false;
            // The zoom divides the default size: 3.6 / 2 = 1.8 after 1 s, and the callback runs
            // only at the end.
            Publish(new ZoomCameraCommand(2f, 1f, () => done = true));
            Run(0.5f);
            Assert.False(done);
            Run(0.6f);
            Assert.True(done);
            Assert.Equal(1.8f, camera.orthographicSize, 3);

            Publish(new ZoomCameraCommand(new Vector3(3, 1, 0), 1.5f, 0.5f));
            Assert.False(mover.isTargetTracking);
            Run(0.7f);
            // 3.6 / 1.5 = 2.4, not 1.8 / 1.5, so each zoom starts from the default size. A zoom on
            // a point centres the camera on it with no offset.
            Assert.Equal(2.4f, camera.orthographicSize, 3);
            AssertCameraAt(3f, 1f);
        }

        [Fact]
        public void ShakeMovesTheCameraAroundAndBackThenCallsBack()
        {
            // Tracking is off so that only the shake moves the camera; after about 0.55 s in all
            // it is back within 0.01 of where it started.
            Publish(new SetCameraTargetTrackingCommand { active = false });
            var start = camera.transform.position;
            bool done = false, moved = false;
            Publish(new ShakeCameraCommand(new Vector2(0.5f, 0.5f), 10f, 0.6f, () => done = true));
            for (int i = 0; i < 15; i++) { Engine.Tick(Host.Boot.FrameTime); moved |= camera.transform.position != start; }
            Assert.True(moved);
            Assert.False(done);
            Run(0.3f);
            Assert.True(done);
            AssertCameraAt(start.x, start.y, 0.01f);
        }

        [Fact]
        public void MoveCameraPansToAClampedPointAndTheRoundTripComesBackAndResumesTracking()
        {
            bool done = false;
            Publish(new MoveCameraCommand(new Vector3(5, 1, 0), 0.5f, () => done = true));
            Assert.False(mover.isTargetTracking);
            Run(0.7f);
            Assert.True(done);
            // A pan keeps the offset: (5, 1) ends at (5, 1.43), and x 50 is clamped to 13.6.
            AssertCameraAt(5f, 1.43f);
            Publish(new MoveCameraCommand(new Vector3(50, 0, 0), 0.5f));
            Run(0.7f);
            AssertCameraAt(13.6f, 0.43f);

            done = false;
            var start = camera.transform.position;
            var back = Vector3.zero;
            bool trackingAtEnd = false;
            Publish(new MoveRoundCameraCommand(new Vector3(10, -2, 0), 0.5f, 0.5f, 0.5f, () =>
            {
                done = true; back = camera.transform.position; trackingAtEnd = mover.isTargetTracking;
            }));
            Run(0.8f);
            // At 0.8 s, inside the 0.5 + 0.5 + 0.5 s round trip, the camera is at the far point
            // (10, -2 + 0.43) with tracking off. By the callback it is back at the start with
            // tracking on.
            AssertCameraAt(10f, -1.57f);
            Assert.False(mover.isTargetTracking);
            Run(0.8f);
            Assert.True(done);
            Assert.True(Vector2.Distance(back, start) < 0.05f, "came back to " + back);
            Assert.True(trackingAtEnd);
        }

        [Fact]
        public void OffsetTargetAndTrackingCanBeChanged()
        {
            bool done = false;
            Publish(new ChangeCameraOffsetCommand(new Vector2(1, -1), () => done = true));
            Assert.True(done);
            // The new offset is added to the default: (1, -1) + (0, 0.43) = (1, -0.57), and the
            // callback runs at once.
            Assert.Equal(new Vector2(1, -0.57f), mover.targetOffset);
            Publish(new ResetCameraOffsetCommand());
            Assert.Equal(new Vector2(0, 0.43f), mover.targetOffset);

            Publish(new ChangeCameraTargetCommand { targetObject = MusicBox, isDirect = true });
            // A direct target change snaps at once and leaves out the offset.
            AssertCameraAt(-5.196f, 0f);                      // snapped, without the offset

            Publish(new SetCameraTargetTrackingCommand { active = false });
            Publish(new ChangeCameraTargetCommand { targetObject = Player.transform, isDirect = false });
            WalkTo(new Vector3(2, 0, -2));                    // the player, the target again, walks towards Unity (3.46, 0)
            Run(1f);
            // With tracking off the camera stays on the music box while the player walks; turning
            // tracking back on eases it to the player plus the offset.
            AssertCameraAt(-5.196f, 0f);
            Publish(new SetCameraTargetTrackingCommand { active = true });
            Run(5f);
            AssertCameraAt(Player.transform.position.x, Player.transform.position.y + 0.43f);
        }
    }
}

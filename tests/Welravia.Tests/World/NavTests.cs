using Assets.UltimateIsometricToolkit.Scripts.Utils;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PolyNav;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// No tree the host's scenes or prefabs hold runs the path-finding tasks, so the test gives one to a character the
    /// level already places: Erik, at (3, 0, 3) in the first level, walked by his agent on the level's PolyNav map.
    public class NavTests : WorldLevel
    {
        static void AssertAt(Vector3 iso, PolyNavAgent agent)
        {
            var unity = iso.IsoToUnitySpace();
            Assert.True(Vector2.Distance(agent.position, new Vector2(unity.x, unity.y)) <= agent.stoppingDistance + 0.01f,
                "agent at " + agent.position + ", goal " + unity);
        }

        // MoveFindingPath / MoveFindingPathWithSpeed: a PolyNav agent walks the character to the iso point
        [Fact]
        public void PathFindingTasksWalkTheCharacterToTheIsoDestination()
        {
            var go = Field("Characters/Erik");
            var agent = go.GetComponent<PolyNavAgent>();
            Assert.Same(Field("PolyNav2D").GetComponent<PolyNav2D>(), agent.map);
            var speed = agent.maxSpeed;
            var tree = Tree(go, new MoveFindingPath { destination = new Vector3(5, 0, 1) });
            Engine.Tick(Host.Boot.FrameTime);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);   // sets the goal and succeeds at once
            Assert.True(agent.hasPath);
            Engine.RunSeconds(3f);
            AssertAt(new Vector3(5, 0, 1), agent);
            Assert.False(agent.hasPath);

            // With speed: runs until the agent arrives, at the given speed, then restores the agent's speed.
            Object.Destroy(tree);
            Engine.Tick(Host.Boot.FrameTime);
            tree = Tree(go, new MoveFindingPathWithSpeed { destination = new Vector3(1, 0, 5), speed = 6f });
            Engine.Tick(Host.Boot.FrameTime);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            Assert.Equal(6f, agent.maxSpeed);
            Engine.RunSeconds(3f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            AssertAt(new Vector3(1, 0, 5), agent);
            Assert.Equal(speed, agent.maxSpeed);

            // A goal off the level's floor ends the move at once, speed restored, the character stays.
            Object.Destroy(tree);
            Engine.Tick(Host.Boot.FrameTime);
            var before = agent.position;
            tree = Tree(go, new MoveFindingPathWithSpeed { destination = new Vector3(40, 0, 0), speed = 6f });
            Engine.RunFrames(2);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal(before, agent.position);
            Assert.Equal(speed, agent.maxSpeed);

            // A move cut short (its tree ends before the agent arrives) gives the agent its speed back too.
            Object.Destroy(tree);
            Engine.Tick(Host.Boot.FrameTime);
            tree = Tree(go, new MoveFindingPathWithSpeed { destination = new Vector3(5, 0, 5), speed = 6f });
            Engine.RunFrames(3);
            Assert.Equal(6f, agent.maxSpeed);
            Object.Destroy(tree);
            Engine.Tick(Host.Boot.FrameTime);
            Assert.Equal(speed, agent.maxSpeed);
        }
    }
}

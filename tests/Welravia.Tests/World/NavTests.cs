using Assets.UltimateIsometricToolkit.Scripts.Core;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PolyNav;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class NavTests : GameTest
    {
        public NavTests() : base(false) { }

        // A walkable square map (-10..10) and a character with an iso transform and a PolyNav agent.
        static PolyNavAgent Walker()
        {
            var map = new GameObject("PolyNav2D").AddComponent<PolyNav2D>();
            map.masterPolygon = new[] { new Vector2(-10, -10), new Vector2(10, -10), new Vector2(10, 10), new Vector2(-10, 10) };
            var character = new GameObject("Christine");
            character.AddComponent<IsoTransform>();
            var agent = character.AddComponent<PolyNavAgent>();
            agent.map = map;
            agent.maxSpeed = 3f;
            return agent;
        }

        static BehaviorTree Tree(GameObject owner, Task task)
        {
            var tree = owner.AddComponent<BehaviorTree>();
            tree.AddTask(task);
            return tree;
        }

        static void AssertAt(Vector3 iso, PolyNavAgent agent)
        {
            var unity = iso.IsoToUnitySpace();
            Assert.True(Vector2.Distance(agent.position, new Vector2(unity.x, unity.y)) <= agent.stoppingDistance + 0.01f,
                "agent at " + agent.position + ", goal " + unity);
        }

        // JOBS 28.6 (MoveFindingPath / MoveFindingPathWithSpeed: a PolyNav agent walks the character to the iso point)
        [Fact]
        public void PathFindingTasksWalkTheCharacterToTheIsoDestination()
        {
            var agent = Walker();
            var go = agent.gameObject;
            var tree = Tree(go, new MoveFindingPath { destination = new Vector3(2, 0, 1) });
            Engine.Tick(1f / 30);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);   // sets the goal and succeeds at once
            Assert.True(agent.hasPath);
            Engine.RunSeconds(3f);
            AssertAt(new Vector3(2, 0, 1), agent);
            Assert.False(agent.hasPath);

            // With speed: runs until the agent arrives, at the given speed, then restores the agent's speed.
            Object.Destroy(tree);
            Engine.Tick(1f / 30);
            tree = Tree(go, new MoveFindingPathWithSpeed { destination = new Vector3(-2, 0, -2), speed = 6f });
            Engine.Tick(1f / 30);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            Assert.Equal(6f, agent.maxSpeed);
            Engine.RunSeconds(3f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            AssertAt(new Vector3(-2, 0, -2), agent);
            Assert.Equal(3f, agent.maxSpeed);

            // A goal off the map ends the move at once, speed restored, the character stays.
            Object.Destroy(tree);
            Engine.Tick(1f / 30);
            var before = agent.position;
            tree = Tree(go, new MoveFindingPathWithSpeed { destination = new Vector3(40, 0, 0), speed = 6f });
            Engine.RunFrames(2);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal(before, agent.position);
            Assert.Equal(3f, agent.maxSpeed);
        }
    }
}

using Assets.UltimateIsometricToolkit.Scripts.Utils;
using BehaviorDesigner.Runtime;
using HedgehogTeam.EasyTouch;
using PixelCrushers.DialogueSystem;
using PolyNav;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// A new game played as a user does: through the intro to the main menu, "tap to start", and on into the first
    /// level, Level_Hall1910, started by its level manager (GameStatus Normal). The player stands at the entrance (iso
    /// origin); while a quest runs the level's data places Erik at Position_Erik (3, 0, 3) and Raoul at Position_Raoul
    /// (5, 0, 5), and always the music box at Position_Music_Box (-3, 0, 3); the level holds the event tile
    /// Tile_FoyerStairs at (3, 0, -3) and the portal Portal_X_Front1910 at (-3, 0, -3).
    public abstract class WorldLevel : GameTest
    {
        protected WorldLevel()
        {
            PlayToLevel();
        }

        public static GameObject Player { get { return MMTools.GetObject(ObjectType.Character, "Player"); } }

        /// The level's object at the path under _GameSceneRoot/Field ("Characters/Erik", "Portals/...").
        internal static GameObject Field(string path) { return GameObject.Find("_GameSceneRoot/Field/" + path); }

        /// The user taps the ground at the Unity point (EasyTouch's touch down and up at its screen point).
        internal static void TapGround(Vector2 world, bool overUI = false)
        {
            var g = new Gesture { position = Camera.main.WorldToScreenPoint(new Vector3(world.x, world.y, 0)) };
            EasyTouch.RaiseTouchDown(g);
            if (overUI) EasyTouch.RaiseOverUIElement(g);
            EasyTouch.RaiseTouchUp(g);
        }

        /// A tree on the level object holding the given tasks, started by the player loop on the next frame (the game's
        /// tree assets, which its prefabs hold, are absent here).
        protected static BehaviorTree Tree(GameObject owner, params BehaviorDesigner.Runtime.Tasks.Task[] tasks)
        {
            var tree = owner.AddComponent<BehaviorTree>();
            foreach (var t in tasks) tree.AddTask(t);
            return tree;
        }

        /// The portal to Front1910 unlocked (as from chapter 1), the player walks onto it.
        protected static void WalkOntoTheFront1910Portal()
        {
            Lua.Run("SetPortalUnlocked(\"Portal_X_Front1910\", true)");
            WalkTo(new Vector3(-3, 0, -3));
        }

        /// The user taps the ground at the iso point and the player walks there.
        protected static void WalkTo(Vector3 iso)
        {
            TapGround(iso.IsoToUnitySpace());
            var agent = Player.GetComponent<PolyNavAgent>();
            Assert.True(agent.hasPath, "no walk to " + iso);
            Assert.True(RunUntil(() => !agent.hasPath, 10f), "walk to " + iso + " did not end");
            Engine.RunFrames(2);
        }
    }
}

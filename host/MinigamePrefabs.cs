// Part of the prefab table (Prefabs.cs): the behaviour trees the run-away minigame runs on its characters
// (MinigameUIView.SetRunawayMinigame looks for them among the character's children), on the bodies of the characters
// it names (every body type the GDE ObjectStatusData rows give them), and the minigame zones of the level scenes.
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameDataEditor;
using UnityEngine;
using Welravia;

namespace Host
{
    public static class MinigamePrefabs
    {
        /// Adds to a character body the run-away trees of the characters wearing it: Erik's chase (#1).
        public static void AddRunawayTrees(GameObject body, string bodyType)
        {
            if (Wears("Erik", bodyType)) ErikChase(body);
        }

        static bool Wears(string character, string bodyType)
        {
            List<string> keys;
            if (!GDEDataManager.GetAllDataKeysBySchema("ObjectStatusData", out keys)) return false;
            return keys.Exists(k => k.StartsWith(character + "_") && new GDEObjectStatusDataData(k).bodyType == bodyType);
        }

        /// #1, group 0 (enabled by the minigame): Erik at his start, the 30 s timer, Erik sent after the player, then it
        /// waits for the minigame's result (MinigameState: a success counts the clear and sets the tree's "minigameResult";
        /// a time-out fails it). A failed try is tried again: behind the game-over fade (MinigameUIView.CallbackBetweenFade)
        /// the tree is enabled again.
        static void ErikChase(GameObject body)
        {
            var tree = Tree(body, "Runaway_1", 0);
            var player = Shared<SharedGameObject>(tree, "player");
            var start = Shared<SharedVector3>(tree, "erikStart");
            tree.AddTask(new GetPlayerObject { result = player });
            tree.AddTask(new GetIsoPosition { posType = ObjectType.Position, posName = "Position_Erik", result = start });
            tree.AddTask(new SetIsoPosition { isoPos = start });
            tree.AddTask(new StartMinigameTimer { timeLimit = 30f, gameCategory = MinigameCategory.Runaway });
            tree.AddTask(new ChaseTarget { target = Shared<SharedGameObject>(tree, "player"), shouldUseAgent = true, minDistance = 0.5f, duration = 0f });
            tree.AddTask(new MinigameState { minigameResult = Shared<SharedBool>(tree, "minigameResult") });
            tree.OnBehaviorEnd += b => { if (b.ExecutionStatus == TaskStatus.Failure) MinigameUIView.CallbackBetweenFade = b.EnableBehavior; };
        }

        static BehaviorTree Tree(GameObject owner, string name, int group)
        {
            var tree = Scenes.Child<BehaviorTree>(owner, "Trees/" + name);
            tree.BehaviorName = name;
            tree.StartWhenEnabled = false;
            tree.Group = group;
            return tree;
        }

        /// A task field bound to the tree's variable of that name.
        static T Shared<T>(BehaviorTree tree, string name) where T : SharedVariable, new()
        {
            if (tree.GetVariable(name) == null) tree.SetVariable(name, new T());
            return new T { Name = name, IsShared = true };
        }

        /// The zones of the level's minigames under Field/Minigames (PublishMinigameCommand on a trigger box) and the spots
        /// the level's data places their characters at (Field/Positions), clear of the level's other objects: in Hall1910
        /// the Phantom, who starts run-away #1, Erik's start and the goal the player reaches to win it (a success, then
        /// the finish that ends it), and the characters who start the minigame screens.
        public static void AddZones(GameObject field, string levelName)
        {
            if (levelName != "Hall1910") return;
            Position(field, "Minigame_Phantom", new Vector3(6f, 0f, 0f));
            Zone(field, "RunawayGoal_1", new Vector3(0f, 0f, 7f), MinigameResult.Success, MinigameResult.Finish);
            Position(field, "Minigame_Angel", new Vector3(-6f, 0f, 0f));
            Position(field, "Minigame_Meg", new Vector3(0f, 0f, -6f));
            Position(field, "Minigame_Giry", new Vector3(-6f, 0f, -6f));
            Position(field, "Minigame_Carlotta", new Vector3(6f, 0f, -6f));
            Position(field, "Minigame_Buquet", new Vector3(-7f, 0f, 7f));
        }

        static void Position(GameObject field, string name, Vector3 isoPosition)
        {
            Scenes.Child<IsoTransform>(field, "Positions/" + name).Position = isoPosition;
        }

        static void Zone(GameObject field, string name, Vector3 isoPosition, params MinigameResult[] results)
        {
            var zone = Scenes.Child<BoxCollider2D>(field, "Minigames/" + name);
            zone.isTrigger = true;
            zone.size = new Vector2(1.5f, 1.5f);
            zone.gameObject.AddComponent<IsoTransform>().Position = isoPosition;
            foreach (var result in results) zone.gameObject.AddComponent<PublishMinigameCommand>().result = result;
        }
    }
}

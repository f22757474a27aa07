// The field objects of the level scenes (called from Scenes.BuildLevelScene), as a level's scene file holds them: the
// sorting of the field's iso objects, the camera's boundary sized to the level, the spots the level's data places
// objects at (Field/Positions/<name>: the GDE LevelObjectSetting rows' CreateCharacter/CreateItem), the event tiles
// (named like their conversation "Quest/<tile>") and the portals (named like their actor "Portal_X_<next levels>"),
// each at its iso position. NPCs and items are not scene objects: the level's data creates them at the spots.
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using TMPro;
using UnityEngine;
using Welravia;

namespace Host
{
    public static class LevelField
    {
        /// The level's spots, event tiles and portals by the parent they stand under, with their iso positions.
        static readonly Dictionary<string, Dictionary<string, Vector3>> Layouts = new Dictionary<string, Dictionary<string, Vector3>>
        {
            { "Hall1910", new Dictionary<string, Vector3>
                {
                    { "Positions/Pos_Erik", new Vector3(3, 0, 3) },
                    { "Positions/Pos_Music_Box", new Vector3(-3, 0, 3) },
                    { "EventTiles/Tile_FoyerStairs", new Vector3(3, 0, -3) },
                    { "Portals/Portal_X_Front1910", new Vector3(-3, 0, -3) },
                }
            },
        };

        /// The camera's boundary around the level's centre (CameraMoveControllerVC keeps its view inside it).
        static readonly Vector2 LevelSize = new Vector2(40, 20);

        public static void Build(GameObject field, string levelName)
        {
            Scenes.Child(field, "IsoSorting").AddComponent<IsoSizeSorting>();
            Scenes.Child<BoxCollider2D>(field, "CameraBoundary").size = LevelSize;
            Dictionary<string, Vector3> layout;
            if (!Layouts.TryGetValue(levelName, out layout)) return;
            foreach (var spot in layout)
            {
                var go = Scenes.Child(field, spot.Key);
                var parent = go.transform.parent.name;
                if (parent == "EventTiles") EventTile(go);
                else if (parent == "Portals") Portal(go);
                var iso = go.GetComponent<IsoTransform>();
                (iso != null ? iso : go.AddComponent<IsoTransform>()).Position = spot.Value;
            }
        }

        // An event tile: its trigger box (the player stepping on it starts the tile's event).
        static void EventTile(GameObject go)
        {
            TriggerBox(go).AddComponent<BaseEventTileTriggerBoxVC>();
            go.AddComponent<BaseEventTileView>();
        }

        // A portal: its name label (NameUI/TextName), its sprite (shown once unlocked) and its trigger box.
        static void Portal(GameObject go)
        {
            Scenes.Child<Canvas>(go, "NameUI").renderMode = RenderMode.WorldSpace;
            Scenes.Child<TextMeshProUGUI>(go, "NameUI/TextName");
            Scenes.Child<SpriteRenderer>(go, "Sprite");
            TriggerBox(go).AddComponent<BasePortalTriggerBoxVC>();
            go.AddComponent<PortalView>();
        }

        static GameObject TriggerBox(GameObject go)
        {
            var box = Scenes.Child<BoxCollider2D>(go, "TriggerBox");
            box.isTrigger = true;
            return box.gameObject;
        }
    }
}

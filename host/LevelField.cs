// The field objects of the level scenes (called from Scenes.BuildLevelScene), as a level's scene file holds them: the
// sorting of the field's iso objects (the game has two sorters: Front1910 uses the topological one, every other level
// the size one), the iso animator (GOAnim), the camera's boundary and the walkable floor sized to the level, the spots
// the level's data places objects at (Field/Positions/<name>: the GDE LevelObjectSetting rows' CreateCharacter/
// CreateItem), the event tiles (named like their conversation "Quest/<tile>") and the portals (named like their actor
// "Portal_X_<next levels>"), each at its iso position. NPCs and items are not scene objects: the level's data creates
// them at the spots.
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
                    { "Positions/Position_Erik", new Vector3(3, 0, 3) },
                    { "Positions/Position_Raoul", new Vector3(5, 0, 5) },
                    { "Positions/Position_Daroga", new Vector3(-5, 0, 5) },
                    { "Positions/Position_Music_Box", new Vector3(-3, 0, 3) },
                    { "EventTiles/Tile_FoyerStairs", new Vector3(3, 0, -3) },
                    { "Portals/Portal_X_Front1910", new Vector3(-3, 0, -3) },
                }
            },
        };

        /// The camera's boundary and the walkable floor around the level's centre (CameraMoveControllerVC keeps its view
        /// inside the boundary; the PolyNav2D map Scenes.BuildLevelScene adds reads the floor from its polygon).
        static readonly Vector2 LevelSize = new Vector2(40, 20);

        public static void Build(GameObject field, string levelName)
        {
            var sorting = Scenes.Child(field, "IsoSorting");
            if (levelName == "Front1910") sorting.AddComponent<IsoTopologicalSorting>();
            else sorting.AddComponent<IsoSizeSorting>();
            Scenes.Child(field, "GOAnim").AddComponent<GOAnim>();
            // The boundary and the floor's polygon are only measured (the camera reads the boundary's bounds, the map the
            // floor's points): disabled, they touch no trigger box.
            var boundary = Scenes.Child<BoxCollider2D>(field, "CameraBoundary");
            boundary.size = LevelSize;
            boundary.enabled = false;
            var half = LevelSize / 2f;
            var floor = Scenes.Child<PolygonCollider2D>(field, "PolyNav2D");
            floor.points = new[] { -half, new Vector2(half.x, -half.y), half, new Vector2(-half.x, half.y) };
            floor.enabled = false;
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
                var view = go.GetComponent<BaseObjectView>();
                if (view != null) view.isoTransform = iso;             // the view's own iso transform (it requires one)
            }
        }

        // An event tile: its trigger box (the player stepping on it starts the tile's event) and a trigger icon, both held
        // by its view, as every object's.
        static void EventTile(GameObject go)
        {
            var triggerBoxVC = TriggerBox(go).AddComponent<BaseEventTileTriggerBoxVC>();
            var view = go.AddComponent<BaseEventTileView>();
            Scenes.SetField(view, "_BaseEventTileTriggerBoxVC", triggerBoxVC);
            Prefabs.TriggerIcon(go, view);
        }

        // A portal: its name label (NameUI/TextName), its sprite (shown once unlocked), its trigger box and a trigger icon,
        // the last two held by its view.
        static void Portal(GameObject go)
        {
            Scenes.Child<Canvas>(go, "NameUI").renderMode = RenderMode.WorldSpace;
            Scenes.Child<TextMeshProUGUI>(go, "NameUI/TextName");
            Scenes.Child<SpriteRenderer>(go, "Sprite");
            var triggerBoxVC = TriggerBox(go).AddComponent<BasePortalTriggerBoxVC>();
            var view = go.AddComponent<PortalView>();
            Scenes.SetField(view, "_BasePortalTriggerBoxVC", triggerBoxVC);
            Prefabs.TriggerIcon(go, view);
        }

        static GameObject TriggerBox(GameObject go)
        {
            var box = Scenes.Child<BoxCollider2D>(go, "TriggerBox");
            box.isTrigger = true;
            return box.gameObject;
        }
    }
}

// The prefab table: stands in for the game's prefab assets under Resources. Each builder adds to the prefab's root the
// components and the children the game's code finds by name (transform.Find) or type; the engine stand-in instantiates
// them as Unity does (Awake once the copy is complete). Serialized fields the prefab assigns are set here, so they get
// no placeholders.
using System.Collections.Generic;
using System.Linq;
using Anima2D;
using BehaviorDesigner.Runtime;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.TextMeshPro;
using PolyNav;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Welravia;

namespace Host
{
    public static class Prefabs
    {
        public const string Parents = "Prefabs/Characters/Parents/";
        public const string Bodies = "Prefabs/Characters/Bodies/";

        /// The character parents (MMTools.InstantiateCharacter, IntroSceneRootView's pools), the player's touch pointer
        /// (BasePlayerTouchControllerVC) and one body per body type the game's data names (GDE ObjectStatusData
        /// bodyType, loaded by BaseCharacterView.SetupBody).
        public static void Register()
        {
            Resources.RegisterPrefab(Parents + "Player", BuildPlayer);
            Resources.RegisterPrefab(Parents + "NPC", BuildNPC);
            Resources.RegisterPrefab("Prefabs/UI/TouchPointerUI", go => go.AddComponent<Animator>());
            // The camera's rain (CameraFxControllerVC.SetRainFxToCamera drives the emission of its "Rain" particles).
            Resources.RegisterPrefab("DirectionFx/FieldFx_Rain_TinStory", go => Scenes.Child<ParticleSystem>(go, "Rain"));
            // FX the sequences spawn (GenerateFx, GenerateFxToTarget; the data names none): a looping particle, a one-shot
            // one replayed by its ParticleLooper, and a one-shot one without a looper (which GenerateFxToTarget refuses).
            Resources.RegisterPrefab("DirectionFx/Fx_Loop", go => Particle(go, true));
            Resources.RegisterPrefab("DirectionFx/Fx_Once", go => { Particle(go, false); go.AddComponent<ParticleLooper>(); });
            Resources.RegisterPrefab("DirectionFx/Fx_OnceNoLooper", go => Particle(go, false));
            var gde = GdeItems();
            foreach (var bodyType in BodyTypes(gde)) Resources.RegisterPrefab(Bodies + bodyType, go => { BuildBody(go); MinigamePrefabs.AddRunawayTrees(go, bodyType); });
            // The sprites of the sprite sheets the GDE Sprite records name (path + sheet name, sprite name; the base and each
            // language's pair): ResourceManager loads a sheet whole (Resources.LoadAll) and picks a sprite by name.
            foreach (var sprite in OfSchema(gde, "Sprite"))
                foreach (var language in new[] { "", "Kr", "Jp", "En", "Ge", "Fr" })
                    Resources.RegisterSubAsset((string)sprite["path"] + sprite["sheetName" + language], (string)sprite["spriteName" + language], typeof(Sprite));
            // One item per item actor of the dialogue database (MMTools.CreateItem loads "Prefabs/Items/<name>").
            foreach (var actor in Resources.Load<DialogueDatabase>(DialogueSystemController.DefaultDatabasePath).actors)
                if (actor.LookupValue("ObjectType") == "Item") Resources.RegisterPrefab("Prefabs/Items/" + actor.Name, BuildItem);
            // The debug canvas the intro adds in debug builds (its root view shows and hides the button bar) and the
            // level selection panel's button (LevelSelectionDebugUIView writes the level's name to its "Text").
            Resources.RegisterPrefab("Debug/DebugUICanvas", DebugCanvas.Build);
            Resources.RegisterPrefab("Debug/BtnLevelSelectionDebug", go => { go.AddComponent<Button>(); Scenes.Child<TextMeshProUGUI>(go, "Text"); });
        }

        static void Particle(GameObject go, bool loop) { var main = go.AddComponent<ParticleSystem>().main; main.loop = loop; }

        /// The items of the GDE data file (Data/gde_data, as IntroSceneRootView reads it), read once for all the prefabs.
        static List<Dictionary<string, object>> GdeItems()
        {
            var data = Resources.Load<TextAsset>("Data/gde_data");
            var items = data == null ? null : MiniJson.Deserialize(data.text) as Dictionary<string, object>;
            return (items ?? new Dictionary<string, object>()).Values.OfType<Dictionary<string, object>>().ToList();
        }

        /// The GDE items of one schema.
        static IEnumerable<Dictionary<string, object>> OfSchema(List<Dictionary<string, object>> gde, string schema)
        {
            object found;
            return gde.Where(fields => fields.TryGetValue("_gdeSchema", out found) && (found as string) == schema);
        }

        /// The body types of the GDE data (ObjectStatusData bodyType).
        static IEnumerable<string> BodyTypes(List<Dictionary<string, object>> gde)
        {
            object bodyType;
            return OfSchema(gde, "ObjectStatusData").Select(f => f.TryGetValue("bodyType", out bodyType) ? bodyType as string : null).Where(b => !string.IsNullOrEmpty(b)).Distinct();
        }

        // The player: PlayerView (IsoTransform, PolyNavAgent, Rigidbody2D and Selector come with it) with its touch and
        // gossip view components; its trigger box (tag PlayerTriggerBox, which NPCs, items and event tiles react to),
        // its trigger icon and its bark bubble.
        static void BuildPlayer(GameObject go)
        {
            var view = go.AddComponent<PlayerView>();
            Character(go, view);
            go.tag = "Player";
            view._PlayerCharacter = PlayableCharacter.Christine;   // the database's player character (actor Player)
            Scenes.SetField(view, "_BasePlayerTouchControllerVC", go.AddComponent<BasePlayerTouchControllerVC>());
            Scenes.SetField(view, "_BasePlayerGossipVC", go.AddComponent<BasePlayerGossipVC>());
            var triggerBox = TriggerBox(go, "TriggerBox");
            triggerBox.gameObject.tag = "PlayerTriggerBox";
            var triggerBoxVC = triggerBox.gameObject.AddComponent<BasePlayerTriggerBoxVC>();
            triggerBoxVC.boxCollider2D = triggerBox;
            Scenes.SetField(view, "_BasePlayerTriggerBoxVC", triggerBoxVC);
        }

        // An NPC: NPCView with its name label (NameUI/TextName), its talk trigger box, its auto-gossip trigger box, its
        // trigger icon and its bark bubble.
        static void BuildNPC(GameObject go)
        {
            var view = go.AddComponent<NPCView>();
            Character(go, view);
            var nameUI = Scenes.Child(go, "NameUI");
            WorldCanvas(nameUI);
            view.nameUI = nameUI.transform;
            view.textName = Scenes.Child<TextMeshProUGUI>(nameUI, "TextName");
            var triggerBox = TriggerBox(go, "TriggerBox");
            var triggerBoxVC = triggerBox.gameObject.AddComponent<BaseNPCTriggerBoxVC>();
            triggerBoxVC.boxCollider2D = triggerBox;
            Scenes.SetField(view, "_BaseNPCTriggerBoxVC", triggerBoxVC);
            Scenes.SetField(view, "_BaseNPCAutoGossipTriggerBoxVC", TriggerBox(go, "AutoGossipTriggerBox").gameObject.AddComponent<BaseNPCAutoGossipTriggerBoxVC>());
            // The child tree BaseCharacterView.FollowTarget enables with its "target": the NPC's agent walks after the
            // target, setting out again every half second.
            var follow = Scenes.Child<BehaviorTree>(go, "FollowTarget");
            follow.BehaviorName = "FollowTarget";
            follow.Group = 1;   // not the group the run-away minigame starts (MinigameUIView.SetRunawayMinigame)
            follow.StartWhenEnabled = false;
            follow.RestartWhenComplete = true;
            follow.AddTask(new FollowTargetWithPolyNavAgent
            {
                target = new SharedGameObject { Name = "target", IsShared = true },
                maxSpeed = 2f, stoppingDistance = 1f, slowingDistance = 0.5f, duration = 0.5f,
            });
        }

        // An interactable item: its trigger box, its trigger icon (a world canvas with its button), its colliders by
        // status ("Collider/Default") and its sprite; the view and the trigger box hold theirs, as the NPC's do.
        static void BuildItem(GameObject go)
        {
            go.AddComponent<SpriteRenderer>();
            var triggerBox = TriggerBox(go, "TriggerBox");
            var triggerBoxVC = triggerBox.gameObject.AddComponent<BaseInteractableItemTriggerBoxVC>();
            triggerBoxVC.boxCollider2D = triggerBox;
            Scenes.Child(go, "Collider/Default");
            var view = go.AddComponent<InteractableItemView>();
            view.isoTransform = go.GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>();
            Scenes.SetField(view, "_BaseInteractableItemTriggerBoxVC", triggerBoxVC);
            TriggerIcon(go, view);
        }

        /// What every character parent holds: the view's iso transform and navigation agent, a kinematic body without
        /// gravity (the world is seen from above), the trigger icon (a world canvas with its button) and the bark bubble.
        static void Character(GameObject go, BaseCharacterView view)
        {
            view.isoTransform = go.GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>();
            if (go.GetComponent<PolyNavAgent>() == null) go.AddComponent<PolyNavAgent>();
            var body = go.GetComponent<Rigidbody2D>();
            if (body == null) body = go.AddComponent<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Kinematic;
            body.gravityScale = 0f;
            TriggerIcon(go, view);
            var bark = Scenes.Child(go, "BarkUI");
            WorldCanvas(bark);
            bark.AddComponent<TextMeshProBarkUI>().textComponent = Scenes.Child<TextMeshProUGUI>(bark, "Text");
            // The running and buff effects (RunningFxController finds its "RunningFx" and "BuffFx" in Awake).
            var fx = Scenes.Child(go, "RunningFxController");
            var dust = Scenes.Child<ParticleSystem>(fx, "RunningFx").main;
            dust.playOnAwake = false;
            var buff = Scenes.Child<ParticleSystem>(fx, "BuffFx");
            var buffMain = buff.main;
            buffMain.playOnAwake = false;
            var sound = buff.gameObject.AddComponent<AudioSource>();
            sound.clip = Resources.Load<AudioClip>("Sound/BuffActivate");
            sound.playOnAwake = false;
            fx.AddComponent<SpriteRenderer>();
            fx.AddComponent<RunningFxController>();
        }

        /// The object's trigger icon, a world canvas with its button, which its view holds (TriggerIconNewVC hides the
        /// canvas until the icon is shown).
        internal static void TriggerIcon(GameObject go, BaseObjectView view)
        {
            var icon = Scenes.Child(go, "TriggerIcon");
            WorldCanvas(icon);
            Scenes.Child<Button>(icon, "ButtonTriggerIcon").gameObject.AddComponent<Image>();
            Scenes.SetField(view, "_TriggerIconNewVC", icon.AddComponent<TriggerIconNewVC>());
        }

        /// A canvas in the world, over the character (name label, trigger icon, bark bubble).
        static void WorldCanvas(GameObject go) { go.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace; }

        static BoxCollider2D TriggerBox(GameObject parent, string name)
        {
            var box = Scenes.Child<BoxCollider2D>(parent, name);
            box.isTrigger = true;
            return box;
        }

        // A character body (Anima2dCharacterAutoAction): front and back animators, each with its sprite meshes, drawn by
        // their skinned mesh renderers (which the body measures and the sorting tasks set).
        static void BuildBody(GameObject go)
        {
            foreach (var side in new[] { "Front", "Back" })
            {
                Scenes.Child<Animator>(go, side);
                Scenes.Child<SpriteMeshInstance>(go, side + "/Sprites/Body").gameObject.AddComponent<SkinnedMeshRenderer>();
            }
            go.AddComponent<Anima2dCharacterAutoAction>();
        }
    }
}

// Part of the scene table (Scenes.cs): the minigame screens of a level's GameUICanvas, with the children their views
// find by path and the per-minigame inspector settings (tap positions, swipe directions, door sequences, card
// sprites), in their plainest form: each minigame number the data starts (at least #1) is set up as #1 is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using HedgehogTeam.EasyTouch;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Welravia;

namespace Host
{
    public static class MinigameScreens
    {
        public static void Build(GameObject gameUI)
        {
            Tap(gameUI);
            Swipe(gameUI);
            SecretDoor(gameUI);
            ReadLetter(gameUI);
            StoryTeller(gameUI.transform.parent.gameObject);
            var level = gameUI.transform.parent.GetComponent<LevelScene>();
            MinigamePrefabs.AddZones(level.levelField, level.levelName);   // the minigame zones and spots (MinigamePrefabs.cs)
        }

        /// The tap QTE: the moving tap button and the target image; #1 is a door tapped at three positions, shaking,
        /// with a second sound on the third tap.
        static void Tap(GameObject gameUI)
        {
            GameObject container;
            var view = Scenes.Screen<TouchMinigameUIView>(gameUI, "TouchMinigameUI", out container);
            Scenes.Child<Button>(container, "TapButton").gameObject.AddComponent<Animator>();
            Scenes.Child<Image>(container, "TargetImage");
            var positions = new Transform[3];
            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] = Scenes.Child(container, "Positions/" + i).transform;
                ((RectTransform)positions[i]).anchoredPosition = new Vector2(-200f + 200f * i, 100f * i);
            }
            Scenes.SetField(view, "qteTapLevels", List(typeof(TouchMinigameUIView), "QTETapLevel", Each("QTETap", n =>
                Data(typeof(TouchMinigameUIView), "QTETapLevel", "Positions", positions, "SoundFxName", "PaperFlip_03",
                    "ImageType", "Door", "ShouldShakeImage", true, "ShakeStrength", 10, "SecondSoundFxName", "PaperCrumpled_01", "SecondFxIndex", 3))));
        }

        /// The swipe QTE: the gauge arrow and one position per direction; #1 asks for a swipe right, then up. The
        /// scene's EasyTouch QuickSwipe passes each swipe to the view's OnSwipe.
        static void Swipe(GameObject gameUI)
        {
            GameObject container;
            var view = Scenes.Screen<QTESwipeUIView>(gameUI, "QTESwipeUI", out container);
            Scenes.Child<Image>(container, "Arrow/PnlArrow/ImageFilled");
            var directions = new[] { EasyTouch.SwipeDirection.Right, EasyTouch.SwipeDirection.Up };
            var positionLists = new object[directions.Length];
            for (int i = 0; i < directions.Length; i++)
            {
                var p = (RectTransform)Scenes.Child(container, "Positions/" + directions[i]).transform;
                p.anchoredPosition = new Vector2(100f * i, -100f * i);
                p.localRotation = Quaternion.Euler(0, 0, 90f * i);
                positionLists[i] = Data(typeof(QTESwipeUIView), "SwipePositions", "Direction", directions[i], "Positions", new[] { p });
            }
            Scenes.SetField(view, "positionLists", List(typeof(QTESwipeUIView), "SwipePositions", positionLists));
            Scenes.SetField(view, "swipeLevels", List(typeof(QTESwipeUIView), "SwipeLevelDesign", Each("QTESwipe", n =>
                Data(typeof(QTESwipeUIView), "SwipeLevelDesign", "Directions", directions, "SFXName", "PaperFlip_03"))));
            view.gameObject.AddComponent<QuickSwipe>().onSwipe = view.OnSwipe;
        }

        /// The secret door: the start popup, the door image and the 3x3 buttons "1".."9" (each lighting its Image); #1 is
        /// the mirror, answer 1, 5, 9.
        static void SecretDoor(GameObject gameUI)
        {
            GameObject container;
            var view = Scenes.Screen<SecretDoorMinigameUIView>(gameUI, "SecretDoorMinigameUI", out container);
            Scenes.Child<Button>(container, "StartPopup/Button");
            Scenes.Child<Image>(container, "ImageDoor");
            var buttons = Scenes.Child<GridLayoutGroup>(container, "Buttons").gameObject;
            for (int i = 1; i <= 9; i++) Scenes.Child<Image>(Scenes.Child<Button>(buttons, i.ToString()).gameObject, "Image");
            Scenes.SetField(view, "levels", Array(typeof(SecretDoorMinigameUIView), "SecretDoorMGLevel", Each("SecretDoorMinigame", n =>
                Data(typeof(SecretDoorMinigameUIView), "SecretDoorMGLevel", "DoorType", "Mirror", "Answers", "1,5,9"))));
        }

        /// The read-the-letter game: the start popup, the letter with its cursive words, the game panel (the cursor, the six
        /// keyword bars with their trigger boxes, the six keyword texts), the full text, the page and close buttons, and the
        /// optional letter lines 5 to 8. #1 is a four-line letter (lines 60, 20, -20, -60 px, each run to x 325 at 1.5x speed)
        /// with two cursive words: on line 1 at x 0 and on line 2 at x 100, each 100 px wide. The container starts active so
        /// the keyword bars are bound before the first letter is set, then goes out of sight (HiddenScreenStart) until Show.
        static void ReadLetter(GameObject gameUI)
        {
            var go = Scenes.Child(gameUI, "ReadLetterMinigameUI");
            var container = Scenes.Child(go, "UIContainer");
            Scenes.Child<TextMeshProUGUI>(container, "PnlStartPopup/GuideText");
            Scenes.Child<Button>(container, "PnlStartPopup/ButtonStart");
            var letter = Scenes.Child<Image>(container, "PnlLetter").gameObject;
            Scenes.Child<Image>(letter, "LetterImage");
            foreach (var b in new[] { "CloseButton", "ButtonNextPage", "ButtonPrevPage" }) Scenes.Child<Button>(letter, b);
            Scenes.Child<TextMeshProUGUI>(letter, "FullText");
            Scenes.Child<CanvasGroup>(letter, "CursiveLetters");
            var words = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                var word = Scenes.Child<Image>(letter, "CursiveLetters/Word_" + (i + 1)).rectTransform();
                word.anchoredPosition = new Vector2(100f * i, 60f - 40f * i);
                word.sizeDelta = new Vector2(100f, 30f);
                words.Add(word.gameObject);
            }
            var game = Scenes.Child<CanvasGroup>(letter, "PnlGame").gameObject;
            for (int i = 1; i <= 6; i++)
            {
                Scenes.Child<Image>(game, "KeywordBars/Bar_" + i);
                var box = Scenes.Child<BoxCollider2D>(game, "KeywordBars/Bar_" + i);
                box.isTrigger = true;
                box.size = new Vector2(1f, 30f);
                box.transform.localPosition = new Vector3(0f, 1000f, 0f);
                box.gameObject.AddComponent<KeywordBarView>();
                Scenes.Child<TextMeshProUGUI>(game, "Keyword_" + i);
            }
            var cursorGo = Scenes.Child(game, "Cursor");
            cursorGo.AddComponent<BoxCollider2D>().size = new Vector2(10f, 30f);
            cursorGo.transform.localPosition = new Vector3(-325f, 60f, 0f);
            var cursor = cursorGo.AddComponent<LetterCursorView>();
            Scenes.SetField(cursor, "_speedsPerQuest", Each("LetterMinigame", n => "1.5,1.5,1.5,1.5").Cast<string>().ToList());
            var lines = new List<LinePosition>();
            for (int i = 0; i < 4; i++) lines.Add(new LinePosition { YPosition = 60f - 40f * i, EndXPosition = 325f });
            Scenes.SetField(cursor, "_linePosition", lines);

            var view = go.AddComponent<ReadLetterMinigameUIView>();
            view.uiContainer = container;
            go.AddComponent<HiddenScreenStart>().view = view;
            Scenes.SetField(view, "_KeywordBarCollectionParent", game.transform.Find("KeywordBars"));
            Scenes.SetField(view, "_fifthAndSixthLines", new[] { Scenes.Child(letter, "LetterImage/Line_5"), Scenes.Child(letter, "LetterImage/Line_6") });
            Scenes.SetField(view, "_seventhAndEighthLines", new[] { Scenes.Child(letter, "LetterImage/Line_7"), Scenes.Child(letter, "LetterImage/Line_8") });
            Scenes.SetField(view, "_infos", Each("LetterMinigame", n => new LetterSettingInfo { MinigameNumber = n, LetterLength = 4, CursiveLetters = words })
                .Cast<LetterSettingInfo>().ToList());
        }

        /// The story teller, on a canvas of its own drawn by the UI camera (UICameraAssignInLevelScene) with a graphic raycaster
        /// and the scene's EventSystem (the view raycasts the drop point): the start guide, the five picture cards "1".."5"
        /// (Image and EasyTouch QuickDrag) in the image grid, and the answer boards: slots "A1".."A5" with the links "L1".."L4"
        /// between them. #1 has three pictures.
        static void StoryTeller(GameObject sceneRoot)
        {
            Scenes.Child<UnityEngine.EventSystems.EventSystem>(sceneRoot, "EventSystem");
            var canvas = Scenes.Child(sceneRoot, "MinigameCanvas");
            canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            canvas.AddComponent<UICameraAssignInLevelScene>();
            canvas.AddComponent<GraphicRaycaster>();
            GameObject container;
            var view = Scenes.Screen<StoryTellerMinigameUIView>(canvas, "StoryTellerMinigameUI", out container);
            Scenes.Child<Button>(container, "StartGuide/ButtonStart");
            var grid = Scenes.Child<GridLayoutGroup>(container, "GridContainer/ImageGrid").gameObject;
            grid.transform.localPosition = new Vector3(0f, 200f, 0f);
            for (int i = 1; i <= 5; i++)
            {
                Scenes.Child<Image>(grid, i.ToString());
                var drag = Scenes.Child<QuickDrag>(grid, i.ToString());
                drag.onDragStart.AddListener(view.OnDragStart);
                drag.onDrag.AddListener(view.OnDrag);
                drag.onDragEnd.AddListener(view.OnDragEnd);
            }
            var answers = Scenes.Child(container, "GridContainer/AnswerGrid");
            for (int i = 1; i <= 5; i++)
            {
                Scenes.Child<Image>(answers, "A" + i).transform.localPosition = new Vector3(-400f + 200f * i, -200f, 0f);
                if (i < 5) Scenes.Child<Image>(answers, "L" + i).transform.localPosition = new Vector3(-300f + 200f * i, -320f, 0f);
            }
            Scenes.SetField(view, "GDESpriteKeys", Array(typeof(StoryTellerMinigameUIView), "StoryTellerLevel", Each("StoryTellerMinigame", n =>
                Data(typeof(StoryTellerMinigameUIView), "StoryTellerLevel",
                    "SpriteKeys", new List<string> { "Sprite_Minigame_Letter", "Sprite_Minigame_Newspaper", "Sprite_QTE_TapDoor" }))));
        }

        // ---------------- helpers ----------------
        /// One setting per minigame number, 1 to the highest number the data starts with the sequencer command (in the
        /// sequences of the dialogue databases, the master one and each chapter's, and the levels' GDE LevelObjectSetting
        /// actions); at least #1.
        static object[] Each(string command, Func<int, object> setting)
        {
            var sequences = DSManager.dialogueConversationDatabases.Concat(new[] { DialogueManager.MasterDatabase })
                .SelectMany(d => d.conversations).SelectMany(c => c.dialogueEntries).Select(e => e.Sequence).ToList();
            List<string> keys;
            if (GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("LevelObjectSetting", out keys))
                sequences.AddRange(keys.Select(k => new GameDataEditor.GDELevelObjectSettingData(k).action));
            int count = 1;
            var pattern = new Regex(@"\b" + command + @"\(\s*(\d+)");
            foreach (var sequence in sequences.Where(q => q != null))
                foreach (Match m in pattern.Matches(sequence)) count = Math.Max(count, int.Parse(m.Groups[1].Value));
            return Enumerable.Range(1, count).Select(setting).ToArray();
        }

        /// An array of a nested inspector type.
        static Array Array(Type view, string typeName, object[] items)
        {
            var type = view.GetNestedType(typeName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            var array = System.Array.CreateInstance(type, items.Length);
            for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
            return array;
        }

        /// An inspector value of a serializable type nested in the view, with the given (field, value) pairs; enum
        /// fields may be given by name.
        static object Data(Type view, string typeName, params object[] fields)
        {
            var type = view.GetNestedType(typeName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            var item = Activator.CreateInstance(type, true);
            for (int i = 0; i < fields.Length; i += 2)
            {
                var f = type.GetField((string)fields[i]);
                var value = fields[i + 1];
                if (f.FieldType.IsEnum && value is string) value = Enum.Parse(f.FieldType, (string)value);
                f.SetValue(item, value);
            }
            return item;
        }

        /// A List of a nested inspector type.
        static IList List(Type view, string typeName, object[] items)
        {
            var type = view.GetNestedType(typeName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            foreach (var item in items) list.Add(item);
            return list;
        }
    }

    /// Stands in for EasyTouch's QuickSwipe component as the scene sets it: while enabled, each swipe gesture goes to
    /// its On Swipe action.
    public class QuickSwipe : MonoBehaviour
    {
        public Action<Gesture> onSwipe;
        void OnEnable() { EasyTouch.On_Swipe += Relay; }
        void OnDisable() { EasyTouch.On_Swipe -= Relay; }
        void Relay(Gesture gesture) { if (onSwipe != null) onSwipe(gesture); }
    }
}

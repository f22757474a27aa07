/*
 * Debug menu that builds one button per top-level location in the dialogue database. Clicking a
 * button publishes a scene transition from the current level scene to the chosen level, then calls
 * Close.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;
using Location = PixelCrushers.DialogueSystem.Location;

namespace Welravia
{
    public class LevelSelectionDebugUIView : LevelSelectionDebugUIViewBase
    {
        public UnityEngine.Transform LevelBtnContainer;

        public LevelScene levelScene
        {
            // Searched anew on every read; returns the first LevelScene found, or null if none is
            // loaded.
            get { return UnityEngine.Object.FindObjectOfType<LevelScene>(); }
        }

        protected override void Initialize ()
        {
            CreateLevelBtn();
        }

        void CreateLevelBtn ()
        {
            var fullLocations = DialogueManager.MasterDatabase.locations.FindAll(
                location =>
                {
                    // Names containing an underscore are skipped, so Forest gets a button but
                    // Forest_Cave does not.
                    return !location.Name.Contains("_");
                });

            for (int i = 0; i < fullLocations.Count; i++)
            {
                var prefab    = UnityEngine.Resources.Load<UnityEngine.GameObject>("Debug/BtnLevelSelectionDebug");
                var newButton = UnityEngine.Object.Instantiate(prefab);
                newButton.name = "Btn" + fullLocations[i].Name;
                newButton.transform.SetParent(LevelBtnContainer, false);
                // Copied on each pass because the lambda would otherwise capture the shared loop
                // counter, and every button would read the final index.
                var tmpLocationName = fullLocations[i].Name;
                // The prefab must have a child named Text that carries a TextMeshProUGUI.
                newButton.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text = fullLocations[i].Name;
                newButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => OnButtonClicked(tmpLocationName));
            }
        }

        void OnButtonClicked (string levelName)
        {
            UnityEngine.Debug.Log("OnButtonClicked : " + levelName);

            var unloadScene = levelScene.sceneName;
            // Scene names are Level_ plus the location name, so clicking Forest unloads the
            // current level scene and loads Level_Forest.
            var loadScene   = "Level_" + levelName;

            var command = new SceneTransitionCommand();
            command.UnloadSceneName = unloadScene;
            command.LoadSceneName = loadScene;
            command.LoadingType = LoadingType.Hint;
            var commandSceneSettings = new LevelSceneSettings();
            commandSceneSettings.prevSceneName = unloadScene;
            commandSceneSettings.sceneParameter = "DEBUG";
            command.SceneSettings = commandSceneSettings;

            Publish(command);

            Close();
        }
    }
}

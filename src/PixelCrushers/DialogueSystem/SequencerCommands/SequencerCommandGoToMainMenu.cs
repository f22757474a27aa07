/*
 * Returns to the main menu by publishing a full data reset and then a black-screen transition that
 * unloads the scene named in the Lua variable CurSceneName and loads MainMenuScene.
 */
using Welravia;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    [AddComponentMenu("")] // Use wizard instead
    public class SequencerCommandGoToMainMenu : MMSequencerCommand
    {
        public SequencerCommandGoToMainMenu() : base() 
        {
            
        }


        public void Start()
        {
            Debug.Log("[GoToMainMenu]");
            // read before the reset below reverts the Lua variables to their defaults
            var curSceneName = DialogueLua.GetVariable("CurSceneName").AsString;
            
            // Published before the transition, so the reset is requested while the old scene is
            // still loaded.
            Publish<ResetAllDataCommand>(new ResetAllDataCommand(
            ));

            Publish<SceneTransitionCommand>(new SceneTransitionCommand()
            {
                UnloadSceneName = curSceneName,
                LoadSceneName = "MainMenuScene",
                LoadingType = LoadingType.BlackScreen
            });
        }
    }
}

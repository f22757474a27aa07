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
            
            Publish<ResetAllDataCommand>(new ResetAllDataCommand(
            ));

            Publish<SceneTransitionCommand>(new SceneTransitionCommand()
            {
                UnloadSceneName = DialogueLua.GetVariable("CurSceneName").AsString,
                LoadSceneName = "MainMenuScene",
                LoadingType = LoadingType.BlackScreen
            });
        }
    }
}

/*
 * Switches the game to its ending by publishing two commands in order. First comes a status change
 * to GameStatus.Ending, then a scene transition that unloads the current level scene and loads
 * EndingScene behind a black screen. The command stops right after both are published.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandShowEnding : MMSequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandShowEnding(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("ShowEnding");

      Publish<GameStatusChangeCommand>(new GameStatusChangeCommand()
      {
        NextStatus = GameStatus.Ending,
      });


      Publish<SceneTransitionCommand>(new SceneTransitionCommand()
      {
        UnloadSceneName = FindObjectOfType<LevelScene>().sceneName,
        LoadSceneName = "EndingScene",
        LoadingType = LoadingType.BlackScreen
      });

      base.Stop();
      
    }
  }
}

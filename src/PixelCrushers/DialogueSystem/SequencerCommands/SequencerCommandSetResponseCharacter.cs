/*
 * Shows a character with an emotion in the response area of the scene's MMDialogueUI by calling
 * its SetResponseCharacter, then ends immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandSetResponseCharacter : MMSequencerCommand
  {

    private MMDialogueUI _dialogueUI;

    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandSetResponseCharacter() { }

    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("[SetResponsePortrait]");

      string speakerName = GetParameter(0);
      string emotionName = GetParameter(1);

      // An absent or empty emotion falls back to Normal, so SetResponseCharacter(Guard) behaves
      // like SetResponseCharacter(Guard, Normal).
      if(string.IsNullOrEmpty(emotionName))
      {
        emotionName = "Normal";
      }

      // The UI is found anew on each Start and used without a null check, so an MMDialogueUI must
      // be present in the scene.
      _dialogueUI = FindObjectOfType<MMDialogueUI>();

      _dialogueUI.SetResponseCharacter(speakerName, emotionName);

      base.Stop();
    }
  }
}

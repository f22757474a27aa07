/*
 * Publishes a SetDialogueBackgroundCommand whose spriteKey is the first sequencer parameter,
 * through the base class's Publish helper, and ends at once. The key is forwarded as given, with
 * no sprite lookup here, so validating it is left to the command's handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandSetDialogueBackground : MMSequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandSetDialogueBackground(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("SetDialogueBackground");

      Publish<SetDialogueBackgroundCommand>(new SetDialogueBackgroundCommand()
      {
        spriteKey = GetParameter(0),
      });
      base.Stop();
    }
  }
}

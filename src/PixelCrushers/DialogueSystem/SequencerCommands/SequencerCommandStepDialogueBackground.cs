/*
 * Publishes a parameterless StepDialogueBackgroundCommand through the base class's Publish helper
 * and ends immediately, following the same pattern as ClearDialogueBackground. What stepping does
 * is decided by whoever handles the command. Any sequencer parameters are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandStepDialogueBackground : MMSequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandStepDialogueBackground(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("stepDialogueBackground");
      Publish<StepDialogueBackgroundCommand>(new StepDialogueBackgroundCommand());
      base.Stop();
    }
  }
}

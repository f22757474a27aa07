/*
 * Publishes a ClearDialogueBackgroundCommand through the base class's Publish helper and then
 * calls Stop straight away. It takes no parameters. Completion does not depend on when, or
 * whether, anything reacts to the published command, so the sequencer is released as soon as Start
 * has run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandClearDialogueBackground : MMSequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandClearDialogueBackground(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("ClearDialogueBackground");

      Publish<ClearDialogueBackgroundCommand>(new ClearDialogueBackgroundCommand());
      base.Stop();
    }
  }
}

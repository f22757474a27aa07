/*
 * Publishes an OnContinueDialogueCommand through the base class's Publish helper and stops
 * immediately. This lets a dialogue sequence request that the conversation continue. The command
 * reads no parameters, so any that are passed are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandContinue : MMSequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandContinue() { }

    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("[Continue]");

      Publish<OnContinueDialogueCommand>(new OnContinueDialogueCommand { });
      Debug.Log("Continue End");
      // Stop follows Publish with no wait, so the command ends however the continue request is
      // later handled.
      base.Stop();
    }
  }
}

/*
 * Publishes a ResetCameraOffsetCommand on the uFrame kernel instance and stops immediately; it is
 * the parameterless counterpart of ChangeCameraOffset. Unlike that command, it passes no
 * completion callback, so the sequence moves on without waiting for the offset to settle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandResetCameraOffset : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandResetCameraOffset(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("ResetCameraOffset");

      // The command is sent with no fields set, and any parameters given to the sequencer command
      // are ignored.
      uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
       new ResetCameraOffsetCommand() { });

      base.Stop();


      
    }
  }
}

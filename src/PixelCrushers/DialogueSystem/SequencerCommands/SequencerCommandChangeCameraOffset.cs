/*
 * Reads an x and y offset from the sequence parameters and publishes a ChangeCameraOffsetCommand
 * on the uFrame kernel, handing over Stop as the completion callback. Start never calls Stop
 * itself, so the sequencer command stays active until the receiver of the command invokes that
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandChangeCameraOffset : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandChangeCameraOffset(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("CameraOffset");

      // Missing parameters default to 0, so ChangeCameraOffset(3) yields the offset (3, 0).
      float x = GetParameterAsFloat(0, 0);
      float y = GetParameterAsFloat(1, 0);

      uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
       new ChangeCameraOffsetCommand(new Vector2(x, y), this.Stop));


     


    }
  }
}

/*
 * Publishes a ShakeCameraCommand built from a direction vector, a strength and a duration. It
 * passes Stop as the completion callback, so the sequence waits until the receiver reports the
 * shake finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandShakeCamera : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandShakeCamera(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("ShakeCamera");
      float x = GetParameterAsFloat(0, 0);
      float y = GetParameterAsFloat(1, 0);
      float strength = GetParameterAsFloat(2, 0);
      // Strengths below float.Epsilon, which covers a missing value, zero and any negative number,
      // are replaced with 1. For example, ShakeCamera(1, 0, 0, 0.5) shakes at strength 1.
      if (strength < float.Epsilon)
      {
        strength = 1;        
      }
      // A missing duration is sent as 0.
      float duration = GetParameterAsFloat(3, 0f);

      uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
        new ShakeCameraCommand(new Vector2(x,y), strength, duration, base.Stop));
    }
  }
}

/*
 * Publishes a SetCameraTargetTrackingCommand whose active flag comes from the first parameter,
 * then stops immediately without waiting for the camera to respond.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandSetCameraTargetTracking : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandSetCameraTargetTracking(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      // An absent parameter reads as false, so SetCameraTargetTracking() with no arguments turns
      // tracking off. Only the flag is sent; which object is tracked is set separately, for
      // example by ChangeCameraTarget.
      bool isActive = GetParameterAsBool(0);
      uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance, new SetCameraTargetTrackingCommand()
      {
        active = isActive
      });

      base.Stop();
    }
  }
}

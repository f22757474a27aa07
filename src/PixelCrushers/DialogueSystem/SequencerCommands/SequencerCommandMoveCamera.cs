/*
 * Moves the camera to a scene object's position, either one way or as a round trip that waits and
 * then returns. It does this by publishing a uFrame command that carries Stop as its completion
 * callback. Only the target's position at Start is sent, so later movement of the target is not
 * followed. The sequencer command stays active until the receiver calls Stop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandMoveCamera : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandMoveCamera(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("MoveCamera");
      ObjectType targetObject = MMTools.ConvertStringToEnum<ObjectType>(GetParameter(0));
      string targetName = GetParameter(1);
      // All three durations default to 0 when their parameters are missing.
      float moveDuration = GetParameterAsFloat(2, 0);
      float waitDuration = GetParameterAsFloat(3, 0);
      float returnDuration = GetParameterAsFloat(4, 0);
      GameObject target = MMTools.GetObject(targetObject, targetName);

      if (target == null)
      {
        Debug.LogError("can't find target object");
        base.Stop();
        return;
      }


      Vector3 targetPos = target.transform.position;
      Debug.LogFormat("targetObject : {0}, targetName : {1}, moveDuration : {2}, waitDuration : {3}, returnDuration : {4}", targetObject, targetName, moveDuration, waitDuration, returnDuration );

      // A zero wait selects the one-way MoveCameraCommand, which ignores returnDuration. Any
      // non-zero wait selects MoveRoundCameraCommand. For example, MoveCamera(Character, Guard, 1,
      // 0, 2) moves one way in 1, while MoveCamera(Character, Guard, 1, 0.5, 2) goes out in 1,
      // waits 0.5 and returns in 2.
      if(waitDuration == 0)
      {
        uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
          new MoveCameraCommand(targetPos, moveDuration, Stop));
      }
      else
      {
        uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
          new MoveRoundCameraCommand(targetPos, moveDuration, waitDuration, returnDuration, Stop));
      }
    }
  }
}

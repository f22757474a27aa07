/*
 * Resolves a scene object from a type string and a name, then publishes a command pointing the
 * camera at that object's transform. The command finishes as soon as the request is published and
 * does not wait for the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandChangeCameraTarget : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandChangeCameraTarget(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("ChangeCameraTarget");
      // The first parameter is converted by name into an ObjectType value, and the second names
      // the object of that type to look up.
      ObjectType targetType = MMTools.ConvertStringToEnum<ObjectType>(GetParameter(0));
      string targetName = GetParameter(1);

      GameObject target = MMTools.GetObject(targetType, targetName);

      // GetParameterAsBool is called without a default, so an absent third parameter is sent as
      // isDirect false.
      bool isDirect = GetParameterAsBool(2);

      // A failed lookup logs an error and stops the command at once, so the sequence is not left
      // waiting.
      if (target == null)
      {
        Debug.LogError("can't find target object");
        base.Stop();
        return;
      }

      uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
        new ChangeCameraTargetCommand()
      {
        targetObject = target.transform,
        isDirect = isDirect,
      });
      base.Stop();
    }


  }
}

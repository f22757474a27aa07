/*
 * Zooms the camera by publishing a ZoomCameraCommand with Stop as its completion callback,
 * choosing between two forms by parameter count. With exactly three parameters, the zoom is
 * centred on a named object's current position. With any other count, the first two parameters are
 * read as offsets alone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;

using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandZoom : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandZoom(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("Zoom");
      Debug.Log("GetParameter : " + GetParameters());

      // Zoom(Guard, 1, 2) looks up Guard and zooms at its position with offsets 1 and 2. Zoom(1,
      // 2) takes the second form with the same offsets.
      if (Parameters.Length == 3)
      {
        string targetObject = GetParameter(0);
        float offsetX = GetParameterAsFloat(1);
        float offsetY = GetParameterAsFloat(2);

        // This lookup is by name alone, without an ObjectType.
        GameObject target = MMTools.GetObject(targetObject);

        if (target == null)
        {
          Debug.LogError("can't find target object");
          base.Stop();
          return;
        }

        
       
        uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
           new ZoomCameraCommand(target.transform.position,
           offsetX, offsetY, base.Stop));

      }
      else
      {
        float offsetX = GetParameterAsFloat(0);
        float offsetY = GetParameterAsFloat(1);
        uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
           new ZoomCameraCommand(offsetX, offsetY, base.Stop));
      }
    }
  }
}

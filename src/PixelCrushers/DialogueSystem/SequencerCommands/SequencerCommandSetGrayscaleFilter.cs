/*
 * Fades a grayscale screen filter in or out over a duration by publishing either a set or a clear
 * command, chosen by the first parameter. Each command carries Stop as its EndCallback, so the
 * sequencer command stays active until the receiver calls that callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;


namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandSetGrayscaleFilter : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandSetGrayscaleFilter(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      bool isSet = GetParameterAsBool(0);
      // Duration defaults to 0.3 when absent, so SetGrayscaleFilter(false) clears the filter over
      // 0.3. A missing first parameter also reads as false.
      float duration = GetParameterAsFloat(1, 0.3f);

      if(isSet)
      {
        uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
          new Welravia.SetGrayscaleFilterCommand()
          {
            Duration = duration,
            EndCallback = this.Stop,
          });
      }
      else
      {
        uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
        new Welravia.ClearGrayscaleFilterCommand()
        {
          Duration = duration,
          EndCallback = this.Stop,
        });
      }
    }
  }
}

/*
 * Fades a haze screen filter in or out by publishing a set or clear command, selected by the first
 * parameter. The command carries a duration and Stop as its EndCallback, so it finishes only when
 * the receiver calls back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;


namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandSetHazeFilter : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandSetHazeFilter(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("HazeFilter");
      // A missing first parameter reads as false and selects the clear command.
      bool isSet = GetParameterAsBool(0);
      // Duration defaults to 2 here, longer than the grayscale filter's 0.3. SetHazeFilter(true,
      // 0.5) fades in over 0.5 instead.
      float duration = GetParameterAsFloat(1, 2f);

      if(isSet)
      {
        uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
          new Welravia.SetHazeFilterCommand()
          {
            Duration = duration,
            EndCallback = this.Stop,
          });
      }
      else
      {
        uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
        new Welravia.ClearHazeFilterCommand()
        {
          Duration = duration,
          EndCallback = this.Stop,
        });
      }
    }
  }
}

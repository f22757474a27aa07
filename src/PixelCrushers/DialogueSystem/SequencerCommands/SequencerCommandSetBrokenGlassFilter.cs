/*
 * Turns a broken-glass screen filter on or off by publishing one of two uFrame commands, chosen by
 * the first parameter. Each command carries Stop as its EndCallback, so the sequence waits until
 * the receiver invokes that callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandSetBrokenGlassFilter : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandSetBrokenGlassFilter(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
     bool isSet = GetParameterAsBool(0);

      // A missing or false first parameter selects the clear command, and
      // SetBrokenGlassFilter(true) sets the filter. Unlike the grayscale and haze filters, no
      // duration is sent.
      if(isSet)
      {
        uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
          new SetBrokenGlassCommand()
          {
            EndCallback = this.Stop,
          });
      }
      else
      {
        uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
        new ClearBrokenGlassCommand()
        {
          EndCallback = this.Stop,
        });
      }
    }
  }
}

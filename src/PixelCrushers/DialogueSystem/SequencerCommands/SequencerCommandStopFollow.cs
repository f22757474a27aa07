/*
 * Publishes a StopFollowingCommand on the uFrame EventAggregator for the subject named by the
 * first parameter, then stops immediately. It pairs with FollowTarget through the same
 * SubjectNameInUnity value. Only the subject name is sent; no target is given.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;

using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandStopFollow : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandStopFollow(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("[StopFollowTarget]");
      uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new StopFollowingCommand()
      {
        SubjectNameInUnity = GetParameter(0),
      });
      base.Stop();
    }
  }
}

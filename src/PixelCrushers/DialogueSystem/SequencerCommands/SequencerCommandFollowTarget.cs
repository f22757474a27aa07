/*
 * Publishes a FollowTargetCommand on the uFrame EventAggregator that names a subject and a target
 * by their Unity object names, then stops at once. The names are passed as raw strings, with no
 * lookup or validation here. Resolving them is left to whoever handles the command.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandFollowTarget : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandFollowTarget(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("[FollowTarget]");
      string subjectName = GetParameter(0);
      string targetName = GetParameter(1);
      Debug.LogFormat("subjectName : {0}, targetName : {1}", subjectName, targetName);
      uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new FollowTargetCommand()
      {
        SubjectNameInUnity = GetParameter(0),
        TargetNameInUnity = GetParameter(1)
      });
      // The sequence does not wait for following to begin. The StopFollow command publishes the
      // matching StopFollowingCommand for the same subject name.
      base.Stop();
    }
  }
}

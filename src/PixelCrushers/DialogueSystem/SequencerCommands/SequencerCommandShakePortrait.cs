/*
 * Shakes the PC or NPC dialogue portrait by publishing a ShakePortraitCommand. The side is chosen
 * by the same rule that SetDialoguePortrait uses, and the command ends immediately without waiting
 * for the shake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  

  public class SequencerCommandShakePortrait : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandShakePortrait() { }

    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      string speaker = GetParameter(0);
      float x = GetParameterAsFloat(1);
      float y = GetParameterAsFloat(2);
      // Direction, vibration and duration have no explicit defaults here, so any missing ones are
      // sent as 0.
      int vibration = GetParameterAsInt(3);
      float duration = GetParameterAsFloat(4);



      ShakePortraitCommand command = new ShakePortraitCommand();

      Lua.Result result = DialogueLua.GetActorField("Player", "PlayerCharacter");

      // The speaker is the PC if it equals the Player actor's PlayerCharacter field or if its own
      // IsPlayer field is true. Every other speaker shakes the NPC portrait.
      if (string.Equals(result.AsString, speaker)
        || DialogueLua.GetActorField(speaker, "IsPlayer").AsBool)
      {
        command.target = ShakePortraitCommand.ShakeTarget.PC;
      }
      else
      {
        command.target = ShakePortraitCommand.ShakeTarget.NPC;
      }

      command.direction = new Vector2(x, y);
      command.vibration = vibration;
      command.duration = duration;

      uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance,
       command);

      base.Stop();
    }

  }
}

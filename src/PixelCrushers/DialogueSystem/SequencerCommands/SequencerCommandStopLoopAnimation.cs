/*
 * Ends a looping animation clip on a character's Anima2dCharacterAutoAction; it is the counterpart
 * of PlayLoopAnimation and uses the same lookups and early exits. The clip name is passed to
 * StopLoopAnimation, so it should match the name used when the loop was started.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;
using Assets.UltimateIsometricToolkit.Scripts.Core;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandStopLoopAnimation : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandStopLoopAnimation(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("[PlayAnimation]");
      string characterName = GetParameter(0);
      string clipName = GetParameter(1);

      Debug.LogFormat("CharacterName : {0}, clipName : {1}", characterName, clipName);

      // Characters are looked up with ObjectType.Character only, so other object types cannot be
      // addressed by this command.
      GameObject characterObj = MMTools.GetObject(ObjectType.Character, characterName);

      if (characterObj == null)
      {
        Debug.LogError("character not exist : " + characterName);
        base.Stop();
        return;
      }

      // GetComponentInChildren finds the component on the character root or on an active
      // descendant. If none exists, an error is logged and Stop ends the command.
      Anima2dCharacterAutoAction charController = characterObj.GetComponentInChildren<Anima2dCharacterAutoAction>();

      if (charController == null)
      {
        Debug.LogError("no AutoAction component : " + characterObj);
        base.Stop();
        return;
      }

      charController.StopLoopAnimation(clipName);
      base.Stop();
    }
  }
}

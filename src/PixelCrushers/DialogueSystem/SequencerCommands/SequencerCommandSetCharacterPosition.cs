/*
 * Places a character at the IsoTransform position of another scene object and sets its facing, all
 * in one step with no movement. The target's ObjectType is inferred from its name, and the
 * character is looked up as ObjectType.Character. Missing objects or components log an error and
 * stop early, so Stop is called on every path before Start returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;
using Assets.UltimateIsometricToolkit.Scripts.Core;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  

  public class SequencerCommandSetCharacterPosition : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandSetCharacterPosition(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("CharacterPosition");
      string characterName = GetParameter(0);
      string targetName = GetParameter(1);
      ObjectType targetType = MMTools.GetObjectType(targetName);
      // The direction defaults to 0 when absent and is checked only by Enum.IsDefined below.
      int direction = GetParameterAsInt(2);



      Debug.LogFormat("characterName : {0}, targetType : {1}, targetObject : {2}, direction : {3}", characterName, targetType.ToString(), targetName, direction);

      GameObject characterObj = MMTools.GetObject(ObjectType.Character, characterName);

      if(characterObj == null)
      {
        Debug.LogError("character not exist : " + characterName);
        base.Stop();
        return;
      }

      GameObject targetObj =MMTools.GetObject(targetType, targetName);

      if(targetObj == null)
      {
        Debug.LogError("target not exist : " + targetName);
        base.Stop();
        return;
      }

      // get obj position
      BaseCharacterView baseCharView = characterObj.GetComponentInChildren<BaseCharacterView>();
      // The target's IsoTransform must be on the target object itself, since GetComponent does not
      // search children. The character's view, by contrast, may be found on a child.
      IsoTransform targetPosition = targetObj.GetComponent<IsoTransform>();

      if(baseCharView == null || targetPosition == null)
      {
        Debug.LogError("component not exist : " + characterName + ", " + targetName);
        base.Stop();
        return;
      }

      // set obj position
      baseCharView.SetPosition(targetPosition.Position);

      // An undefined direction still leaves the character at its new position. Only the facing
      // step is skipped, and an error is logged.
      if (Enum.IsDefined(typeof(ObjectDirection), direction))
      {
        baseCharView.SetDirection((ObjectDirection)direction);
      }
      else
      {
        Debug.LogError("Should not occur!!. direction is out of range. direction : " + direction);
      }




      base.Stop();

      Debug.Log("CharacterPosition End");
    }
  }
}

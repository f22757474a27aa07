/*
 * Turns a named character to face one of the ObjectDirection values, given as an integer index,
 * through the BaseCharacterView found on the character or its children. Every failure path logs an
 * error, logs the end marker and calls Stop. The command therefore always ends within Start.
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


  public class SequencerCommandSetCharacterDirection : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandSetCharacterDirection() { }

    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("[CharacterDirection]");
      string characterName = GetParameter(0);
      // GetParameterAsInt yields 0 for a missing index, so SetCharacterDirection(Guard) faces
      // direction 0.
      int directionIndex = GetParameterAsInt(1);
      Debug.LogFormat("characterName : {0}, directionIndex : {1}", characterName, directionIndex);

      // Indices below 0 or above 7 are rejected before any lookup. For example, 8 logs an error
      // and stops without touching the character.
      if(directionIndex < 0 || directionIndex > 7)
      {
        Debug.LogError("wrong direction input : " + directionIndex);
        Debug.Log("CharacterDirection End");
        base.Stop();
        return;
      }

      GameObject characterObj = MMTools.GetObject(ObjectType.Character, characterName);

      if(characterObj == null)
      {
        Debug.LogError("character not exist : " + characterName);
        Debug.Log("CharacterDirection End");
        base.Stop();
        return;
      }

      BaseCharacterView baseCharView = characterObj.GetComponentInChildren<BaseCharacterView>();

      if(baseCharView == null)
      {
        Debug.LogError("no baseCharacterView component : " + characterName);
        Debug.Log("CharacterDirection End");
        base.Stop();
        return;
      }

      // Enum.IsDefined also requires the index to match a declared ObjectDirection member. A value
      // inside 0 to 7 with no matching member logs an error but still reaches Stop.
      if(Enum.IsDefined(typeof(ObjectDirection), directionIndex))
      {
        baseCharView.SetDirection((ObjectDirection)directionIndex);
      }
      else
      {
        Debug.LogError("Should not occur!!. direction is out of range. direction : " + directionIndex);
      }

      Debug.Log("CharacterDirection End");
      base.Stop();

    }
  }
}

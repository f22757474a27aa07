/*
 * Spawns a character through the helper's CreateObject coroutine and keeps the sequencer command
 * running until that coroutine finishes. Start is itself a coroutine, so Unity drives it across
 * frames, and Stop is reached only after the yield. The parameters are the character name, an
 * optional position object name, a direction index and a fade-in flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandCreateCharacter : MMSequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandCreateCharacter(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public IEnumerator Start()
    {
      Debug.Log("CreateCharacter");

      ObjectType objType = ObjectType.Character;
      string objName = GetParameter(0);
      // Without a second parameter, the character's own name is used as the position name, and the
      // position's ObjectType is then inferred from that name.
      string posName = GetParameter(1, objName);

      ObjectType posType = MMTools.GetObjectType(posName);

      int directionIndex = GetParameterAs<int>(2, 0);

      // Fade-in defaults to true only while the game status is Event, and to false otherwise. An
      // explicit fourth parameter overrides this.
      bool fadeIn = GetParameterAsBool(3, MMTools.GameManager.GameStatus == GameStatus.Event);

      Debug.LogFormat("ObjName : {0}, PosType : {1}, PosName : {2}, fadeIn : {3}, directionIndex : {4}", objName, posType, posName, fadeIn, directionIndex);

      yield return StartCoroutine(MMHelper.Instance.CreateObject(objType, objName, posType, posName,fadeIn, directionIndex));

      base.Stop();
      Debug.Log("CreateCharacter End");
    }
  }
}

/*
 * Looks up a character by name and, if it is found, runs its BaseObjectView.DestroySelf coroutine,
 * holding the sequencer command open until that coroutine completes. A missing character only logs
 * a warning. Stop is reached on both paths.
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
  public class SequencerCommandDestroyCharacter : MMSequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandDestroyCharacter(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public IEnumerator Start()
    {
      Debug.Log("[DestroyCharacter]");
      ObjectType objType = ObjectType.Character;
      string objName = GetParameter(0);

      GameObject goObj = MMTools.GetObject(objType, objName);
      // Fade-out defaults to true while the game status is Event and to false otherwise. A second
      // parameter overrides it.
      bool fadeOut = GetParameterAsBool(1, MMTools.GameManager.GameStatus == GameStatus.Event);

      
      Debug.LogFormat("ObjType : {0}, ObjName : {1}, fadeOut : {2}", objType, objName, fadeOut);

      if(goObj != null)
      {
        // A found character must carry a BaseObjectView, because the result is used below without
        // a null check.
        BaseObjectView baseObjectView = goObj.GetComponent<BaseObjectView>();
        yield return StartCoroutine(baseObjectView.DestroySelf(fadeOut));
      }
      else
      {
        Debug.LogWarningFormat("DestroyObject failed. {0} could not be found. ", objName);
      }

      Debug.Log("DestroyCharacter End");

      base.Stop();

    }
  }
}

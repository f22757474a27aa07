/*
 * Walks a character to another scene object's position through its BaseCharacterView. The command
 * either blocks the sequence until the character's PolyNavAgent reports the destination reached or
 * invalid, or releases it at once. Start resolves the character and the target, and stops early on
 * any missing piece or when both already share a position. In the waiting case, MoveEnds is the
 * only completion path, and OnDestroy removes the same handlers if the component goes away first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using PolyNav;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  

  public class SequencerCommandMoveCharacter : SequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    private PolyNav.PolyNavAgent _agent;
    /// <summary>
    /// Holds the resolved name, after any Player alias mapping, for the log line in MoveEnds.
    /// </summary>
    private string _characterName;

    public SequencerCommandMoveCharacter(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("[MoveCharacter]");

      _characterName = GetParameter(0);
      string targetObjectName = GetParameter(1);
      // Waiting is the default. Pass false as the third parameter to start the move and finish
      // immediately.
      bool wait = GetParameterAsBool(2, true);

      Debug.Log("characterName : " + _characterName);

      // The literal name Player is an alias: the real character name is read from the Player
      // actor's PlayerCharacter field in the Dialogue System's Lua data.
      if (string.Equals(_characterName, "Player"))
      {
        Lua.Result pcActorCharacter = DialogueLua.GetActorField("Player", "PlayerCharacter");

        _characterName = pcActorCharacter.AsString;
        Debug.Log("real characterName : " + _characterName);
        
      }

      GameObject characterObj = MMTools.GetObject(ObjectType.Character, _characterName);

      if(characterObj == null)
      {
        Debug.LogError("character not exist : " + _characterName);
        base.Stop();
        return; 
      }

      ObjectType targetObjectType = MMTools.GetObjectType(targetObjectName);
      GameObject targetObj = MMTools.GetObject(targetObjectType, targetObjectName);
      Debug.LogFormat("characterName : {0}, targetObjectName : {1}", _characterName, targetObjectName);

      if(targetObj == null)
      {
        Debug.LogError("target not exist : " + targetObjectName);
        base.Stop();
        return;
      }

      Debug.LogFormat("targetObjPos : {0}, characterPos : {1}", targetObj.transform.position, characterObj.transform.position);

      // When VectorHelper.V2Equal reports the two positions as equal, no move starts, no handlers
      // are attached, and the command ends.
      if (VectorHelper.V2Equal(targetObj.transform.position, characterObj.transform.position))
      {
        Debug.LogWarning("charPos == targetPos");
        base.Stop();
        return;
      }

      _agent = characterObj.GetComponent<PolyNavAgent>();

     

      

      if (_agent != null)
      {
        

        if (wait == true)
        {
          // Handlers are attached before Move is called, so an arrival or invalid-destination
          // event raised during Move cannot be missed.
          _agent.OnDestinationInvalid += MoveEnds;
          _agent.OnDestinationReached += MoveEnds;
          characterObj.GetComponent<BaseCharacterView>().Move(targetObj.transform.position);
        }
        else
        {
          characterObj.GetComponent<BaseCharacterView>().Move(targetObj.transform.position);
          base.Stop();
        }
        
      }
      else
      {
        Debug.LogError("no PolyNavAgent for moving");
        base.Stop();
        return;
      }


    }

    /// <summary>
    /// Both handlers are removed before stopping, so a later event from the same agent cannot call
    /// Stop a second time.
    /// </summary>
    private void MoveEnds()
    {
      Debug.Log("CharacterMove End : " + _characterName);
      _agent.OnDestinationInvalid -= MoveEnds;
      _agent.OnDestinationReached -= MoveEnds;
      base.Stop();
    }

    private void OnDestroy()
    {
      if(_agent != null)
      {
        _agent.OnDestinationInvalid -= MoveEnds;
        _agent.OnDestinationReached -= MoveEnds;
      }
    }
  }
}

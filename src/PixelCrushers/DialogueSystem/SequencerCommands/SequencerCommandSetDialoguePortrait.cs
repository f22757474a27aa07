/*
 * Updates the speaker's portrait face, and optionally its background, on the scene's MMDialogueUI.
 * The PC or NPC side is chosen by checking the speaker against the Dialogue System's Lua actor
 * data. GetCharacterType decides the side, and Start applies the face and background to that side,
 * then stops immediately.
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


  public class SequencerCommandSetDialoguePortrait : SequencerCommand
  {

    /// <summary>
    /// This is re-found with FindObjectOfType on every Start and used without a null check, so an
    /// MMDialogueUI must exist in the scene.
    /// </summary>
    private MMDialogueUI _dialogueUI;

    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandSetDialoguePortrait() { }

    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("[SetDialoguePortrait]");
      
      string speakerName = GetParameter(0);
      string emotionName = GetParameter(1);
      // A smooth transition defaults to false. The background parameter is optional and is applied
      // only when it is non-empty.
      bool isSmooth = GetParameterAsBool(2, false);
      string backgroundName = GetParameter(3);
      _dialogueUI = FindObjectOfType<MMDialogueUI>();

      CharacterType type = this.GetCharacterType(speakerName);

      Debug.LogFormat("speakerName : {0}, emotionName : {1}, backgroundName : {2}, characterType : {3}", speakerName, emotionName, backgroundName, type);

      if (type == CharacterType.PC)
      {
        this._dialogueUI.SetPCPortraitFace(emotionName, isSmooth);

        if(!string.IsNullOrEmpty(backgroundName))
        {
          this._dialogueUI.SetPCPortraitBackground(backgroundName);
        }
      }
      else
      {
        this._dialogueUI.SetNPCPortraitFace(emotionName, isSmooth);
        if (!string.IsNullOrEmpty(backgroundName))
        {
          this._dialogueUI.SetNPCPortraitBackground(backgroundName);
        }
      }

      Debug.Log("SetDialoguePortrait End");

      base.Stop();
    }

    private CharacterType GetCharacterType(string speakerName)
    {
      Lua.Result pcActorName = DialogueLua.GetActorField("Player", "PlayerCharacter");
      string pcName = pcActorName.AsString;

      // A speaker counts as the PC when its name equals the Player actor's PlayerCharacter field,
      // or when its own actor's IsPlayer field is true. For example, with PlayerCharacter set to
      // Ari, the speaker Ari is the PC even without IsPlayer. Every other speaker is treated as an
      // NPC.
      if (string.Equals(pcName, speakerName)
        || DialogueLua.GetActorField(speakerName, "IsPlayer").AsBool)
      {
        return CharacterType.PC;
      }
      else
      {
        return CharacterType.NPC;
      }
    }
  }
}

/*
 * Publishes a MoveNarrationHeightCommand carrying a single height value through the base class's
 * Publish helper. It then ends immediately, so the sequence does not wait for any resulting
 * movement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
  public class SequencerCommandMoveNarrationHeight : MMSequencerCommand
  {
    //==============================================================================// 
    // Constructors / Destructors                                                   //
    //==============================================================================// 
    public SequencerCommandMoveNarrationHeight(){}
    
    //==============================================================================// 
    // Public Methods                                                               //
    //==============================================================================// 
    //==============================================================================// 
    public void Start()
    {
      Debug.Log("[MoveNarrationHeight]");

      // Only the first parameter is read. With no default given, a missing height is sent as 0.
      float height = GetParameterAsFloat(0);

      Publish<MoveNarrationHeightCommand>(new MoveNarrationHeightCommand()
      {
        height = height,
      });

      base.Stop();
    }
  }
}

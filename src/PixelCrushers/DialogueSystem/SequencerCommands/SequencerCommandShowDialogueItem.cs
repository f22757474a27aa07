/*
 * Publishes a ShowDialogueItemCommand with an item name and a display duration. As a coroutine, it
 * then waits that many seconds of scaled time before stopping.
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
  public class SequencerCommandShowDialogueItem : MMSequencerCommand
  {
    public SequencerCommandShowDialogueItem() { }

    public IEnumerator Start()
    {
      string dialogueItemName = GetParameter(0);
      // Duration defaults to 2. The same value drives WaitForSeconds, so the command lasts exactly
      // as long as the item is asked to be shown.
      float showDuration = GetParameterAsFloat(1, 2f);
      Debug.LogFormat("dialgoueItemName : {0}, duration : {1}", dialogueItemName, showDuration);
      Publish(new ShowDialogueItemCommand()
      {
        dialogueItemName = dialogueItemName,
        duration = showDuration,
      });

      yield return new WaitForSeconds(showDuration);
      Debug.Log("ShowDialogueItem End");
      base.Stop();
    }
  }
}

/*
 * Debug button handler. During Event status it reopens the dialogue panel and continues the
 * conversation; otherwise, in an ending scene with no chapter scene object, it publishes the
 * command that finishes the ending direction.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;	
using Welravia;

public class DebugContinue : UnityEngine.MonoBehaviour
{
    public void OnContinueClick()
    {
		var dialogue = FindObjectOfType<MMDialogueUI>();
		if(MMTools.GameManager.GameStatus == GameStatus.Event)
		{
			dialogue.dialogue.panel.gameObject.SetActive(true);
			dialogue.OnContinue();
		}
		else
		{
			if(GameObject.FindWithTag("ChapterScene") == null && GameObject.FindWithTag("EndingScene") != null)
			{
				uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new FinishEndingDirectionCommand());
			}
		}
    }
}

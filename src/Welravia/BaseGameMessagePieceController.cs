/*
 * Returns a message piece to its idle state after the base reset runs: the text is emptied, the
 * piece is made fully opaque and it is marked inactive.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;
using UnityEngine;

namespace Welravia
{
	public  class BaseGameMessagePieceController : BaseGameMessagePieceControllerBase
	{
		public override void ResetGameMessagePiece(BaseGameMessagePieceViewModel gameMessagePiece)
		{
			base.ResetGameMessagePiece(gameMessagePiece);

			Debug.Log("MessagePiece - ResetSystemMessagePiece");

			gameMessagePiece.TextMessage.text = string.Empty;
			// An alpha of 1.0 undoes any earlier fade, so a reused piece starts fully visible.
			gameMessagePiece.MessageCanvasGroup.alpha = 1.0f;
			gameMessagePiece.IsActive = false;
		}
	}
}

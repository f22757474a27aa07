/*
 * Binds one message slot to its view model: Initialize stores the slot's text and canvas group
 * there, and the active flag toggles the object.
 */
using TMPro;
using UnityEngine;

namespace Welravia
{
    // The View is able to observe and set properties on ViewModels.
    public class GameMessagePieceView : GameMessagePieceViewBase
    {
        public GameMessagePieceView()
        {
            
        }

        public override void Initialize()
        {
            base.Initialize();
            
            GameMessagePiece.TextMessage = transform.Find("TextMessage").GetComponent<TextMeshProUGUI>();
            GameMessagePiece.MessageCanvasGroup = GetComponent<CanvasGroup>();
        }

        public override void IsActiveChanged(bool active)
        {
            if (active)
            {
                // Moving it last makes a newly shown piece draw over the others.
                transform.rectTransform().SetAsLastSibling();
            }
            
            gameObject.SetActive(active);
        }
    }
}

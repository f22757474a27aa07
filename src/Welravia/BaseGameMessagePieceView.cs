/*
 * Shows or hides a message piece's GameObject from the IsActive binding, moving it to the end of
 * its parent's children on activation so it draws above its siblings.
 */
using UnityEngine;


namespace Welravia
{
    public class BaseGameMessagePieceView : BaseGameMessagePieceViewBase
    {
        public virtual void Initialize() { 
        }

        public override void IsActiveChanged(bool active)
        {
            Debug.Log("BaseGameMessagePiece - IsActiveChanged : " + active);

            if (active)
            {
                transform.rectTransform().SetAsLastSibling();
            }

            gameObject.SetActive(active);
        }
    }
}

/*
 * Message piece controller subclass with no behaviour beyond its base.
 */
using UnityEngine;

namespace Welravia
{

    public class GameMessagePieceController : GameMessagePieceControllerBase
    {
        public GameMessagePieceController() : base()
        {
        }
    }
}

/*
 * Letter cursor controller whose initialization override simply calls the base class, adding no
 * behaviour of its own.
 */
using UnityEngine;

namespace Welravia
{

    public class LetterCursorController : LetterCursorControllerBase
    {
        public LetterCursorController() : base()
        {
        }

        public override void InitializeLetterCursor(LetterCursorViewModel viewModel)
        {
            base.InitializeLetterCursor(viewModel);
        }
    }
}

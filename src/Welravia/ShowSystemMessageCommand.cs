/*
 * Concrete system-message command adding nothing to its generated base class.
 */
using UnityEngine;
using uFrame.MVVM;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class ShowSystemMessageCommand : ShowSystemMessageCommandBase
    {
    }
}

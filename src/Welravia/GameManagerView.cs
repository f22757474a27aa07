/*
 * Concrete game manager view; adds nothing to GameManagerViewBase.
 */
using Welravia;
using UnityEngine;
using uFrame.Kernel;

namespace Welravia
{
public class GameManagerView : GameManagerViewBase
{
}
}

using System.Linq;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    /// <summary>
    /// Event Class Generated from EndingSceneStartEvent
    /// </summary>
    public partial class EndingSceneStartEvent : EndingSceneStartEventBase
    {
    }
}

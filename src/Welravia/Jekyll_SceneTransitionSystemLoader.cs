/*
 * Adds nothing to the base Load, which it calls to perform all of the container registration.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public partial class Jekyll_SceneTransitionSystemLoader : Jekyll_SceneTransitionSystemLoaderBase
    {
        public override void Load()
        {
            base.Load();
        }
    }
}

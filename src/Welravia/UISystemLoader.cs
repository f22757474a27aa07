/*
 * System loader that only runs the generated base Load, registering the UI controllers and
 * view-model managers.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;


namespace Welravia
{
    public class UISystemLoader : UISystemLoaderBase
    { 
        public override void Load()
        {
            base.Load();
        }
    }
}

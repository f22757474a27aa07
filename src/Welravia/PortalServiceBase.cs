/*
 * System service base for portals whose Setup only runs the inherited setup, adding no portal
 * behavior of its own.
 */
namespace Welravia
{
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using uFrame.MVVM;
    using PixelCrushers.DialogueSystem;

    public partial class PortalServiceBase : SystemServiceMonoBehavior
    {

        public PortalServiceBase()
        {
        }


        /// <summary>
        /// Setup
        /// </summary>
        public override void Setup()
        {
            base.Setup();
        }
    }
}

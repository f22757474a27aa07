/*
 * View component that exposes the NPC view model held by its view and issues setup commands to it;
 * the view must hold an NPC view model or the cast fails.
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
    using uFrame.MVVM.Views;


    public partial class BaseNPCTriggerBoxVCBase : ViewComponent
    {
        public BaseNPCTriggerBoxVCBase()
        {
        }
        
        /// <summary>
        /// Gets the View Model object.
        /// </summary>
        public virtual BaseNPCViewModel BaseNPC
        {
            get
            {
                return ((BaseNPCViewModel)(this.View.ViewModelObject));
            }
        }

        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            SetupObjectCommand cmd = new SetupObjectCommand();
            // Sender identifies which view model the receiving controller should set up.
            cmd.Sender = BaseNPC;
            cmd.Argument = arg;
            BaseNPC.SetupObject.OnNext(cmd);
        }
    }
}

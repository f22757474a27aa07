/*
 * View component typed against BaseObjectViewModel, so the view may hold that type or any type
 * derived from it. It sends setup commands that are either built from a game object or supplied
 * whole by the caller.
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


    public partial class TriggerIconNewVCBase : ViewComponent
    {
        public TriggerIconNewVCBase()
        {
        }
        
        /// <summary>
        /// Gets the View Model object.
        /// </summary>
        public virtual BaseObjectViewModel BaseObject
        {
            get
            {
                return ((BaseObjectViewModel)(this.View.ViewModelObject));
            }
        }

        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            SetupObjectCommand cmd = new SetupObjectCommand();
            cmd.Sender = BaseObject;
            cmd.Argument = arg;
            BaseObject.SetupObject.OnNext(cmd);
        }
        
        public virtual void ExecuteSetupObject(SetupObjectCommand command)
        {
            // The caller's command keeps its argument, but its sender is replaced with this
            // component's view model.
            command.Sender =BaseObject;
            this.BaseObject.SetupObject.OnNext(command);
        }
    }
}

/*
 * View component for portal view models that sends them setup and next-level commands. The
 * parameterless next-level call builds its own command, while the overload taking a command reuses
 * the caller's after setting its sender.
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


    public partial class BasePortalTriggerBoxVCBase : ViewComponent
    {
        public BasePortalTriggerBoxVCBase()
        {
        }
        
        /// <summary>
        /// Gets the View Model object.
        /// </summary>
        public virtual BasePortalViewModel BasePortal
        {
            get
            {
                // Throws InvalidCastException if the view holds another view model type.
                return ((BasePortalViewModel)(this.View.ViewModelObject));
            }
        }

        public virtual void ExecuteSetupNextLevel()
        {
            // Carries no argument; the controller's SetupNextLevel works only from the portal's
            // own name.
            SetupNextLevelCommand cmd = new SetupNextLevelCommand();
            cmd.Sender = BasePortal;
            BasePortal.SetupNextLevel.OnNext(cmd);
        }
        
        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            SetupObjectCommand cmd = new SetupObjectCommand();
            cmd.Sender = BasePortal;
            cmd.Argument = arg;
            BasePortal.SetupObject.OnNext(cmd);
        }
        
        public virtual void ExecuteSetupNextLevel(SetupNextLevelCommand command)
        {
            command.Sender =BasePortal;
            this.BasePortal.SetupNextLevel.OnNext(command);
        }
    }
}

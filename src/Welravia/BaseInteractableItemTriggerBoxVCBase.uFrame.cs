/*
 * View component bound to an interactable item view model; it turns a game object into a setup
 * command whose sender is that view model and pushes it into the view model's SetupObject stream.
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


    public partial class BaseInteractableItemTriggerBoxVCBase : ViewComponent
    {
        public BaseInteractableItemTriggerBoxVCBase()
        {
        }
        
        /// <summary>
        /// Gets the View Model object.
        /// </summary>
        public virtual BaseInteractableItemViewModel BaseInteractableItem
        {
            get
            {
                // Read from the view on each access, so it follows whatever view model the view
                // currently holds.
                return ((BaseInteractableItemViewModel)(this.View.ViewModelObject));
            }
        }

        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            SetupObjectCommand cmd = new SetupObjectCommand();
            cmd.Sender = BaseInteractableItem;
            cmd.Argument = arg;
            BaseInteractableItem.SetupObject.OnNext(cmd);
        }
    }
}

/*
 * View component that reads the event tile view model from its view and forwards setup requests to
 * it as commands carrying the view model and a game object.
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


    public partial class BaseEventTileTriggerBoxVCBase : ViewComponent
    {
        public BaseEventTileTriggerBoxVCBase()
        {
        }
        
        /// <summary>
        /// Gets the View Model object.
        /// </summary>
        public virtual BaseEventTileViewModel BaseEventTile
        {
            get
            {
                // The cast throws InvalidCastException if the view holds a view model of another
                // type.
                return ((BaseEventTileViewModel)(this.View.ViewModelObject));
            }
        }

        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            SetupObjectCommand cmd = new SetupObjectCommand();
            cmd.Sender = BaseEventTile;
            cmd.Argument = arg;
            BaseEventTile.SetupObject.OnNext(cmd);
        }
    }
}

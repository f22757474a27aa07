/*
 * Trigger-box view component for the player view model. It sends setup commands built from a game
 * object, and passes on character-change commands after stamping them with the view model as
 * sender.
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


    public partial class BasePlayerTriggerBoxVCBase : ViewComponent
    {
        public BasePlayerTriggerBoxVCBase()
        {
        }
        
        /// <summary>
        /// Gets the View Model object.
        /// </summary>
        public virtual BasePlayerViewModel BasePlayer
        {
            get
            {
                return ((BasePlayerViewModel)(this.View.ViewModelObject));
            }
        }

        public virtual void ExecuteSetupObject(UnityEngine.GameObject arg)
        {
            // A fresh command is built per call; the game object goes in Argument for the
            // controller's SetupObject.
            SetupObjectCommand cmd = new SetupObjectCommand();
            cmd.Sender = BasePlayer;
            cmd.Argument = arg;
            BasePlayer.SetupObject.OnNext(cmd);
        }
        
        public virtual void ExecuteSetPlayerCharacter(SetPlayerCharacterCommand command)
        {
            command.Sender =BasePlayer;
            this.BasePlayer.SetPlayerCharacter.OnNext(command);
        }
    }
}

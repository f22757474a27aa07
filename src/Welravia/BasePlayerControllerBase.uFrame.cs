/*
 * Base controller for player view models. Initialize wires each view model's SetPlayerCharacter
 * command to SetPlayerCharacterHandler and adds the view model to the injected manager;
 * DisposingViewModel removes it again. The handler passes the command's sender on to the virtual
 * SetPlayerCharacter, which is empty here and is overridden by the player controller.
 */
namespace Welravia
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using System;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using uFrame.MVVM;


    public partial class BasePlayerControllerBase : BaseCharacterController
    {
        
        private IViewModelManager _BasePlayerViewModelManager;
        
        [uFrame.IOC.Inject("BasePlayer")]
        public IViewModelManager BasePlayerViewModelManager
        {
            get
            {
                return _BasePlayerViewModelManager;
            }
            set
            {
                _BasePlayerViewModelManager = value;
            }
        }

		
		
		
		/// <summary>
		/// Filters the manager's contents to player view models; it is re-evaluated on each
		/// enumeration and is empty when none are registered.
		/// </summary>
		public IEnumerable<BasePlayerViewModel> BasePlayerViewModels { get { return (BasePlayerViewModelManager.OfType<BasePlayerViewModel>()); } }
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {

            base.Initialize(viewModel);
            InitializeBasePlayer(((BasePlayerViewModel)(viewModel)));

        }
        public virtual BasePlayerViewModel CreateBasePlayer() {
            // Each call gets a fresh GUID string as the view model's identifier, so identifiers do
            // not collide.
            return ((BasePlayerViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new BasePlayerViewModel(this.EventAggregator);
        }
        public virtual void InitializeBasePlayer(BasePlayerViewModel viewModel)
        {
			viewModel.SetPlayerCharacter.Action = SetPlayerCharacterHandler;
			BasePlayerViewModelManager.Add(viewModel);
			
        }
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            BasePlayerViewModelManager.Remove(viewModel);


        }
        public virtual void SetPlayerCharacterHandler(SetPlayerCharacterCommand command)
        {
            // The sender is cast with as, so a sender of another type arrives as null.
            this.SetPlayerCharacter(command.Sender as BasePlayerViewModel, command);
        }
        
        public virtual void SetPlayerCharacter(BasePlayerViewModel viewModel, SetPlayerCharacterCommand arg)
        {
        	
        }
    }
}

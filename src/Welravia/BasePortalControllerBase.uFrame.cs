/*
 * Base controller for portal view models. Initialize binds each view model's SetupNextLevel
 * command to SetupNextLevelHandler and registers the view model with the injected manager;
 * DisposingViewModel unregisters it. The handler casts the sender and calls the virtual
 * SetupNextLevel, which is empty here and overridden by the portal controller.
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


    public partial class BasePortalControllerBase : BaseObjectController
    {
        
        private IViewModelManager _BasePortalViewModelManager;
        
        [uFrame.IOC.Inject("BasePortal")]
        public IViewModelManager BasePortalViewModelManager
        {
            get
            {
                return _BasePortalViewModelManager;
            }
            set
            {
                _BasePortalViewModelManager = value;
            }
        }

		
		
		
		/// <summary>
		/// Re-filtered on each enumeration; view models of other types in the manager are skipped.
		/// </summary>
		public IEnumerable<BasePortalViewModel> BasePortalViewModels { get { return (BasePortalViewModelManager.OfType<BasePortalViewModel>()); } }
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {

            base.Initialize(viewModel);
            // The base initialization runs before the portal wiring, and the cast throws if the
            // view model is not a portal view model.
            InitializeBasePortal(((BasePortalViewModel)(viewModel)));

        }
        public virtual BasePortalViewModel CreateBasePortal() {
            return ((BasePortalViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            // Shares the controller's event aggregator with the new view model.
            return new BasePortalViewModel(this.EventAggregator);
        }
        public virtual void InitializeBasePortal(BasePortalViewModel viewModel)
        {
			viewModel.SetupNextLevel.Action = SetupNextLevelHandler;
			BasePortalViewModelManager.Add(viewModel);
			
        }
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            BasePortalViewModelManager.Remove(viewModel);


        }
        
        public virtual void SetupNextLevel(BasePortalViewModel viewModel)
        {
            
        }
        public virtual void SetupNextLevelHandler(SetupNextLevelCommand command)
        {
            this.SetupNextLevel(command.Sender as BasePortalViewModel);
        }
    }
}

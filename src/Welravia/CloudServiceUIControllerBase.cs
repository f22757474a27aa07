/*
 * Routes the cloud service popup's four commands (synchronise, delete, backup and restore) into
 * overridable methods and tracks each initialized view model in the "CloudServiceUI" manager.
 * InitializeCloudServiceUI binds the actions before registering the view model. Each handler casts
 * the command's Sender to CloudServiceUIViewModel and calls the matching virtual method.
 * Synchronise also receives the command's SyncMode argument. All four methods are empty here and
 * gain behaviour only through overrides.
 */
using System.Linq;
using UniRx;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Welravia
{

    public class CloudServiceUIControllerBase : BasePopupUIController
    {
        [Inject("CloudServiceUI")]
        public IViewModelManager CloudServiceUIViewModelManager { get; set; }

        public IEnumerable<CloudServiceUIViewModel> CloudServiceUIViewModels
        {
            // Filtered lazily on each enumeration. It is empty when nothing is registered.
            get { return CloudServiceUIViewModelManager.OfType<CloudServiceUIViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // Non-matching view models become null through the as cast, which
            // InitializeCloudServiceUI then dereferences.
            InitializeCloudServiceUI(viewModel as CloudServiceUIViewModel);
        }
        public virtual CloudServiceUIViewModel CreateCloudServiceUI()
        {
            // A fresh GUID string per call serves as the identifier. The as cast gives null on a
            // type mismatch.
            return Create(Guid.NewGuid().ToString()) as CloudServiceUIViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new CloudServiceUIViewModel(EventAggregator);
        }
        
        public virtual void InitializeCloudServiceUI(CloudServiceUIViewModel viewModel)
        {
            // Actions are set before Add, so any view model in the manager already routes its
            // commands here.
            viewModel.Synchronise.Action = SynchroniseHandler;
			viewModel.DeleteInCloud.Action = DeleteInCloudHandler;
			viewModel.BackupToCloud.Action = BackupToCloudHandler;
			viewModel.RestoreFromCloud.Action = RestoreFromCloudHandler;
			this.CloudServiceUIViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal follows the base cleanup, so disposed instances no longer appear in
            // CloudServiceUIViewModels.
            this.CloudServiceUIViewModelManager.Remove(viewModel);
            
        }
		
		/// <summary>
		/// Empty hooks for the three argument-less commands.
		/// </summary>
		public virtual void DeleteInCloud(CloudServiceUIViewModel viewModel) { }
		public virtual void BackupToCloud(CloudServiceUIViewModel viewModel) { }
		public virtual void RestoreFromCloud(CloudServiceUIViewModel viewModel) { }
        
        public virtual void SynchroniseHandler(SynchroniseCommand command)
        {
            // The SyncMode argument is passed through unchanged. A Sender of another type reaches
            // Synchronise as null.
            Synchronise(command.Sender as CloudServiceUIViewModel , command.Argument);
        }

		public virtual void DeleteInCloudHandler(DeleteInCloudCommand command)
        {
            DeleteInCloud(command.Sender as CloudServiceUIViewModel);
        }

		public virtual void BackupToCloudHandler(BackupToCloudCommand command)
        {
            BackupToCloud(command.Sender as CloudServiceUIViewModel);
        }

		public virtual void RestoreFromCloudHandler(RestoreFromCloudCommand command)
        {
            RestoreFromCloud(command.Sender as CloudServiceUIViewModel);
        }

		/// <summary>
		/// Empty here. An override decides what each SyncMode value does.
		/// </summary>
		public virtual void Synchronise(CloudServiceUIViewModel viewModel, SyncMode arg){ }
    }
}

/*
 * Routes the achievement popup's four commands into overridable methods and tracks each
 * initialized view model in the "AchievementUI" manager until it is disposed.
 * InitializeAchievementUI sets each command's Action to a handler. When a command fires, the
 * handler casts its Sender back to AchievementUIViewModel and calls the matching virtual method.
 * UnlockWelraviaAchievement also receives the command's argument. Those methods are empty here, so
 * all real behaviour comes from subclasses.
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

    public class AchievementUIControllerBase : BasePopupUIController
    {
        [Inject("AchievementUI")]
        public IViewModelManager AchievementUIViewModelManager { get; set; }

        public IEnumerable<AchievementUIViewModel> AchievementUIViewModels
        {
            // Filters the manager lazily on each enumeration. Non-matching entries are skipped,
            // and an empty manager gives an empty sequence.
            get { return AchievementUIViewModelManager.OfType<AchievementUIViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The as cast passes null for any other view model type, and InitializeAchievementUI
            // then dereferences it. The argument must be an AchievementUIViewModel.
            InitializeAchievementUI(viewModel as AchievementUIViewModel);
        }
        public virtual AchievementUIViewModel CreateAchievementUI()
        {
            // Each call supplies a new GUID string as the identifier. The result is null if the
            // base returns a different type.
            return Create(Guid.NewGuid().ToString()) as AchievementUIViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new AchievementUIViewModel(EventAggregator);
        }
        
        public virtual void InitializeAchievementUI(AchievementUIViewModel viewModel)
        {
            // All four actions are bound before the view model joins the manager, so every listed
            // instance already has its handlers attached.
            viewModel.LoadAchievementItems.Action = LoadAchievementItemsHandler;
			viewModel.ResetAchievementItems.Action = ResetAchievementItemsHandler;
			viewModel.UnlockWelraviaAchievement.Action = UnlockWelraviaAchievementHandler;
			viewModel.RestoreAchievementItem.Action = RestoreAchievementItemHandler;
			this.AchievementUIViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal follows the base cleanup, which ends the instance's presence in
            // AchievementUIViewModels.
            this.AchievementUIViewModelManager.Remove(viewModel);
            
        }
		
		/// <summary>
		/// Empty hooks. Overriding these is how the load, reset and restore commands gain
		/// behaviour.
		/// </summary>
		public virtual void LoadAchievementItems(AchievementUIViewModel viewModel) { }
		public virtual void ResetAchievementItems(AchievementUIViewModel viewModel) { }
		public virtual void RestoreAchievementItem(AchievementUIViewModel viewModel) { }
        
        public virtual void LoadAchievementItemsHandler(LoadAchievementItemsCommand command)
        {
            // Sender is cast with as, so a command raised by another view model type reaches the
            // hook as null.
            LoadAchievementItems(command.Sender as AchievementUIViewModel);
        }

		public virtual void ResetAchievementItemsHandler(ResetAchievementItemsCommand command)
        {
            ResetAchievementItems(command.Sender as AchievementUIViewModel);
        }

		public virtual void UnlockWelraviaAchievementHandler(UnlockWelraviaAchievementCommand command)
        {
            // Forwards the command's EventDetailInfo argument unchanged as arg.
            UnlockWelraviaAchievement(command.Sender as AchievementUIViewModel , command.Argument);
        }

		public virtual void RestoreAchievementItemHandler(RestoreAchievementItemCommand command)
        {
            RestoreAchievementItem(command.Sender as AchievementUIViewModel);
        }

		public virtual void UnlockWelraviaAchievement(AchievementUIViewModel viewModel, EventDetailInfo arg){ }
    }
}

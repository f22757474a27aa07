/*
 * Routes the character info popup's five commands into overridable methods and tracks each
 * initialized view model in the "CharacterInfoUI" manager. InitializeCharacterInfoUI binds every
 * command's Action to a handler before registering the view model. Each handler casts the
 * command's Sender to CharacterInfoUIViewModel and calls a virtual method.
 * UnlockCharacterInfoItems also receives an EventDetailInfo argument, and SetRelationInfoVerified
 * receives a RelationTargetViewModel. Every such method is empty here, so subclasses supply the
 * behaviour.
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

    public class CharacterInfoUIControllerBase : BasePopupUIController
    {
        [Inject("CharacterInfoUI")]
        public IViewModelManager CharacterInfoUIViewModelManager { get; set; }

        public IEnumerable<CharacterInfoUIViewModel> CharacterInfoUIViewModels
        {
            // Lazily filtered on each enumeration. Other types are skipped.
            get { return CharacterInfoUIViewModelManager.OfType<CharacterInfoUIViewModel>(); }
        }

        public override void Setup()
        {
            base.Setup();
            
        }
        
        
        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The as cast yields null for other types, and InitializeCharacterInfoUI would then
            // dereference it. Only CharacterInfoUIViewModel instances should reach this.
            InitializeCharacterInfoUI(viewModel as CharacterInfoUIViewModel);
        }
        public virtual CharacterInfoUIViewModel CreateCharacterInfoUI()
        {
            // Each call passes a fresh GUID as the identifier. The result is null if the base
            // builds another type.
            return Create(Guid.NewGuid().ToString()) as CharacterInfoUIViewModel;
        }
		
        public override ViewModel CreateEmpty()
        {
            return new CharacterInfoUIViewModel(EventAggregator);
        }
        
        public virtual void InitializeCharacterInfoUI(CharacterInfoUIViewModel viewModel)
        {
            // Handlers are attached before the view model is added to the manager, so every listed
            // instance is fully wired.
            viewModel.UnlockCharacterInfoItems.Action = UnlockCharacterInfoItemsHandler;
			viewModel.ResetCharacterInfoItems.Action = ResetCharacterInfoItemsHandler;
			viewModel.LoadCharacterInfoItems.Action = LoadCharacterInfoItemsHandler;
			viewModel.SetRelationInfoVerified.Action = SetRelationInfoVerifiedHandler;
			viewModel.LocalizeRelationInfo.Action = LocalizeRelationInfoHandler;
			this.CharacterInfoUIViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Unregistered after the base cleanup, removing it from CharacterInfoUIViewModels.
            this.CharacterInfoUIViewModelManager.Remove(viewModel);
            
        }
		
		/// <summary>
		/// No-op hooks for the three argument-less commands. Override them to give the commands
		/// behaviour.
		/// </summary>
		public virtual void ResetCharacterInfoItems(CharacterInfoUIViewModel viewModel) { }
		public virtual void LoadCharacterInfoItems(CharacterInfoUIViewModel viewModel) { }
		public virtual void LocalizeRelationInfo(CharacterInfoUIViewModel viewModel) { }
        
        public virtual void UnlockCharacterInfoItemsHandler(UnlockCharacterInfoItemsCommand command)
        {
            // Passes the command's EventDetailInfo argument through as arg. A Sender of another
            // type arrives as null.
            UnlockCharacterInfoItems(command.Sender as CharacterInfoUIViewModel , command.Argument);
        }

		public virtual void ResetCharacterInfoItemsHandler(ResetCharacterInfoItemsCommand command)
        {
            ResetCharacterInfoItems(command.Sender as CharacterInfoUIViewModel);
        }

		public virtual void LoadCharacterInfoItemsHandler(LoadCharacterInfoItemsCommand command)
        {
            LoadCharacterInfoItems(command.Sender as CharacterInfoUIViewModel);
        }

		public virtual void SetRelationInfoVerifiedHandler(SetRelationInfoVerifiedCommand command)
        {
            // The RelationTargetViewModel argument is forwarded unchanged, naming which relation
            // target the verify request concerns.
            SetRelationInfoVerified(command.Sender as CharacterInfoUIViewModel , command.Argument);
        }

		public virtual void LocalizeRelationInfoHandler(LocalizeRelationInfoCommand command)
        {
            LocalizeRelationInfo(command.Sender as CharacterInfoUIViewModel);
        }

		/// <summary>
		/// Empty hooks for the two commands that carry arguments. Overrides receive the sender view
		/// model and the argument.
		/// </summary>
		public virtual void UnlockCharacterInfoItems(CharacterInfoUIViewModel viewModel, EventDetailInfo arg){ }
		public virtual void SetRelationInfoVerified(CharacterInfoUIViewModel viewModel, RelationTargetViewModel arg){ }
    }
}

/*
 * Generated base view for ConversationManagerViewModel. When the view model is initialized, it
 * copies the inspector-set conversation info into the model and turns the referenced quest and
 * direction manager views into their view models. Views issue conversation commands through its
 * Execute methods. Each one stamps the command's Sender with the bound model and pushes it into
 * the matching signal. Overloads either build a fresh command or forward one supplied by the
 * caller.
 */
using Welravia;

namespace Welravia
{
	using System;
	using uFrame.IOC;
	using uFrame.Kernel;
	using uFrame.MVVM;
	using uFrame.MVVM.Attributes;
	using uFrame.MVVM.Services;
	using uFrame.MVVM.Bindings;
	using uFrame.MVVM.ViewModels;
	using uFrame.MVVM.Views;
	using UniRx;
	using UnityEngine;
	
	public class ConversationManagerViewBase : ViewBase
	{
		[UFGroup("View Model Properties")]
		[HideInInspector()]
		[SerializeField()]
		public ConversationInfo _CurConversationInfo;
		
		/// <summary>
		/// Refers to a view, not a view model; InitializeViewModel resolves it through ViewService.
		/// </summary>
		[UFGroup("View Model Properties")]
		[HideInInspector()]
		[SerializeField()]
		public ViewBase _QuestManager;
		
		[UFGroup("View Model Properties")]
		[HideInInspector()]
		[SerializeField()]
		public ViewBase _DirectionManager;
		
		public override string DefaultIdentifier
		{
			get
			{
				return "ConversationManager";
			}
		}
		
		public override  Type ViewModelType
		{
			get
			{
				return typeof(ConversationManagerViewModel);
			}
		}
		public ConversationManagerViewModel ConversationManager
		{
			get
			{
				return ((ConversationManagerViewModel)(base.ViewModelObject));
			}
		}
		
		protected override void InitializeViewModel (ViewModel model)
		{
			base.InitializeViewModel(model);
			var viewModel = ((ConversationManagerViewModel)(model));
			viewModel.CurConversationInfo = this._CurConversationInfo;
			// An unset reference leaves the model's QuestManager null. So does a view whose model
			// is not a QuestManagerViewModel, because the as cast then yields null.
			viewModel.QuestManager = _QuestManager != null ? ViewService.FetchViewModel(_QuestManager) as Welravia.QuestManagerViewModel : default(Welravia.QuestManagerViewModel);
			viewModel.DirectionManager = _DirectionManager != null ? ViewService.FetchViewModel(_DirectionManager) as Welravia.DirectionManagerViewModel : default(Welravia.DirectionManagerViewModel);
		}
		
		public override void Bind()
		{
			base.Bind();
		}
		
		/// <summary>
		/// These commands carry no data, so a new empty command is built on each call.
		/// </summary>
		public virtual void ExecuteResetAllConversationData()
		{
			var command = new Welravia.ResetAllConversationDataCommand();
			command.Sender = ConversationManager;
			ConversationManager.ResetAllConversationData.OnNext(command);
		}
		
		public virtual void ExecuteResetConversationData()
		{
			var command = new Welravia.ResetConversationDataCommand();
			command.Sender = ConversationManager;
			ConversationManager.ResetConversationData.OnNext(command);
		}
		
		public virtual void ExecuteSetupConversationData(Welravia.SetupConversationDataCommand command)
		{
			// Any Sender already set on the caller's command is overwritten.
			command.Sender = ConversationManager;
			ConversationManager.SetupConversationData.OnNext(command);
		}
		
		public virtual void ExecuteResetAllConversationData(Welravia.ResetAllConversationDataCommand command)
		{
			command.Sender = ConversationManager;
			ConversationManager.ResetAllConversationData.OnNext(command);
		}
		
		public virtual void ExecuteResetConversationData(Welravia.ResetConversationDataCommand command)
		{
			command.Sender = ConversationManager;
			ConversationManager.ResetConversationData.OnNext(command);
		}
		
		/// <summary>
		/// Wraps arg as the command's Argument before publishing it.
		/// </summary>
		public virtual void ExecuteSetupConversationData(Welravia.ConversationInfo arg)
		{
			var command = new Welravia.SetupConversationDataCommand();
			command.Sender = ConversationManager;
			command.Argument = arg;
			ConversationManager.SetupConversationData.OnNext(command);
		}
	}
}

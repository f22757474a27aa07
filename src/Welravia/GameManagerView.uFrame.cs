/*
 * Generated base view for GameManagerViewModel. When the model is initialized, it pushes the
 * inspector-serialized event manager name and the current and previous game status into it. Its
 * Execute methods set each command's Sender and push the command into the model's collection
 * signals.
 */
using Welravia;
using UniRx;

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
	
	public class GameManagerViewBase : ViewBase
	{
		[UFGroup("View Model Properties")]
		[HideInInspector()]
		[SerializeField()]
		public string _EventManager;
		
		[UFGroup("View Model Properties")]
		[HideInInspector()]
		[SerializeField()]
		public GameStatus _GameStatus;
		
		[UFGroup("View Model Properties")]
		[HideInInspector()]
		[SerializeField()]
		public GameStatus _PrevGameStatus;
		

		
		public override string DefaultIdentifier
		{
			get
			{
				return "GameManager";
			}
		}
		
		public override  Type ViewModelType
		{
			get
			{
				return typeof(GameManagerViewModel);
			}
		}
		public GameManagerViewModel GameManager
		{
			get
			{
				return ((GameManagerViewModel)(base.ViewModelObject));
			}
		}
		
		/// <summary>
		/// Overwrites the model's EventManager, GameStatus and PrevGameStatus with whatever this
		/// view serialized, including the default values when nothing was set in the inspector.
		/// </summary>
		protected override void InitializeViewModel (ViewModel model)
		{
			base.InitializeViewModel(model);
			var viewModel = ((GameManagerViewModel)(model));
			viewModel.EventManager = this._EventManager;
			viewModel.GameStatus = this._GameStatus;
			viewModel.PrevGameStatus = this._PrevGameStatus;
		}		
		
		public override void Bind()
		{
			base.Bind();
		}
		
		/// <summary>
		/// Builds a new command on each call; the overload taking a command forwards the caller's
		/// instead and overwrites its Sender.
		/// </summary>
		public virtual void ExecuteResetCollection()
		{
			var command = new Welravia.ResetCollectionCommand();
			command.Sender = GameManager;
			GameManager.ResetCollection.OnNext(command);
		}
		
		public virtual void ExecuteRemoveItemInGameManagerCollection(Welravia.RemoveItemInGameManagerCollectionCommand command)
		{
			command.Sender = GameManager;
			GameManager.RemoveItemInGameManagerCollection.OnNext(command);
		}
		
		public virtual void ExecuteResetCollection(Welravia.ResetCollectionCommand command)
		{
			command.Sender = GameManager;
			GameManager.ResetCollection.OnNext(command);
		}
	}
}

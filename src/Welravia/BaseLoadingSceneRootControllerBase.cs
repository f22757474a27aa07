using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Services;
using UnityEngine;

namespace Welravia
{
	public class BaseLoadingSceneRootControllerBase : uFrame.MVVM.Controller
	{
		private uFrame.MVVM.ViewModels.IViewModelManager _BaseLoadingSceneRootViewModelManager;
	
		[uFrame.IOC.Inject("BaseLoadingSceneRoot")]
		public uFrame.MVVM.ViewModels.IViewModelManager BaseLoadingSceneRootViewModelManager
		{
			get
			{
				return _BaseLoadingSceneRootViewModelManager;
			}
			set
			{
				_BaseLoadingSceneRootViewModelManager = value;
			}
		}
	
		public IEnumerable<BaseLoadingSceneRootViewModel> BaseLoadingSceneRootViewModels
		{
			get
			{
				// OfType is deferred, so the result tracks later additions and removals until it
				// is enumerated.
				return BaseLoadingSceneRootViewModelManager.OfType<BaseLoadingSceneRootViewModel>();
			}
		}
		
		public override void Setup()
		{
			base.Setup();
		}
		public override void Initialize(ViewModel viewModel)
		{
			base.Initialize(viewModel);			
			// A view model of any other type makes this cast throw InvalidCastException.
			InitializeBaseLoadingSceneRoot((BaseLoadingSceneRootViewModel)viewModel);
		}		
		public virtual BaseLoadingSceneRootViewModel CreateBaseLoadingSceneRoot()
		{
			return (BaseLoadingSceneRootViewModel)Create(Guid.NewGuid().ToString());
		}
		public override ViewModel CreateEmpty()
		{
			return new BaseLoadingSceneRootViewModel(EventAggregator);
		}
		public virtual void InitializeBaseLoadingSceneRoot(BaseLoadingSceneRootViewModel viewModel)
		{
			// The instance stays in the manager until DisposingViewModel removes it.
			BaseLoadingSceneRootViewModelManager.Add(viewModel);
		}
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);			
			BaseLoadingSceneRootViewModelManager.Remove(viewModel);
		}
	}
}

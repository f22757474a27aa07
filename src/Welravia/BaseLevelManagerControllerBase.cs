/*
 * Controller for BaseLevelManagerViewModel instances. The container injects a view-model manager
 * registered under "BaseLevelManager". Initialize adds each view model to that manager and
 * DisposingViewModel removes it again, so BaseLevelManagerViewModels lists the instances between
 * those two calls. CreateBaseLevelManager builds one through the base Create with a fresh GUID
 * string as its identifier, and CreateEmpty supplies the concrete type bound to the controller's
 * EventAggregator.
 */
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
	public class BaseLevelManagerControllerBase : uFrame.MVVM.Controller
	{
		private uFrame.MVVM.ViewModels.IViewModelManager _BaseLevelManagerViewModelManager;
	
		[uFrame.IOC.Inject("BaseLevelManager")]
		public uFrame.MVVM.ViewModels.IViewModelManager BaseLevelManagerViewModelManager
		{
			get
			{
				return _BaseLevelManagerViewModelManager;
			}
			set
			{
				_BaseLevelManagerViewModelManager = value;
			}
		}
	
		public IEnumerable<BaseLevelManagerViewModel> BaseLevelManagerViewModels
		{
			get
			{
				// OfType is deferred, so the sequence reflects the manager's contents at
				// enumeration time, not at property access.
				return BaseLevelManagerViewModelManager.OfType<BaseLevelManagerViewModel>();
			}
		}
		
		public override void Setup()
		{
			base.Setup();
		}
		public override void Initialize(ViewModel viewModel)
		{
			base.Initialize(viewModel);			
			// The cast throws InvalidCastException if a view model of another type is passed to
			// this controller.
			InitializeBaseLevelManager((BaseLevelManagerViewModel)viewModel);
		}		
		public virtual BaseLevelManagerViewModel CreateBaseLevelManager()
		{
			return (BaseLevelManagerViewModel)Create(Guid.NewGuid().ToString());
		}
		public override ViewModel CreateEmpty()
		{
			return new BaseLevelManagerViewModel(EventAggregator);
		}
		public virtual void InitializeBaseLevelManager(BaseLevelManagerViewModel viewModel)
		{
			// Each initialized view model is tracked here until DisposingViewModel removes it.
			BaseLevelManagerViewModelManager.Add(viewModel);
		}
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);			
			BaseLevelManagerViewModelManager.Remove(viewModel);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;

namespace Welravia
{
	public class BaseSystemMessageUIControllerBase : BaseUIController
	{

		 
		private IViewModelManager _BaseSystemMessageUIViewModelManager;

		[uFrame.IOC.Inject("BaseSystemMessageUI")]
		public IViewModelManager BaseSystemMessageUIViewModelManager
		{
			get { return _BaseSystemMessageUIViewModelManager; }
			set { _BaseSystemMessageUIViewModelManager = value; }
		}
		
		public IEnumerable<BaseSystemMessageUIViewModel> BaseSystemMessageUIViewModels
		{
			get { return BaseSystemMessageUIViewModelManager.OfType<BaseSystemMessageUIViewModel>(); }
		}
		
		public override void Setup()
		{
			base.Setup();
		}
		
	 
		public override void Initialize(ViewModel viewModel)
		{
			base.Initialize(viewModel);
			InitializeBaseSystemMessageUI((BaseSystemMessageUIViewModel)(viewModel));
		}
		 
		/// <summary>
		/// Creates the view model
		/// </summary>
		public virtual BaseSystemMessageUIViewModel CreateBaseSystemMessageUI()
		{
		    return (BaseSystemMessageUIViewModel)Create(Guid.NewGuid().ToString() );
		}

		/// <summary>
		/// Creates an empty view model
		/// </summary>
		/// <returns></returns>
		public override ViewModel CreateEmpty()
		{
			return new BaseSystemMessageUIViewModel(this.EventAggregator);
		}
		
		     
	 
		/// <summary>
		/// This method will be invoked when a new viewmodel is being created.
		/// </summary>
		public virtual void InitializeBaseSystemMessageUI( BaseSystemMessageUIViewModel viewModel)
		{
			BaseSystemMessageUIViewModelManager.Add(viewModel);
		}
		/// <summary>
		/// This method will be invoked just before disposing a viewmodel
		/// </summary>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			BaseSystemMessageUIViewModelManager.Remove(viewModel);
		}
	}
}

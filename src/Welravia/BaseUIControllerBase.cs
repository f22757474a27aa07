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
	/// <summary>
	///  This class can be used to extend the BaseUIController class.
	/// </summary>
	public class BaseUIControllerBase : uFrame.MVVM.Controller
	{

		 
		private IViewModelManager _BaseUIViewModelManager;

		[uFrame.IOC.Inject("BaseUI")]
		public IViewModelManager BaseUIViewModelManager
		{
			get { return _BaseUIViewModelManager; }
			set { _BaseUIViewModelManager = value; }
		}
		
		public IEnumerable<BaseUIViewModel> BaseUIViewModels
		{
			get { return BaseUIViewModelManager.OfType<BaseUIViewModel>(); }
		}
		
		public override void Setup()
		{
			base.Setup();
		}
		
	 
		public override void Initialize(ViewModel viewModel)
		{
			base.Initialize(viewModel);
			InitializeBaseUI((BaseUIViewModel)(viewModel));
		}
		 
		/// <summary>
		/// Creates the view model
		/// </summary>
		public virtual BaseUIViewModel CreateBaseUI()
		{
		    return (BaseUIViewModel)Create(Guid.NewGuid().ToString() );
		}

		/// <summary>
		/// Creates an empty view model
		/// </summary>
		/// <returns></returns>
		public override ViewModel CreateEmpty()
		{
			return new BaseUIViewModel(this.EventAggregator);
		}
		
		     
	 
		/// <summary>
		/// This method will be invoked when a new viewmodel is being created.
		/// </summary>
		public virtual void InitializeBaseUI( BaseUIViewModel viewModel)
		{
			BaseUIViewModelManager.Add(viewModel);
		}
		/// <summary>
		/// This method will be invoked just before disposing a viewmodel
		/// </summary>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			BaseUIViewModelManager.Remove(viewModel);
		}
	}
}

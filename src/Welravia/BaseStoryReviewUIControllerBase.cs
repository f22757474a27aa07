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
	public class BaseStoryReviewUIControllerBase : BasePopupUIController
	{

		 
		private IViewModelManager _BaseStoryReviewUIViewModelManager;

		[uFrame.IOC.Inject("BaseStoryReviewUI")]
		public IViewModelManager BaseStoryReviewUIViewModelManager
		{
			get { return _BaseStoryReviewUIViewModelManager; }
			set { _BaseStoryReviewUIViewModelManager = value; }
		}
		
		public IEnumerable<BaseStoryReviewUIViewModel> BaseStoryReviewUIViewModels
		{
			get { return BaseStoryReviewUIViewModelManager.OfType<BaseStoryReviewUIViewModel>(); }
		}
		
		public override void Setup()
		{
			base.Setup();
		}
		
	 
		public override void Initialize(ViewModel viewModel)
		{
			base.Initialize(viewModel);
			InitializeBaseStoryReviewUI((BaseStoryReviewUIViewModel)(viewModel));
		}
		 
		/// <summary>
		/// Creates the view model
		/// </summary>
		public virtual BaseStoryReviewUIViewModel CreateBaseStoryReviewUI()
		{
		    return (BaseStoryReviewUIViewModel)Create(Guid.NewGuid().ToString() );
		}

		/// <summary>
		/// Creates an empty view model
		/// </summary>
		/// <returns></returns>
		public override ViewModel CreateEmpty()
		{
			return new BaseStoryReviewUIViewModel(this.EventAggregator);
		}
		
		     
	 
		/// <summary>
		/// This method will be invoked when a new viewmodel is being created.
		/// </summary>
		public virtual void InitializeBaseStoryReviewUI( BaseStoryReviewUIViewModel viewModel)
		{
			BaseStoryReviewUIViewModelManager.Add(viewModel);
		}
		/// <summary>
		/// This method will be invoked just before disposing a viewmodel
		/// </summary>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			BaseStoryReviewUIViewModelManager.Remove(viewModel);
		}
	}
}

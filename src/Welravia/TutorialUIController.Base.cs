namespace Welravia
{
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    
    /// <summary>
    /// This class is responsible for custom logic. It can be overriden.
    /// </summary>
    public class TutorialUIControllerBase : BasePopupUIController
    {
         private IViewModelManager _TutorialUIViewModelManager;

        public TutorialUIControllerBase()
        {
        }

        [Inject("TutorialUI")]
        public IViewModelManager TutorialUIViewModelManager
        {
            get { return _TutorialUIViewModelManager; }
            set { _TutorialUIViewModelManager = value; }
        }


        public IEnumerable<TutorialUIViewModel> TutorialUIViewModels
        {
            get { return TutorialUIViewModelManager.OfType<TutorialUIViewModel>(); }
        }
        
        
        public override void Setup()
        {
            base.Setup();
        }

        
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeTutorialUI((TutorialUIViewModel)viewModel);
        }

        
        /// <summary>
        /// This action wraps the logic to create a new TutorialUIViewModel
        /// </summary>
        public virtual TutorialUIViewModel CreateTutorialUI()
        {
            return (TutorialUIViewModel)Create(Guid.NewGuid().ToString());
        }
        
        
        public override ViewModel CreateEmpty()
        {
            return new TutorialUIViewModel(EventAggregator);
        }
        
        /// <summary>
        /// This action wraps basic initialization logic (Command handlers, Property change handlers setup)
        /// </summary>
        public virtual void InitializeTutorialUI(TutorialUIViewModel viewModel)
        {
            //Command Handlers
            viewModel.LoadTutorialItems.Action = LoadTutorialItemsHandler;
            TutorialUIViewModelManager.Add(viewModel);
        }
        
        
        /// <summary>
        /// This action is used to clean up resources. Be sure to call base.DisposingViewModel(viewModel) to avoid memory leaks.
        /// </summary>
        /// <param name="viewModel"></param>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            TutorialUIViewModelManager.Remove(viewModel);
        }
        
        //Command Methods

        /// <summary>
        /// Base logic for Load tutorial items
        /// </summary>
        public virtual void LoadTutorialItems(TutorialUIViewModel viewModel)
        {
        }
        
        /// <summary>
        /// Handler logic for Load tutorial items
        /// </summary>
        public virtual void LoadTutorialItemsHandler(LoadTutorialItemsCommand command)
        {
            LoadTutorialItems(command.Sender as TutorialUIViewModel);
        }
    }

}

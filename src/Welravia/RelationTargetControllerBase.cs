using System.Collections.Generic;
using System.Linq;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using uFrame;
using uFrame.Kernel;
using uFrame.Json;
using uFrame.MVVM;
using uFrame.Serialization;

namespace Welravia
{
    /// <summary>
    /// This class contains all of the members that were defined in the Unity Editor
    /// This class will be regenerated so do not place any custom code here! 
    /// To extend this class use Assets/Welravia/UI/Uis/RelationUI.cs
    /// </summary>
    public class RelationTargetControllerBase : uFrame.MVVM.Controller
    {
        public RelationTargetControllerBase()
        {
        }
        private IViewModelManager _RelationTargetViewModelManager;

        private CloudServiceUIViewModel _CloudServiceUI;

        [Inject("RelationTarget")]
        public IViewModelManager RelationTargetViewModelManager
        {
            get
            {
                return _RelationTargetViewModelManager;
            }
            set
            {
                _RelationTargetViewModelManager = value;
            }
        }

        [Inject("CloudServiceUI")]
        public CloudServiceUIViewModel CloudServiceUI
        {
            get
            {
                return _CloudServiceUI;
            }
            set
            {
                _CloudServiceUI = value;
            }
        }

        /// <summary>
        /// This is used to access the RelationTargetViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<RelationTargetViewModel> RelationTargetViewModels
        {
            get
            {
                return RelationTargetViewModelManager.OfType<RelationTargetViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeRelationTarget((RelationTargetViewModel)viewModel);
        }

        public virtual RelationTargetViewModel CreateRelationTarget()
        {
            return (RelationTargetViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new RelationTargetViewModel(EventAggregator);
        }

        public virtual void InitializeRelationTarget(RelationTargetViewModel viewModel)            
        {
            RelationTargetViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            RelationTargetViewModelManager.Remove(viewModel);
        }
    }
}

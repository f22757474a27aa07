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
    /// To extend this class use Assets/Welravia/UI/Uis/QTESwipeUI.cs
    /// </summary>
    public class QTESwipeUIControllerBase : BaseUIController
    {
        public QTESwipeUIControllerBase()
        {
        }
        private IViewModelManager _QTESwipeUIViewModelManager;


        [Inject("QTESwipeUI")]
        public IViewModelManager QTESwipeUIViewModelManager
        {
            get
            {
                return _QTESwipeUIViewModelManager;
            }
            set
            {
                _QTESwipeUIViewModelManager = value;
            }
        }

        /// <summary>
        /// This is used to access the QTESwipeUIViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<QTESwipeUIViewModel> QTESwipeUIViewModels
        {
            get
            {
                return QTESwipeUIViewModelManager.OfType<QTESwipeUIViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeQTESwipeUI((QTESwipeUIViewModel)viewModel);
        }

        public virtual QTESwipeUIViewModel CreateQTESwipeUI()
        {
            return (QTESwipeUIViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new QTESwipeUIViewModel(EventAggregator);
        }

        public virtual void InitializeQTESwipeUI(QTESwipeUIViewModel viewModel)            
        {
            QTESwipeUIViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            QTESwipeUIViewModelManager.Remove(viewModel);
        }
    }
}

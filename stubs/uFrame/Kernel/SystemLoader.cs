// Stand-in for uFrame.Kernel.SystemLoader: a component on the kernel whose Load() registers view-model managers,
// controllers and named view models in the container the kernel hands it.
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace uFrame.Kernel
{
    public class SystemLoader : MonoBehaviour
    {
        public IUFrameContainer Container { get; set; }
        public IEventAggregator EventAggregator { get; set; }

        public virtual void Load() { }

        /// A view model of that type made with the kernel's aggregator, carrying the identifier (initialised by its controller once the kernel is up).
        public TViewModel CreateViewModel<TViewModel>(string identifier) where TViewModel : ViewModel
        {
            return (TViewModel)MVVMKernelExtensions.CreateViewModel(typeof(TViewModel), identifier, EventAggregator ?? uFrameKernel.EventAggregator);
        }

        public void RegisterViewModelManager<TViewModel>(IUFrameContainer container, IViewModelManager manager) where TViewModel : ViewModel
        {
            container.RegisterViewModelManager<TViewModel>(manager);
        }

        public void RegisterController<TController>(IUFrameContainer container, TController controller) where TController : Controller
        {
            container.RegisterController(controller);
        }

        public void RegisterViewModel<TViewModel>(IUFrameContainer container, TViewModel viewModel, string identifier) where TViewModel : ViewModel
        {
            container.RegisterViewModel(viewModel, identifier);
        }
    }
}

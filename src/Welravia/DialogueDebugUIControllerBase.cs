using uFrame.Kernel;
namespace Welravia {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using uFrame.IOC;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;


    /// <summary>
    /// DialogueDebugUIControllerBase provides integration with DialogueDebugUIViewModel
    /// </summary>
    public class DialogueDebugUIControllerBase : BaseDebugUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _DialogueDebugUIViewModelManager;
        public DialogueDebugUIControllerBase() {
        }
        /// <summary>
        /// DialogueDebugUIViewModelManager
        /// </summary>
        [uFrame.IOC.Inject("DialogueDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager DialogueDebugUIViewModelManager {
            get {
                return this._DialogueDebugUIViewModelManager;
            }
            set {
                this._DialogueDebugUIViewModelManager = value;
            }
        }
        /// <summary>
        /// The DialogueDebugUIViewModels that are being managed by this controller.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DialogueDebugUIViewModel> DialogueDebugUIViewModels {
            get {
                return System.Linq.Enumerable.OfType<DialogueDebugUIViewModel>(this.DialogueDebugUIViewModelManager);
            }
        }
        public override void Setup() {
            base.Setup();
        }
        /// <summary>
        /// This method is called whenever a DialogueDebugUI is created.
        /// </summary>
        /// <param name="viewModel">The DialogueDebugUIViewModel object that was created.</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeDialogueDebugUI(((DialogueDebugUIViewModel)(viewModel)));
        }
        public virtual DialogueDebugUIViewModel CreateDialogueDebugUI() {
            return ((DialogueDebugUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new DialogueDebugUIViewModel(this.EventAggregator);
        }
        /// <summary>
        /// This method is called whenever a DialogueDebugUI is initialized
        /// </summary>
        public virtual void InitializeDialogueDebugUI(DialogueDebugUIViewModel viewModel) {
            this.DialogueDebugUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a DialogueDebugUIViewModel is disposing.
        /// </summary>
        /// <param name="viewModel">The viewModel being disposed.</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.DialogueDebugUIViewModelManager.Remove(viewModel);
        }
    }
}

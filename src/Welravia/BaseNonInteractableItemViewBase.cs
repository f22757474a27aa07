using System;
using UnityEngine;
using uFrame.MVVM.Attributes;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using uFrame.Kernel;
using uFrame.IOC;
using Welravia;
using UniRx;

namespace Welravia {
    /// <summary>
    /// This is the View associated with the BaseNonInteractableItemViewModel ViewModel.
    /// </summary>
    public class BaseNonInteractableItemViewBase : BaseItemView {
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        public override System.Type ViewModelType {
            get {
                return typeof(BaseNonInteractableItemViewModel);
            }
        }
        /// <summary>
        /// Gets the Typed ViewModel.
        /// </summary>
        public BaseNonInteractableItemViewModel BaseNonInteractableItem {
            get {
                return ((BaseNonInteractableItemViewModel)(ViewModelObject));
            }
        }
        /// <summary>
        /// Initializes the ViewModel when it is created
        /// </summary>
        /// <param name="viewModel">The viewModel.</param>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
        }
        /// <summary>
        /// Bind the Commands/Events/Properties here
        /// </summary>
        public override void Bind() {
            base.Bind();
        }
    }
}

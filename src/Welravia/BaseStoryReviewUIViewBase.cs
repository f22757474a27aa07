/*
 * Generated view base of the story-review popup: binds the view to BaseStoryReviewUIViewModel
 * through the BaseStoryReviewUI accessor, on top of the popup view.
 */
using Welravia;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UniRx;
using uFrame.IOC;
using uFrame.Serialization;



namespace Welravia {
    /// <summary>
    /// Apart from ViewModelType, each override here only forwards to BasePopupUIView, so the popup
    /// base decides the identifier, initialization and binding.
    /// </summary>
    public class BaseStoryReviewUIViewBase : BasePopupUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        /// <summary>
        /// This type is kept equal to the one cast in BaseStoryReviewUI, so a model of this type
        /// passes that cast.
        /// </summary>
        public override System.Type ViewModelType {
            get {
                return typeof(BaseStoryReviewUIViewModel);
            }
        }
        
        public BaseStoryReviewUIViewModel BaseStoryReviewUI {
            get {
                // This is an explicit cast: a bound model of another type throws
                // InvalidCastException, and when no model is bound it returns null.
                return (BaseStoryReviewUIViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
        }
        
        public override void Bind() {
            base.Bind();
        }
    }
}
namespace uFrame.Serialization {
}
namespace uFrame.Kernel.Serialization {
}

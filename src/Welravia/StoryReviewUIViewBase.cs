/*
 * A view for StoryReviewUIViewModel built on BaseStoryReviewUIView that adds no bindings of its
 * own. Each override only calls its base member, and the typed accessor just casts the bound view
 * model.
 */
namespace Welravia {
    
    
    public class StoryReviewUIViewBase : BaseStoryReviewUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(StoryReviewUIViewModel);
            }
        }
        
        /// <summary>
        /// Casts ViewModelObject, so it throws InvalidCastException if another view model type is
        /// bound.
        /// </summary>
        public StoryReviewUIViewModel StoryReviewUI {
            get {
                return (StoryReviewUIViewModel)(this.ViewModelObject);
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

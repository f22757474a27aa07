/*
 * Connects a character-info view to CharacterInfoViewModel. InitializeViewModel seeds the model's
 * IsUFrameBindingFinished, Name and IsUnlocked from the inspector fields, then Bind subscribes
 * IsUnlockedChanged to the model's IsUnlocked property unless the toggle is off.
 */
namespace Welravia {
    
    
    public class CharacterInfoViewBase : BaseUIView {
        
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public bool _IsUFrameBindingFinished;
        
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public PhantomCharacters _Name;
        
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public bool _IsUnlocked;
        
        /// <summary>
        /// This is passed to BindProperty as its only-when-changed flag. FormerlySerializedAs lets
        /// Unity load values that were saved under the older field name.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.Serialization.FormerlySerializedAs("_IsUnlockedonlyWhenChanged")]
        [uFrame.MVVM.Attributes.UFGroup("IsUnlocked")]
        [UnityEngine.HideInInspector()]
        protected bool _IsUnlockedOnlyWhenChanged;
        
        /// <summary>
        /// When this is false, Bind never subscribes IsUnlockedChanged, so unlock changes reach no
        /// handler.
        /// </summary>
        [uFrame.MVVM.Attributes.UFToggleGroup("IsUnlocked")]
        [UnityEngine.HideInInspector()]
        public bool _BindIsUnlocked = true;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(CharacterInfoViewModel);
            }
        }
        
        public CharacterInfoViewModel CharacterInfo {
            get {
                return (CharacterInfoViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            // The cast relies on the model being the CharacterInfoViewModel that ViewModelType
            // declares; any other type throws InvalidCastException.
            CharacterInfoViewModel _self = (CharacterInfoViewModel)(model);
            _self.IsUFrameBindingFinished = this._IsUFrameBindingFinished;
            _self.Name = this._Name;
            _self.IsUnlocked = this._IsUnlocked;
        }
        
        public override void Bind() {
            base.Bind();
            if (this._BindIsUnlocked) {
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<bool>(((uFrame.MVVM.Bindings.IBindable)(this)), this.CharacterInfo.IsUnlockedProperty, this.IsUnlockedChanged, this._IsUnlockedOnlyWhenChanged);
            }
        }
        
        /// <summary>
        /// An empty hook that the IsUnlocked binding calls with the new value; a subclass overrides
        /// it to react.
        /// </summary>
        public virtual void IsUnlockedChanged(bool arg1) {
        }
    }
}

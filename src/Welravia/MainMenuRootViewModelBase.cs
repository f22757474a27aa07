/*
 * Holds the main menu's one bindable value, the boolean IsFirstMainMenuSinceLogin, inside a
 * P<bool> property object that Bind creates. The plain bool accessor, Read, Write and
 * FillProperties all go through that object, so Bind must run before any of them.
 */
namespace Welravia {
    using System.Collections.Generic;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Services;
    
    
    public class MainMenuRootViewModelBase : BaseUIViewModel {
        
        /// <summary>
        /// Null until Bind runs. The setter on IsFirstMainMenuSinceLoginProperty can replace it,
        /// after which the bool accessor reads and writes the new object.
        /// </summary>
        private P<bool> _IsFirstMainMenuSinceLoginProperty;
        
        public MainMenuRootViewModelBase(IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        public virtual P<bool> IsFirstMainMenuSinceLoginProperty {
            get {
                return _IsFirstMainMenuSinceLoginProperty;
            }
            set {
                _IsFirstMainMenuSinceLoginProperty = value;
            }
        }
        
        /// <summary>
        /// Reads and writes Value on the property object, so it throws NullReferenceException if
        /// neither Bind nor the property setter has supplied one.
        /// </summary>
        public virtual bool IsFirstMainMenuSinceLogin {
            get {
                return IsFirstMainMenuSinceLoginProperty.Value;
            }
            set {
                IsFirstMainMenuSinceLoginProperty.Value = value;
            }
        }
        
        public override void Bind() {
            base.Bind();
            // Properties
            _IsFirstMainMenuSinceLoginProperty = new P<bool>(this, "IsFirstMainMenuSinceLogin");
        }
        
        public override void Read(ISerializerStream stream) {
            base.Read(stream);
            // Uses the same key Write stores under, so a written model reads back with the same
            // flag; the assignment goes through the bool setter and needs the property object to
            // exist.
            this.IsFirstMainMenuSinceLogin = stream.DeserializeBool("IsFirstMainMenuSinceLogin");
        }
        
        public override void Write(ISerializerStream stream) {
            base.Write(stream);
            stream.SerializeBool("IsFirstMainMenuSinceLogin", IsFirstMainMenuSinceLogin);
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list) {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list) {
            base.FillProperties(list);
            // Adds the property object to the framework's property list; if Bind has not run yet,
            // the entry holds null.
            list.Add(new ViewModelPropertyInfo(_IsFirstMainMenuSinceLoginProperty, false, false, false, false));
        }
    }
}

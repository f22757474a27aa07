/*
 * Extends BaseUIViewModel with one enum property, PopupType. Bind creates it after base.Bind has
 * set up IsActive. Read and Write handle the base fields first, then store PopupType as an int
 * under the "PopupType" key. FillProperties appends it with its third flag set, as for the other
 * enum-typed properties. BasePopupUIViewModel is the concrete class, and the gallery view model
 * derives from it.
 */
namespace Welravia
{
    public class BasePopupUIViewModelBase : Welravia.BaseUIViewModel
    {
        
        /// <summary>
        /// Created in Bind; the PopupType accessor reads and writes this object's Value.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.P<Welravia.PopupType> _PopupTypeProperty;
        
        public BasePopupUIViewModelBase(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
        
        public virtual global::uFrame.MVVM.ViewModels.P<Welravia.PopupType> PopupTypeProperty
        {
            get
            {
                return this._PopupTypeProperty;
            }
            set
            {
                this._PopupTypeProperty = value;
            }
        }
        
        public virtual Welravia.PopupType PopupType
        {
            get
            {
                return this.PopupTypeProperty.Value;
            }
            set
            {
                this.PopupTypeProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Created after base.Bind, under the same name used as the serialization key.
            this._PopupTypeProperty = new global::uFrame.MVVM.ViewModels.P<Welravia.PopupType>(this, "PopupType");
        }
        
        /// <summary>
        /// Deserializes the ViewModel from the provided stream
        /// </summary>
        public override void Read(global::uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // Cast back from an int without a check, so a stored number with no PopupType member
            // still loads without error.
            this.PopupType = ((Welravia.PopupType)(stream.DeserializeInt("PopupType")));
        }
        
        /// <summary>
        /// Serializes the ViewModel to the provided stream
        /// </summary>
        public override void Write(global::uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            // Saved by numeric value, so renumbering PopupType members changes how older data
            // loads.
            stream.SerializeInt("PopupType", ((int)(this.PopupType)));
        }
        
        protected override void FillCommands(System.Collections.Generic.List<global::uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(System.Collections.Generic.List<global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // The third flag is true, as for the other enum-typed properties in these files.
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._PopupTypeProperty, false, false, true, false));
        }
    }
    
    /// <summary>
    /// Concrete popup view model, and the base of BaseIllustGalleryUIViewModelBase.
    /// </summary>
    public class BasePopupUIViewModel : BasePopupUIViewModelBase
    {
        public BasePopupUIViewModel(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
    }
}

/*
 * Root UI view model holding one observable flag, IsActive. Bind creates its P<bool>, Read and
 * Write carry it under the "IsActive" key, and FillProperties registers it. The popup and gallery
 * view models call each of these base methods before handling their own members. As a result,
 * IsActive is created, read and written ahead of the members those subclasses add.
 */
namespace Welravia
{
    public class BaseUIViewModelBase : global::uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// Set up in Bind; the IsActive accessors read and write this object's Value.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.P<bool> _IsActiveProperty;
        
        public BaseUIViewModelBase(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
        
        /// <summary>
        /// 엑티브설정 </summary>
        public virtual global::uFrame.MVVM.ViewModels.P<bool> IsActiveProperty
        {
            get
            {
                return this._IsActiveProperty;
            }
            set
            {
                this._IsActiveProperty = value;
            }
        }
        
        /// <summary>
        /// 엑티브설정 </summary>
        public virtual bool IsActive
        {
            get
            {
                return this.IsActiveProperty.Value;
            }
            set
            {
                this.IsActiveProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Named "IsActive", the same string used as the serialization key in Read and Write.
            this._IsActiveProperty = new global::uFrame.MVVM.ViewModels.P<bool>(this, "IsActive");
        }
        
        /// <summary>
        /// Deserializes the ViewModel from the provided stream
        /// </summary>
        public override void Read(global::uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // Read under the same key that Write uses below.
            this.IsActive = stream.DeserializeBool("IsActive");
        }
        
        /// <summary>
        /// Serializes the ViewModel to the provided stream
        /// </summary>
        public override void Write(global::uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("IsActive", this.IsActive);
        }
        
        protected override void FillCommands(System.Collections.Generic.List<global::uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(System.Collections.Generic.List<global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // All four flags are false, as for the other plain bool properties in these files.
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IsActiveProperty, false, false, false, false));
        }
    }
    
    /// <summary>
    /// BaseUIViewModel은 시스템내 멤버들을 수퍼클래스화하는 특성으로 인해 항상 클래스화 작업이 요구된다
    /// </summary>
    public class BaseUIViewModel : BaseUIViewModelBase
    {
        /// <summary>
        /// Concrete UI view model; it forwards the aggregator and adds nothing to the generated
        /// base.
        /// </summary>
        public BaseUIViewModel(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
    }
}

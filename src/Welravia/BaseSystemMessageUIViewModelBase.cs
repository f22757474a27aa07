/*
 * A view model for system messages that adds a float Duration stored in an observable wrapper,
 * which Bind creates. Read and Write always persist the value under the key "Duration".
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class BaseSystemMessageUIViewModelBase : BaseUIViewModel
    {
        
        private P<float> _DurationProperty;
        
        public BaseSystemMessageUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<float> DurationProperty
        {
            get
            {
                return this._DurationProperty;
            }
            set
            {
                this._DurationProperty = value;
            }
        }
        
        public virtual float Duration
        {
            get
            {
                // Reading this before Bind throws NullReferenceException, because the wrapper does
                // not exist yet.
                return this.DurationProperty.Value;
            }
            set
            {
                this.DurationProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            this._DurationProperty = new P<float>(this, "Duration");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // Unlike the collections that are gated on DeepSerialize, this value is read on every
            // load. It must use the same key as Write.
            this.Duration = stream.DeserializeFloat("Duration");
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeFloat("Duration", this.Duration);
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._DurationProperty, false, false, false, false));
        }
    }
}

/*
 * A view model for one tutorial entry, holding its GDETutorialData record and whether it is
 * unlocked. Each value sits in a P<T> observable that Bind creates. The plain properties go
 * through those observables, so they throw NullReferenceException before Bind. Only IsUnlocked is
 * written and read by the serializer. Read leaves GDEData at whatever value it had, so a view
 * model filled only from a stream has no record until one is assigned.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class TutorialItemViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// Holds the record as a single value; only assigning a new record goes through the
        /// observable's Value setter.
        /// </summary>
        private P<GameDataEditor.GDETutorialData> _GDEDataProperty;
        
        private P<bool> _IsUnlockedProperty;
        
        public TutorialItemViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<GameDataEditor.GDETutorialData> GDEDataProperty
        {
            get
            {
                return this._GDEDataProperty;
            }
            set
            {
                this._GDEDataProperty = value;
            }
        }
        
        public virtual GameDataEditor.GDETutorialData GDEData
        {
            get
            {
                return this.GDEDataProperty.Value;
            }
            set
            {
                this.GDEDataProperty.Value = value;
            }
        }
        
        public virtual P<bool> IsUnlockedProperty
        {
            get
            {
                return this._IsUnlockedProperty;
            }
            set
            {
                this._IsUnlockedProperty = value;
            }
        }
        
        public virtual bool IsUnlocked
        {
            get
            {
                return this.IsUnlockedProperty.Value;
            }
            set
            {
                this.IsUnlockedProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Creating the observables here replaces any assigned through the property setters
            // before Bind.
            this._GDEDataProperty = new P<GameDataEditor.GDETutorialData>(this, "GDEData");
            this._IsUnlockedProperty = new P<bool>(this, "IsUnlocked");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // Read under the same IsUnlocked key that Write uses below; GDEData is neither read
            // nor written.
            this.IsUnlocked = stream.DeserializeBool("IsUnlocked");
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("IsUnlocked", this.IsUnlocked);
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._GDEDataProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._IsUnlockedProperty, false, false, false, false));
        }
    }
}

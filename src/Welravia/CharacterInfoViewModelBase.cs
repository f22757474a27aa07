/*
 * Describes one character in the profile popup: a GDE data record, a PhantomCharacters value
 * stored as Name, unlock and binding-finished flags, and a collection of RelationTargetViewModel
 * entries. Bind creates all five holders, so reading or writing any of them before Bind throws a
 * null reference. Write saves the two flags and Name, as an int, on every save, and the relation
 * targets only on deep saves; Read restores them under the same keys. FillProperties exposes the
 * GDE record to the framework, but it is never serialized.
 */
using GameDataEditor;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class CharacterInfoViewModelBase : BaseUIViewModel
    {
        
        private P<bool> _IsUFrameBindingFinishedProperty;
        
        private P<GDECharacterInfoItemData> _GDEDataProperty;
        
        private P<PhantomCharacters> _NameProperty;
        
        private P<bool> _IsUnlockedProperty;
        
        private ModelCollection<RelationTargetViewModel> _RelationTargetCollection;
        
        public CharacterInfoViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<bool> IsUFrameBindingFinishedProperty
        {
            get
            {
                return this._IsUFrameBindingFinishedProperty;
            }
            set
            {
                this._IsUFrameBindingFinishedProperty = value;
            }
        }
        
        public virtual P<GDECharacterInfoItemData> GDEDataProperty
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
        
        public virtual P<PhantomCharacters> NameProperty
        {
            get
            {
                return this._NameProperty;
            }
            set
            {
                this._NameProperty = value;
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
        
        public virtual bool IsUFrameBindingFinished
        {
            get
            {
                return this.IsUFrameBindingFinishedProperty.Value;
            }
            set
            {
                this.IsUFrameBindingFinishedProperty.Value = value;
            }
        }
        
        public virtual GDECharacterInfoItemData GDEData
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
        
        /// <summary>
        /// Name holds a PhantomCharacters value, not text, and is stored as that value's integer.
        /// </summary>
        public virtual PhantomCharacters Name
        {
            get
            {
                return this.NameProperty.Value;
            }
            set
            {
                this.NameProperty.Value = value;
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
        
        public virtual ModelCollection<RelationTargetViewModel> RelationTargetCollection
        {
            get
            {
                return this._RelationTargetCollection;
            }
            set
            {
                this._RelationTargetCollection = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            this._IsUFrameBindingFinishedProperty = new P<bool>(this, "IsUFrameBindingFinished");
            this._GDEDataProperty = new P<GDECharacterInfoItemData>(this, "GDEData");
            this._NameProperty = new P<PhantomCharacters>(this, "Name");
            this._IsUnlockedProperty = new P<bool>(this, "IsUnlocked");
            this._RelationTargetCollection = new ModelCollection<RelationTargetViewModel>(this, "RelationTargetCollection");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // The flags and Name are restored on shallow and deep reads alike. GDEData keeps
            // whatever it held before, because no key exists for it.
            this.IsUFrameBindingFinished = stream.DeserializeBool("IsUFrameBindingFinished");
            // The stored int is cast straight back to PhantomCharacters with no range check. A
            // saved 3 becomes whatever member has value 3 now, or an unnamed enum value if none
            // does, so renumbering the enum changes which character old saves restore.
            this.Name = ((PhantomCharacters)(stream.DeserializeInt("Name")));
            this.IsUnlocked = stream.DeserializeBool("IsUnlocked");
            if (stream.DeepSerialize)
            {
                // Clearing first means a deep read replaces the relation targets; for example, two
                // current and one saved leave one.
                this.RelationTargetCollection.Clear();
                this.RelationTargetCollection.AddRange(stream.DeserializeObjectArray<RelationTargetViewModel>("RelationTargetCollection"));
            }
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("IsUFrameBindingFinished", this.IsUFrameBindingFinished);
            // Name is saved as the enum's underlying integer, the counterpart of the cast in Read.
            stream.SerializeInt("Name", ((int)(this.Name)));
            stream.SerializeBool("IsUnlocked", this.IsUnlocked);
            if (stream.DeepSerialize)
            {
                // Relation targets are written only on deep saves, matching the guarded block in
                // Read.
                stream.SerializeArray("RelationTargetCollection", this.RelationTargetCollection);
            }
        }
        
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._IsUFrameBindingFinishedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._GDEDataProperty, false, false, false, false));
            // Name is the only entry with the third flag set. It is also the one enum-typed
            // property here, which is why it gets the int conversion in Read and Write.
            list.Add(new ViewModelPropertyInfo(this._NameProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(this._IsUnlockedProperty, false, false, false, false));
            // Collections take the first two flags, as in the popup view models.
            list.Add(new ViewModelPropertyInfo(this._RelationTargetCollection, true, true, false, false));
        }
    }
}

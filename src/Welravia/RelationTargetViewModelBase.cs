/*
 * A view model for one relation target. It holds a PhantomCharacters name, a list of RelationInfo,
 * a localized description and a flag for whether at least one relation is unlocked. Each value
 * lives in a P<T> observable created in Bind, and the plain properties read and write through it,
 * so they throw NullReferenceException before Bind. Write and Read carry the name as an int, the
 * description and the flag. RelationInfos is never written, and Read leaves it as it was.
 * FillProperties lists all four observables.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class RelationTargetViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// Observable backing Name; null until Bind creates it.
        /// </summary>
        private P<PhantomCharacters> _NameProperty;
        
        /// <summary>
        /// Holds the whole list as one value, so only assigning a new list goes through the Value
        /// setter; changing items inside the list does not.
        /// </summary>
        private P<System.Collections.Generic.List<RelationInfo>> _RelationInfosProperty;
        
        private P<string> _LocalizedDescriptionProperty;
        
        private P<bool> _DidRelationUnlockedAtLeastOneProperty;
        
        public RelationTargetViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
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
        
        /// <summary>
        /// Goes through NameProperty.Value, so a set is seen by anything observing the observable.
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
        
        public virtual P<System.Collections.Generic.List<RelationInfo>> RelationInfosProperty
        {
            get
            {
                return this._RelationInfosProperty;
            }
            set
            {
                this._RelationInfosProperty = value;
            }
        }
        
        /// <summary>
        /// Returns the list object held by the observable itself, so callers that change it change
        /// the stored list.
        /// </summary>
        public virtual System.Collections.Generic.List<RelationInfo> RelationInfos
        {
            get
            {
                return this.RelationInfosProperty.Value;
            }
            set
            {
                this.RelationInfosProperty.Value = value;
            }
        }
        
        public virtual P<string> LocalizedDescriptionProperty
        {
            get
            {
                return this._LocalizedDescriptionProperty;
            }
            set
            {
                this._LocalizedDescriptionProperty = value;
            }
        }
        
        public virtual string LocalizedDescription
        {
            get
            {
                return this.LocalizedDescriptionProperty.Value;
            }
            set
            {
                this.LocalizedDescriptionProperty.Value = value;
            }
        }
        
        public virtual P<bool> DidRelationUnlockedAtLeastOneProperty
        {
            get
            {
                return this._DidRelationUnlockedAtLeastOneProperty;
            }
            set
            {
                this._DidRelationUnlockedAtLeastOneProperty = value;
            }
        }
        
        public virtual bool DidRelationUnlockedAtLeastOne
        {
            get
            {
                return this.DidRelationUnlockedAtLeastOneProperty.Value;
            }
            set
            {
                this.DidRelationUnlockedAtLeastOneProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Each observable is given the name of its plain property, which pairs the two for the
            // framework.
            this._NameProperty = new P<PhantomCharacters>(this, "Name");
            this._RelationInfosProperty = new P<System.Collections.Generic.List<RelationInfo>>(this, "RelationInfos");
            this._LocalizedDescriptionProperty = new P<string>(this, "LocalizedDescription");
            this._DidRelationUnlockedAtLeastOneProperty = new P<bool>(this, "DidRelationUnlockedAtLeastOne");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // The enum is stored as its int value, so a saved value maps back to the same
            // character only while PhantomCharacters keeps the same numeric values.
            this.Name = ((PhantomCharacters)(stream.DeserializeInt("Name")));
            // Each value is read under the same key Write uses below; a key that differs between
            // the two would break the round trip.
            this.LocalizedDescription = stream.DeserializeString("LocalizedDescription");
            this.DidRelationUnlockedAtLeastOne = stream.DeserializeBool("DidRelationUnlockedAtLeastOne");
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeInt("Name", ((int)(this.Name)));
            stream.SerializeString("LocalizedDescription", this.LocalizedDescription);
            stream.SerializeBool("DidRelationUnlockedAtLeastOne", this.DidRelationUnlockedAtLeastOne);
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // The third flag is true only here, for the name, the one enum-typed property in this
            // class.
            list.Add(new ViewModelPropertyInfo(this._NameProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(this._RelationInfosProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._LocalizedDescriptionProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._DidRelationUnlockedAtLeastOneProperty, false, false, false, false));
        }
    }
}

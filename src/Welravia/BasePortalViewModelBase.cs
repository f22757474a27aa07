/*
 * Portal state on top of the object view model: a PortalType, an unlocked flag, a level parameter
 * string and a collection of LevelInfo entries. It also holds a parameterless SetupNextLevel
 * command signal. Bind creates the signal, the three P<T> properties and the collection, so none
 * of them can be used before Bind. Read and Write persist Type as an int, IsUnlocked and
 * LevelParameter. NextLevelCollections is neither read nor written, so its entries do not travel
 * through the serializer stream.
 */
using UnityEngine;
using System;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BasePortalViewModelBase : BaseObjectViewModel
    {
        private P<PortalType> _TypeProperty;
        
        private P<bool> _IsUnlockedProperty;
        
        private P<string> _LevelParameterProperty;
        
        /// <summary>
        /// The only collection in this code. FillProperties registers it with the second flag set,
        /// which none of the scalar properties here use.
        /// </summary>
        private ModelCollection<LevelInfo> _NextLevelCollections;
        
        private Signal<SetupNextLevelCommand> _SetupNextLevel;
        
        /// <summary>
        /// The main constructor
        /// </summary>
        public BasePortalViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<PortalType> TypeProperty
        {
            get
            {
                return _TypeProperty;
            }
            set
            {
                _TypeProperty = value;
            }
        }
        
        public virtual P<bool> IsUnlockedProperty
        {
            get
            {
                return _IsUnlockedProperty;
            }
            set
            {
                _IsUnlockedProperty = value;
            }
        }
        
        public virtual P<string> LevelParameterProperty
        {
            get
            {
                return _LevelParameterProperty;
            }
            set
            {
                _LevelParameterProperty = value;
            }
        }
        
        public virtual PortalType Type
        {
            get
            {
                return TypeProperty.Value;
            }
            set
            {
                TypeProperty.Value = value;
            }
        }
        
        public virtual bool IsUnlocked
        {
            get
            {
                return IsUnlockedProperty.Value;
            }
            set
            {
                IsUnlockedProperty.Value = value;
            }
        }
        
        public virtual string LevelParameter
        {
            get
            {
                return LevelParameterProperty.Value;
            }
            set
            {
                LevelParameterProperty.Value = value;
            }
        }
        
        public virtual ModelCollection<LevelInfo> NextLevelCollections
        {
            get
            {
                return _NextLevelCollections;
            }
            set
            {
                _NextLevelCollections = value;
            }
        }
        
        public virtual Signal<SetupNextLevelCommand> SetupNextLevel
        {
            get
            {
                return _SetupNextLevel;
            }
            set
            {
                _SetupNextLevel = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            this.SetupNextLevel = new Signal<SetupNextLevelCommand>(this);
            this._TypeProperty = new P<PortalType>(this, "Type");
            this._IsUnlockedProperty = new P<bool>(this, "IsUnlocked");
            this._LevelParameterProperty = new P<string>(this, "LevelParameter");
            // Bind creates a new collection and overwrites the field. Any collection assigned
            // earlier through NextLevelCollections, and its entries, is dropped from this view
            // model.
            this._NextLevelCollections = new ModelCollection<LevelInfo>(this, "NextLevelCollections");
        }
        
        public virtual void ExecuteSetupNextLevel()
        {
            // Takes no argument; each call publishes a freshly constructed SetupNextLevelCommand
            // with no fields set.
            this.SetupNextLevel.OnNext(new SetupNextLevelCommand());
        }
        
        /// <summary>
        /// This method maps a serialized view model's properties to this view model.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // Type is stored as an int and cast back unchecked, so a number outside PortalType's
            // members yields an undefined value.
            this.Type = ((Welravia.PortalType)(stream.DeserializeInt("Type")));
            this.IsUnlocked = stream.DeserializeBool("IsUnlocked");
            this.LevelParameter = stream.DeserializeString("LevelParameter");
        }
        
        /// <summary>
        /// This method writes this view model's properties to the serializer stream
        /// </summary>
        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeInt("Type", ((int)(this.Type)));
            stream.SerializeBool("IsUnlocked", this.IsUnlocked);
            // NextLevelCollections is not written here, so its LevelInfo entries are not part of
            // what this method saves.
            stream.SerializeString("LevelParameter", this.LevelParameter);
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // typeof(void) records that this command takes no parameter, matching
            // ExecuteSetupNextLevel.
            list.Add(new ViewModelCommandInfo("SetupNextLevel", this.SetupNextLevel) {ParameterType = typeof(void)});
        }
        
        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Type is an enum and sets the third flag, as PlayerCharacter and ObjectType do; the
            // collection below is the only entry with the second flag set.
            list.Add(new ViewModelPropertyInfo(_TypeProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(_IsUnlockedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_LevelParameterProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_NextLevelCollections, false, true, false, false));
        }
    }
}

/*
 * Holds the game manager's observable state: an event manager string, the current and previous
 * GameStatus, two GameObject collections and two command signals. Bind creates every backing
 * property, collection and signal, so it must run before any value accessor or Read is used,
 * because those go through the backing properties. Read and Write persist only the three scalar
 * values, and each GameStatus is stored as its integer value. FillCommands and FillProperties
 * publish the signals and properties to the framework under their names.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class GameManagerViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        private P<string> _EventManagerProperty;
        
        /// <summary>
        /// GameStatus and PrevGameStatus are separate values; nothing in this class copies one into
        /// the other when the status changes, so a caller that wants a previous status must set it.
        /// </summary>
        private P<GameStatus> _GameStatusProperty;
        
        private P<GameStatus> _PrevGameStatusProperty;
        
        /// <summary>
        /// Neither GameObject collection is written by Write or restored by Read, so their contents
        /// are not part of the serialized state.
        /// </summary>
        private ModelCollection<UnityEngine.GameObject> _CharacterCollection;
        
        private ModelCollection<UnityEngine.GameObject> _ItemCollection;
        
        /// <summary>
        /// Like the properties, both signals stay null until Bind creates them with this model as
        /// owner.
        /// </summary>
        private Signal<RemoveItemInGameManagerCollectionCommand> _RemoveItemInGameManagerCollection;
        
        private Signal<ResetCollectionCommand> _ResetCollection;
        
        public GameManagerViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<string> EventManagerProperty
        {
            get
            {
                return this._EventManagerProperty;
            }
            set
            {
                this._EventManagerProperty = value;
            }
        }
        
        /// <summary>
        /// Delegates to EventManagerProperty, which is null before Bind, so getting or setting this
        /// earlier throws a NullReferenceException.
        /// </summary>
        public virtual string EventManager
        {
            get
            {
                return this.EventManagerProperty.Value;
            }
            set
            {
                this.EventManagerProperty.Value = value;
            }
        }
        
        public virtual P<GameStatus> GameStatusProperty
        {
            get
            {
                return this._GameStatusProperty;
            }
            set
            {
                this._GameStatusProperty = value;
            }
        }
        
        public virtual GameStatus GameStatus
        {
            get
            {
                return this.GameStatusProperty.Value;
            }
            set
            {
                this.GameStatusProperty.Value = value;
            }
        }
        
        public virtual P<GameStatus> PrevGameStatusProperty
        {
            get
            {
                return this._PrevGameStatusProperty;
            }
            set
            {
                this._PrevGameStatusProperty = value;
            }
        }
        
        public virtual GameStatus PrevGameStatus
        {
            get
            {
                return this.PrevGameStatusProperty.Value;
            }
            set
            {
                this.PrevGameStatusProperty.Value = value;
            }
        }
        
        public virtual ModelCollection<UnityEngine.GameObject> CharacterCollection
        {
            get
            {
                return this._CharacterCollection;
            }
            set
            {
                this._CharacterCollection = value;
            }
        }
        
        public virtual ModelCollection<UnityEngine.GameObject> ItemCollection
        {
            get
            {
                return this._ItemCollection;
            }
            set
            {
                this._ItemCollection = value;
            }
        }
        
        public virtual Signal<RemoveItemInGameManagerCollectionCommand> RemoveItemInGameManagerCollection
        {
            get
            {
                return this._RemoveItemInGameManagerCollection;
            }
            set
            {
                this._RemoveItemInGameManagerCollection = value;
            }
        }
        
        public virtual Signal<ResetCollectionCommand> ResetCollection
        {
            get
            {
                return this._ResetCollection;
            }
            set
            {
                this._ResetCollection = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Every backing field is null until this point. The name strings given here are the
            // same keys that Read and Write use for the three scalar properties.
            this.RemoveItemInGameManagerCollection = new Signal<RemoveItemInGameManagerCollectionCommand>(this);
            this.ResetCollection = new Signal<ResetCollectionCommand>(this);
            this._EventManagerProperty = new P<string>(this, "EventManager");
            this._GameStatusProperty = new P<GameStatus>(this, "GameStatus");
            this._PrevGameStatusProperty = new P<GameStatus>(this, "PrevGameStatus");
            this._CharacterCollection = new ModelCollection<UnityEngine.GameObject>(this, "CharacterCollection");
            this._ItemCollection = new ModelCollection<UnityEngine.GameObject>(this, "ItemCollection");
        }
        
        /// <summary>
        /// Restores the three scalars through their setters, so Bind must already have run.
        /// GameStatus values come back from ints; for example, 4 becomes GameStatus.Normal.
        /// </summary>
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            this.EventManager = stream.DeserializeString("EventManager");
            this.GameStatus = ((GameStatus)(stream.DeserializeInt("GameStatus")));
            this.PrevGameStatus = ((GameStatus)(stream.DeserializeInt("PrevGameStatus")));
        }
        
        /// <summary>
        /// Writes under the same keys Read uses. Enums are written as their ordinal ints, so
        /// reordering or inserting GameStatus members changes what saved numbers mean; today Popup
        /// is 8.
        /// </summary>
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeString("EventManager", this.EventManager);
            stream.SerializeInt("GameStatus", ((int)(this.GameStatus)));
            stream.SerializeInt("PrevGameStatus", ((int)(this.PrevGameStatus)));
        }
        
        /// <summary>
        /// Registers both signals as commands, each declaring typeof(void) as its parameter type.
        /// </summary>
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("RemoveItemInGameManagerCollection", this.RemoveItemInGameManagerCollection) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("ResetCollection", this.ResetCollection) { ParameterType=typeof(void)});
        }
        
        /// <summary>
        /// Publishes all five members. The two collections are set true in the second flag, the two
        /// enum-typed status properties are set true in the third, and EventManager has every flag
        /// false.
        /// </summary>
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._EventManagerProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._GameStatusProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(this._PrevGameStatusProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(this._CharacterCollection, false, true, false, false));
            list.Add(new ViewModelPropertyInfo(this._ItemCollection, false, true, false, false));
        }
    }
}

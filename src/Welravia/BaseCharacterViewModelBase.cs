/*
 * Observable character state on top of BaseObjectViewModel: a speed, an in-game name and a minimum
 * move distance. Each value is held in a P<T> property and exposed through a plain getter and
 * setter wrapper. Bind creates the three properties, so the wrappers throw NullReferenceException
 * if used before Bind runs. Read and Write move the same three values through a serializer stream
 * under the same keys, after the base class handles its own fields. FillProperties adds them to
 * the property list the framework inspects.
 */
using UnityEngine;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BaseCharacterViewModelBase : Welravia.BaseObjectViewModel
    {
        /// <summary>
        /// These backing fields stay null until Bind assigns them; Bind also discards any instance
        /// set earlier through the public setters.
        /// </summary>
        private P<float> _SpeedProperty;
        
        private P<string> _NameInGameProperty;
        
        private P<float> _MinMoveDistanceProperty;
        
        /// <summary>
        /// The main constructor
        /// </summary>
        public BaseCharacterViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<float> SpeedProperty
        {
            get
            {
                return _SpeedProperty;
            }
            set
            {
                _SpeedProperty = value;
            }
        }
        
        public virtual P<string> NameInGameProperty
        {
            get
            {
                return _NameInGameProperty;
            }
            set
            {
                _NameInGameProperty = value;
            }
        }
        
        public virtual P<float> MinMoveDistanceProperty
        {
            get
            {
                return _MinMoveDistanceProperty;
            }
            set
            {
                _MinMoveDistanceProperty = value;
            }
        }
        
        /// <summary>
        /// Reads and writes go through the virtual SpeedProperty rather than the field, so a
        /// subclass that overrides SpeedProperty changes where Speed is stored.
        /// </summary>
        public virtual float Speed
        {
            get
            {
                return SpeedProperty.Value;
            }
            set
            {
                SpeedProperty.Value = value;
            }
        }
        
        public virtual string NameInGame
        {
            get
            {
                return NameInGameProperty.Value;
            }
            set
            {
                NameInGameProperty.Value = value;
            }
        }
        
        public virtual float MinMoveDistance
        {
            get
            {
                return MinMoveDistanceProperty.Value;
            }
            set
            {
                MinMoveDistanceProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // The second argument names each property, and the same names serve as the keys in
            // Read and Write.
            this._SpeedProperty = new P<float>(this, "Speed");
            this._NameInGameProperty = new P<string>(this, "NameInGame");
            this._MinMoveDistanceProperty = new P<float>(this, "MinMoveDistance");
        }
        
        /// <summary>
        /// This method maps a serialized view model's properties to this view model.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // Order and keys mirror Write: base fields first, then Speed, NameInGame and
            // MinMoveDistance. A stream produced by Write therefore reads back into the same
            // values.
            this.Speed = stream.DeserializeFloat("Speed");
            this.NameInGame = stream.DeserializeString("NameInGame");
            this.MinMoveDistance = stream.DeserializeFloat("MinMoveDistance");
        }
        
        /// <summary>
        /// This method writes this view model's properties to the serializer stream
        /// </summary>
        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeFloat("Speed", this.Speed);
            stream.SerializeString("NameInGame", this.NameInGame);
            stream.SerializeFloat("MinMoveDistance", this.MinMoveDistance);
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            // No commands of its own; only the base class's commands are listed.
            base.FillCommands(list);
        }
        
        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // All four flags are false for these three properties. By comparison, enum-typed
            // properties elsewhere in this code set the third flag, and the portal's collection
            // sets the second.
            list.Add(new ViewModelPropertyInfo(_SpeedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_NameInGameProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_MinMoveDistanceProperty, false, false, false, false));
        }
    }
}

/*
 * Player state on top of the character view model: the active PlayableCharacter, two flags that
 * block control, and a computed IsControllable. It also holds a SetPlayerCharacter command signal.
 * Bind creates the signal and the four properties, then calls ResetIsControllable, which ties
 * IsControllable to ComputeIsControllable with BlockControl and ForceBlockControl as dependents.
 * ComputeIsControllable returns false here, so the subclass override supplies the real rule. Read
 * and Write persist PlayerCharacter and both flags but not IsControllable, which is derived from
 * them.
 */
using System.Linq;
using UnityEngine;
using System;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
using System.Collections.Generic;
namespace Welravia
{
    public class BasePlayerViewModelBase : Welravia.BaseCharacterViewModel
    {
        private P<bool> _IsControllableProperty;
        
        private P<PlayableCharacter> _PlayerCharacterProperty;
        
        private P<bool> _BlockControlProperty;
        
        private P<bool> _ForceBlockControlProperty;
        
        private Signal<SetPlayerCharacterCommand> _SetPlayerCharacter;
        
        /// <summary>
        /// Keeps the handle created by ResetIsControllable. A later reset disposes the old
        /// computation first, instead of leaving two computations attached to IsControllable.
        /// </summary>
        private IDisposable _IsControllableDisposable;
        
        /// <summary>
        /// The main constructor
        /// </summary>
        public BasePlayerViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<bool> IsControllableProperty
        {
            get
            {
                return _IsControllableProperty;
            }
            set
            {
                _IsControllableProperty = value;
            }
        }
        
        public virtual P<PlayableCharacter> PlayerCharacterProperty
        {
            get
            {
                return _PlayerCharacterProperty;
            }
            set
            {
                _PlayerCharacterProperty = value;
            }
        }
        
        public virtual P<bool> BlockControlProperty
        {
            get
            {
                return _BlockControlProperty;
            }
            set
            {
                _BlockControlProperty = value;
            }
        }
        
        public virtual P<bool> ForceBlockControlProperty
        {
            get
            {
                return _ForceBlockControlProperty;
            }
            set
            {
                _ForceBlockControlProperty = value;
            }
        }
        
        /// <summary>
        /// IsControllable has a setter, but the computed binding set up in ResetIsControllable also
        /// writes it, so a direct assignment can be replaced when a dependency changes.
        /// </summary>
        public virtual bool IsControllable
        {
            get
            {
                return IsControllableProperty.Value;
            }
            set
            {
                IsControllableProperty.Value = value;
            }
        }
        
        public virtual PlayableCharacter PlayerCharacter
        {
            get
            {
                return PlayerCharacterProperty.Value;
            }
            set
            {
                PlayerCharacterProperty.Value = value;
            }
        }
        
        public virtual bool BlockControl
        {
            get
            {
                return BlockControlProperty.Value;
            }
            set
            {
                BlockControlProperty.Value = value;
            }
        }
        
        public virtual bool ForceBlockControl
        {
            get
            {
                return ForceBlockControlProperty.Value;
            }
            set
            {
                ForceBlockControlProperty.Value = value;
            }
        }
        
        public virtual Signal<SetPlayerCharacterCommand> SetPlayerCharacter
        {
            get
            {
                return _SetPlayerCharacter;
            }
            set
            {
                _SetPlayerCharacter = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            this.SetPlayerCharacter = new Signal<SetPlayerCharacterCommand>(this);
            this._IsControllableProperty = new P<bool>(this, "IsControllable");
            this._PlayerCharacterProperty = new P<PlayableCharacter>(this, "PlayerCharacter");
            this._BlockControlProperty = new P<bool>(this, "BlockControl");
            this._ForceBlockControlProperty = new P<bool>(this, "ForceBlockControl");
            // Must come after the properties above are created. ResetIsControllable reads
            // _IsControllableProperty and the two dependency properties, and would hit null if
            // called earlier.
            this.ResetIsControllable();
        }
        
        /// <summary>
        /// Unlike ExecuteSetupObject, this takes a ready-made command and publishes it unchanged.
        /// </summary>
        public virtual void Execute(SetPlayerCharacterCommand argument)
        {
            this.SetPlayerCharacter.OnNext(argument);
        }
        
        /// <summary>
        /// This method maps a serialized view model's properties to this view model.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // PlayerCharacter is stored as an int and cast back without a range check, so an
            // unknown number becomes an undefined PlayableCharacter value.
            this.PlayerCharacter = ((Welravia.PlayableCharacter)(stream.DeserializeInt("PlayerCharacter")));
            this.BlockControl = stream.DeserializeBool("BlockControl");
            this.ForceBlockControl = stream.DeserializeBool("ForceBlockControl");
        }
        
        /// <summary>
        /// This method writes this view model's properties to the serializer stream
        /// </summary>
        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            // IsControllable is not written. Once Read restores the two flags, the computed
            // binding derives it from them.
            base.Write(stream);
            stream.SerializeInt("PlayerCharacter", ((int)(this.PlayerCharacter)));
            stream.SerializeBool("BlockControl", this.BlockControl);
            stream.SerializeBool("ForceBlockControl", this.ForceBlockControl);
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("SetPlayerCharacter", this.SetPlayerCharacter) {ParameterType = typeof(Welravia.SetPlayerCharacterCommand)});
        }
        
        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // IsControllable is the only property in this code with the fourth flag set, and the
            // only one driven by ToComputed.
            list.Add(new ViewModelPropertyInfo(_IsControllableProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(_PlayerCharacterProperty, false, false, true, false));
            list.Add(new ViewModelPropertyInfo(_BlockControlProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_ForceBlockControlProperty, false, false, false, false));
        }
        
        /// <summary>
        /// Lists the properties whose changes re-run ComputeIsControllable. An override of the
        /// formula that reads other state must also list that state here, or IsControllable will
        /// not follow its changes.
        /// </summary>
        public virtual IEnumerable<IObservableProperty> GetIsControllableDependents()
        {
            yield return this.ForceBlockControlProperty;
            yield return this.BlockControlProperty;
            yield break;
        }
        
        public virtual void ResetIsControllable()
        {
            // Null on the first call, from Bind. On later calls, this disposes the previous
            // computed binding before a new one is made.
            if ((this._IsControllableDisposable != null))
            {
                this._IsControllableDisposable.Dispose();
            }
            // ToComputed links IsControllable to ComputeIsControllable with the listed dependents,
            // materialized into an array. DisposeWith ties the subscription's lifetime to this
            // view model, and the returned handle is kept for the next reset.
            this._IsControllableDisposable = uFrame.MVVM.MVVMKernelExtensions.DisposeWith(this._IsControllableProperty.ToComputed(new Func<bool>(this.ComputeIsControllable), System.Linq.Enumerable.ToArray(this.GetIsControllableDependents())), this);
        }
        
        /// <summary>
        /// Default formula used only when no subclass overrides it. On a plain
        /// BasePlayerViewModelBase, IsControllable computes to false whatever the flags hold.
        /// </summary>
        public virtual bool ComputeIsControllable()
        {
            return false;
        }
    }
}

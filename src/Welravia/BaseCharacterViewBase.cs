/*
 * Unity view base for character view models. When the view initializes a BaseCharacterViewModel,
 * serialized inspector fields seed the model, and Bind can subscribe SpeedChanged to the model's
 * Speed property. InitializeViewModel copies _Speed, _NameInGame and _MinMoveDistance into the
 * model. Bind then reads the _BindSpeed and _SpeedOnlyWhenChanged flags to decide whether the
 * speed binding is made and how. The default SpeedChanged is empty, so a subclass overrides it to
 * react.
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
    public class BaseCharacterViewBase : Welravia.BaseObjectView
    {
        
        [UnityEngine.SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.HideInInspector()]
        public Single _Speed;
        
        [UnityEngine.SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.HideInInspector()]
        public String _NameInGame;
        
        [UnityEngine.SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.HideInInspector()]
        public Single _MinMoveDistance;

        /// <summary>
        /// Passed as the last argument to BindProperty for Speed. The FormerlySerializedAs
        /// attribute lets values saved under the earlier field name _SpeedonlyWhenChanged still
        /// load into this field.
        /// </summary>
        [uFrame.MVVM.Attributes.UFGroup("Speed")]
        [UnityEngine.Serialization.FormerlySerializedAs("_SpeedonlyWhenChanged")]
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        protected Boolean _SpeedOnlyWhenChanged;
        
        /// <summary>
        /// When false, Bind skips the Speed binding entirely, so this class never calls
        /// SpeedChanged.
        /// </summary>
        [uFrame.MVVM.Attributes.UFToggleGroup("Speed")]
        [UnityEngine.HideInInspector()]
        public Boolean _BindSpeed = true;

        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof(BaseCharacterViewModel);
            }
        }
        
        public BaseCharacterViewModel BaseCharacter
        {
            get
            {
                // A plain cast, so it throws InvalidCastException if a model of another type is
                // bound, and yields null when ViewModelObject is null.
                return ((BaseCharacterViewModel)(this.ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
            BaseCharacterViewModel BaseCharacterViewModel = ((BaseCharacterViewModel)(model));
            // Inspector values replace whatever the model held, so a model handed to this view
            // takes on the values set on the component.
            BaseCharacterViewModel.Speed = this._Speed;
            BaseCharacterViewModel.NameInGame = this._NameInGame;
            BaseCharacterViewModel.MinMoveDistance = this._MinMoveDistance;
        }
        
        /// <summary>
        /// Used to bind event handlers and view model properties
        /// </summary>
        public override void Bind()
        {
            base.Bind();
        if (_BindSpeed) {
            ViewBindings.BindProperty(this, BaseCharacter.SpeedProperty, SpeedChanged, _SpeedOnlyWhenChanged);
        }
        }
        
        /// <summary>
        /// Empty hook that the Speed binding calls with the new value; override it to respond to
        /// speed changes.
        /// </summary>
        public virtual void SpeedChanged(Single arg1)
        {
        }
    }
}

/*
 * Links BaseLoadingSceneRootView to a BaseLoadingSceneRootViewModel: it names that view-model
 * type, exposes the bound model already typed, and seeds the model's Progress and IsLevelLoaded
 * from the hidden serialized fields when the model is initialized.
 */
using System;
using UniRx;
using UnityEngine;
using uFrame.MVVM.Attributes;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using uFrame.IOC;
using uFrame.Serialization;

namespace Welravia
{
    public class BaseLoadingSceneRootViewBase : ViewBase
    {
        [SerializeField]
        [UFGroup("View Model Properties")]
        [HideInInspector] public float _Progress;

        [HideInInspector]
        [UFGroup("View Model Properties")]
        [SerializeField]        
        public bool _IsLevelLoaded;
        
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
                return typeof(BaseLoadingSceneRootViewModel);
            }
        }
        
        public BaseLoadingSceneRootViewModel BaseLoadingSceneRoot
        {
            get
            {
                // This is a hard cast, so a bound model of any other type throws
                // InvalidCastException.
                return ((BaseLoadingSceneRootViewModel)(ViewModelObject));
            }
        }
        
        /// <summary>
        /// The copy runs once at initialization, so these fields give the view model its starting
        /// values.
        /// </summary>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            BaseLoadingSceneRootViewModel casted = ((BaseLoadingSceneRootViewModel)(model));
			casted.Progress = _Progress;
			casted.IsLevelLoaded = _IsLevelLoaded;
        }
        
        public override void Bind()
        {
            base.Bind();
        }
    }
}

/*
 * Links BaseLevelManagerView to a BaseLevelManagerViewModel: it names that view-model type,
 * exposes the bound model already typed, and copies the two serialized inspector fields into the
 * model when the model is initialized.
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
    public class BaseLevelManagerViewBase : ViewBase
    {
        [HideInInspector]
        [SerializeField]
        [UFGroup("View Model Properties")]
        public LevelScene _LevelScene;
        
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector] public bool _IsFirstLevelSincePlay;
        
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
                return typeof(BaseLevelManagerViewModel);
            }
        }
        
        public BaseLevelManagerViewModel BaseLevelManager
        {
            get
            {
                // This is a hard cast, so a bound model of any other type throws
                // InvalidCastException.
                return ((BaseLevelManagerViewModel)(ViewModelObject));
            }
        }
        
        /// <summary>
        /// The copy happens once, at initialization, so the serialized fields give the view model
        /// its starting values.
        /// </summary>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            BaseLevelManagerViewModel casted = ((BaseLevelManagerViewModel)(model));
			casted.LevelScene = _LevelScene;
			casted.IsFirstLevelSincePlay = _IsFirstLevelSincePlay;
        }
        
        public override void Bind()
        {
            base.Bind();
        }
    }
}

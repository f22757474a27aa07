/*
 * Pairs the convenience debug UI view with ConvenienceDebugUIViewModel. ViewModelType tells the
 * framework which view model type to bind, and ConvenienceDebugUI returns the bound
 * ViewModelObject already cast to that type. The other overrides only forward to the base.
 */
using System;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class ConvenienceDebugUIViewBase : BaseConvenienceDebugUIView
    {
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType
        {
            get
            {
                return typeof(ConvenienceDebugUIViewModel);
            }
        }
        
        public ConvenienceDebugUIViewModel ConvenienceDebugUI
        {
            get
            {
                // A direct cast, so it yields null when no view model is bound and throws if
                // another type is bound.
                return ((ConvenienceDebugUIViewModel)(this.ViewModelObject));
            }
            
        }
        
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
        }
        
        public override void Bind()
        {
            base.Bind();
        }
    }
}

/*
 * Links ChapterSceneRootView to a ChapterSceneRootViewModel. It has no serialized properties, so
 * initialization and binding only pass through to ViewBase, and ChapterSceneRoot returns the bound
 * model cast to its type.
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
    public class ChapterSceneRootViewBase : ViewBase
    {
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
                return typeof(ChapterSceneRootViewModel);
            }
        }
        
        public ChapterSceneRootViewModel ChapterSceneRoot
        {
            get
            {
                // This is a hard cast, so a bound model of any other type throws
                // InvalidCastException.
                return ((ChapterSceneRootViewModel)(ViewModelObject));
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

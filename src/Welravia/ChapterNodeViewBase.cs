/*
 * Connects a Unity UI view to the MainMenuRoot view model. The view reports MainMenuRootViewModel
 * as its model type and "MainMenuRoot" as its default identifier. When a model is initialized, the
 * view pushes its inspector-serialized first-menu flag into that model.
 */
namespace Welravia {
    using System;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.Attributes;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Views;
    using UnityEngine;
    
    
    /// <summary>
    ///  ChapterNode <para/>
    /// 
    /// </summary>
    public class ChapterNodeViewBase : BaseUIView {
        
        /// <summary>
        /// Serialized with the view but hidden in the inspector. It is false unless set, and
        /// InitializeViewModel copies it into the model.
        /// </summary>
        [HideInInspector()]
        [UFGroup("View Model Properties")]
        [SerializeField()]
        public bool _IsFirstMainMenuSinceLogin;
        
        public override string DefaultIdentifier {
            get {
                return "MainMenuRoot";
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(MainMenuRootViewModel);
            }
        }
        
        /// <summary>
        /// Explicit cast of ViewModelObject: null when no model is attached, and
        /// InvalidCastException if a model of another type is attached.
        /// </summary>
        public MainMenuRootViewModel MainMenuRoot {
            get {
                return ((MainMenuRootViewModel)(this.ViewModelObject));
            }
        }
        
        /// <summary>
        ///         Initilizes the viewModel object witll all of the properties set in this view. <para/>
        ///         
        /// </summary>
        /// <param name="model">
        /// Model.
        /// </param>
        protected override void InitializeViewModel(ViewModel model) {
            base.InitializeViewModel(model);
            MainMenuRootViewModel vm = ((MainMenuRootViewModel)(model));
            // Runs after the base initialization and replaces whatever flag value the model held
            // with this view's serialized value.
            vm.IsFirstMainMenuSinceLogin = this._IsFirstMainMenuSinceLogin;
        }
        
        public override void Bind() {
            base.Bind();
        }
    }
}

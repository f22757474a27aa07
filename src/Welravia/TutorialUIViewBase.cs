/*
 * Binds a popup view to a TutorialUIViewModel. Calls to ExecuteLoadTutorialItems become
 * LoadTutorialItemsCommand values pushed onto the view model's LoadTutorialItems stream, with that
 * view model stamped as the sender.
 */
namespace Welravia {
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Firebase.Analytics;
using uFrame.MVVM.Services;
using UnityEngine.Events;
using DG.Tweening;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;


public class TutorialUIViewBase : BasePopupUIView {
    
        public TutorialUIViewBase() {
        }
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(TutorialUIViewModel);
            }
        }
        
        /// <summary>
        /// Casts the attached ViewModelObject, so it is only usable once a view model of
        /// ViewModelType is bound; a view model of another type makes the cast throw.
        /// </summary>
        public TutorialUIViewModel TutorialUI {
            get {
                return ((TutorialUIViewModel)(this.ViewModelObject));
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
        }
        
        public override void Bind() {
            base.Bind();
        }
        
        #region IObservableExecuteCommads

		public virtual void ExecuteLoadTutorialItems() {
			var cmd = new LoadTutorialItemsCommand();
            // Sender is set before OnNext so subscribers to the stream can tell which view model
            // raised the command.
            cmd.Sender = this.TutorialUI;
			this.TutorialUI.LoadTutorialItems.OnNext(cmd);
		}
        /// <summary>
        /// Overload for a command built by the caller; any Sender it already carries is overwritten
        /// with this view's view model.
        /// </summary>
        public virtual void ExecuteLoadTutorialItems(LoadTutorialItemsCommand command) {
            command.Sender = this.TutorialUI;
			this.TutorialUI.LoadTutorialItems.OnNext(command);
		}

        #endregion

    }
}

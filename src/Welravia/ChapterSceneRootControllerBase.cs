/*
 * Controller that creates and tracks chapter scene root view models. Create and Initialize add
 * each new view model to an injected view model manager, and DisposingViewModel removes it again.
 * ChapterSceneRootViewModels reads that manager back, so it lists only view models that are
 * currently alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using UniRx;

namespace Welravia {
    public class ChapterSceneRootControllerBase : Controller {
        
        
        private IViewModelManager _ChapterSceneRootViewModelManager;
        
        public ChapterSceneRootControllerBase() {
        }

        /// <summary>
        /// The container injects this under the name "ChapterSceneRoot". It must be set before any
        /// view model is initialized or disposed.
        /// </summary>
        [Inject("ChapterSceneRoot")]
        public IViewModelManager ChapterSceneRootViewModelManager {
            get {
                return _ChapterSceneRootViewModelManager;
            }
            set {
                _ChapterSceneRootViewModelManager = value;
            }
        }
        
        /// <summary>
        /// Filters the manager's contents to the concrete view model type.
        /// </summary>
        public IEnumerable<ChapterSceneRootViewModel> ChapterSceneRootViewModels {
            get {
                return ChapterSceneRootViewModelManager.OfType<ChapterSceneRootViewModel>();
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        /// <summary>
        /// Casts to ChapterSceneRootViewModel. Any other view model type passed in throws at the
        /// cast.
        /// </summary>
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            InitializeChapterSceneRoot(((ChapterSceneRootViewModel)(viewModel)));
        }
        
        /// <summary>
        /// A new GUID string becomes the identifier, so every call creates a distinct view model.
        /// </summary>
        public virtual ChapterSceneRootViewModel CreateChapterSceneRoot() {
            return ((ChapterSceneRootViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new ChapterSceneRootViewModel(EventAggregator);
        }
        
        public virtual void InitializeChapterSceneRoot(ChapterSceneRootViewModel viewModel) {
            ChapterSceneRootViewModelManager.Add(viewModel);
        }

        /// <summary>
        /// The base disposal runs first, then the view model leaves the manager so the enumeration
        /// stops returning it.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel) {

            base.DisposingViewModel(viewModel);

            ChapterSceneRootViewModelManager.Remove(viewModel);
        }
    }
}

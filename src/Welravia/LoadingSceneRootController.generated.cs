/*
 * Keeps every LoadingSceneRootViewModel in an injected manager. Initialize casts each incoming
 * view model and InitializeLoadingSceneRoot adds it, and DisposingViewModel takes it back out, so
 * LoadingSceneRootViewModels enumerates only live instances. CreateLoadingSceneRoot names each new
 * instance with a fresh GUID, and CreateEmpty builds a bare one on the controller's
 * EventAggregator. Until the container injects the manager under "LoadingSceneRoot", every member
 * that touches it fails on null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.IOC;

using uFrame.MVVM.ViewModels;
using UniRx;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Controller for the LoadingSceneRootViewModel ViewModels.
    /// </summary>
    public partial class LoadingSceneRootControllerBase : BaseLoadingSceneRootController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager _LoadingSceneRootViewModelManager;
        [uFrame.IOC.Inject(@"LoadingSceneRoot")]
        public uFrame.MVVM.ViewModels.IViewModelManager LoadingSceneRootViewModelManager
        {
            get
            {
                return _LoadingSceneRootViewModelManager;
            }
            set
            {
                _LoadingSceneRootViewModelManager = value;
            }
        }
        /// <summary>
        /// Gets all view models for the current Controller.
        /// </summary>
        public IEnumerable<LoadingSceneRootViewModel> LoadingSceneRootViewModels
        {
            get
            {
                // OfType passes over entries of other types rather than throwing.
                return LoadingSceneRootViewModelManager.OfType<LoadingSceneRootViewModel>();
            }
        }
        /// <summary>
        /// Called as soon as the Controller is Constructed.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
        }
        /// <summary>
        /// Called after The ViewModel has Constructed and had inputs injected.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);

            // Throws InvalidCastException if the view model is of any other type.
            InitializeLoadingSceneRoot(((LoadingSceneRootViewModel)(viewModel)));
        }
        /// <summary>
        /// Creates or Loads a LoadingSceneRootViewModel
        /// </summary>
        /// <returns></returns>
        public virtual LoadingSceneRootViewModel CreateLoadingSceneRoot()
        {
            // A fresh GUID string per call keeps identifiers distinct.
            return ((LoadingSceneRootViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        /// <summary>
        /// InitializeLoadingSceneRoot the specified ViewModel.
        /// </summary>
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new LoadingSceneRootViewModel(EventAggregator);
        }
        public virtual void InitializeLoadingSceneRoot(LoadingSceneRootViewModel viewModel)
        {
            LoadingSceneRootViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Mirrors the Add in InitializeLoadingSceneRoot, so disposed instances stop appearing
            // in LoadingSceneRootViewModels.
            LoadingSceneRootViewModelManager.Remove(viewModel);
        }
    }
}

/*
 * Tracks every EndingViewModel through one shared manager. Initialize casts the incoming view
 * model and InitializeEnding adds it, while DisposingViewModel removes it, so EndingViewModels
 * lists only view models that are initialized and not yet disposed. CreateEnding and CreateEmpty
 * produce instances bound to this controller's EventAggregator. The manager and the LevelManager
 * view model both arrive by injection, under the keys "Ending" and "LevelManager", and stay null
 * until the container fills them.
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
    /// Controller for the EndingViewModel ViewModels.
    /// </summary>
    public partial class EndingControllerBase : uFrame.MVVM.Controller
    {
        private uFrame.MVVM.ViewModels.IViewModelManager _EndingViewModelManager;
        /// <summary>
        /// Every manager access below goes through this property, so using those members before
        /// injection fails on a null manager.
        /// </summary>
        [uFrame.IOC.Inject(@"Ending")]
        public uFrame.MVVM.ViewModels.IViewModelManager EndingViewModelManager
        {
            get
            {
                return _EndingViewModelManager;
            }
            set
            {
                _EndingViewModelManager = value;
            }
        }
        private LevelManagerViewModel _LevelManager;
        [uFrame.IOC.Inject(@"LevelManager")]
        public LevelManagerViewModel LevelManager
        {
            get
            {
                return _LevelManager;
            }
            set
            {
                _LevelManager = value;
            }
        }
        /// <summary>
        /// Gets all view models for the current Controller.
        /// </summary>
        public IEnumerable<EndingViewModel> EndingViewModels
        {
            get
            {
                // OfType skips any manager entry that is not an EndingViewModel instead of
                // throwing.
                return EndingViewModelManager.OfType<EndingViewModel>();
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

            // The cast throws InvalidCastException if this controller is handed any other view
            // model type.
            InitializeEnding(((EndingViewModel)(viewModel)));
        }
        /// <summary>
        /// Creates or Loads a EndingViewModel
        /// </summary>
        /// <returns></returns>
        public virtual EndingViewModel CreateEnding()
        {
            // Each call passes a new GUID string, so every created view model gets its own
            // identifier.
            return ((EndingViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        /// <summary>
        /// InitializeEnding the specified ViewModel.
        /// </summary>
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new EndingViewModel(EventAggregator);
        }
        public virtual void InitializeEnding(EndingViewModel viewModel)
        {
            EndingViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Pairs with the Add in InitializeEnding, so disposed view models drop out of
            // EndingViewModels.
            EndingViewModelManager.Remove(viewModel);
        }
    }
}

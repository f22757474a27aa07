/*
 * Keeps every LevelManagerViewModel in an injected manager. Initialize casts the view model and
 * InitializeLevelManager adds it, while DisposingViewModel removes it, so LevelManagerViewModels
 * lists only live instances. New instances come from CreateLevelManager, which names each one with
 * a fresh GUID, and from CreateEmpty, which ties them to the controller's EventAggregator. The
 * manager stays null until the container injects it under "LevelManager".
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
    /// Controller for the LevelManagerViewModel ViewModels.
    /// </summary>
    public partial class LevelManagerControllerBase : BaseLevelManagerController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager _LevelManagerViewModelManager;
        [uFrame.IOC.Inject(@"LevelManager")]
        public uFrame.MVVM.ViewModels.IViewModelManager LevelManagerViewModelManager
        {
            get
            {
                return _LevelManagerViewModelManager;
            }
            set
            {
                _LevelManagerViewModelManager = value;
            }
        }
        /// <summary>
        /// Gets all view models for the current Controller.
        /// </summary>
        public IEnumerable<LevelManagerViewModel> LevelManagerViewModels
        {
            get
            {
                // OfType skips entries of other types instead of failing a cast.
                return LevelManagerViewModelManager.OfType<LevelManagerViewModel>();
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

            // Any view model that is not a LevelManagerViewModel makes this cast throw
            // InvalidCastException.
            InitializeLevelManager(((LevelManagerViewModel)(viewModel)));
        }
        /// <summary>
        /// Creates or Loads a LevelManagerViewModel
        /// </summary>
        /// <returns></returns>
        public virtual LevelManagerViewModel CreateLevelManager()
        {
            // Each call passes a new GUID string, so no two created instances share an identifier.
            return ((LevelManagerViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        /// <summary>
        /// InitializeLevelManager the specified ViewModel.
        /// </summary>
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new LevelManagerViewModel(EventAggregator);
        }
        public virtual void InitializeLevelManager(LevelManagerViewModel viewModel)
        {
            // Paired with the Remove in DisposingViewModel. An override that skips this base call
            // leaves the view model out of LevelManagerViewModels.
            LevelManagerViewModelManager.Add(viewModel);
        }
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            LevelManagerViewModelManager.Remove(viewModel);
        }
    }
}

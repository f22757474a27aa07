/*
 * Manages LondonJournalItemViewModel instances. CreateEmpty builds each view model with the
 * controller's event aggregator, Initialize registers it in an injected view model manager, and
 * DisposingViewModel removes it again. The manager and the CloudServiceUI view model are set by
 * injection under the keys "LondonJournalItem" and "CloudServiceUI", so both stay null until
 * injection has run. LondonJournalItemViewModels therefore lists only view models that have been
 * initialized and not yet disposed.
 */
using System.Collections.Generic;
using System.Linq;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using uFrame;
using uFrame.Kernel;
using uFrame.Json;
using uFrame.MVVM;
using uFrame.Serialization;

namespace Welravia
{
    /// <summary>
    /// This class contains all of the members that were defined in the Unity Editor
    /// This class will be regenerated so do not place any custom code here! 
    /// To extend this class use Assets/Welravia/UI/Ojects Control/LondonJournalItem.cs
    /// </summary>
    public class LondonJournalItemControllerBase : uFrame.MVVM.Controller
    {
        public LondonJournalItemControllerBase()
        {
        }
        private IViewModelManager _LondonJournalItemViewModelManager;

        private CloudServiceUIViewModel _CloudServiceUI;

        [Inject("LondonJournalItem")]
        public IViewModelManager LondonJournalItemViewModelManager
        {
            get
            {
                return _LondonJournalItemViewModelManager;
            }
            set
            {
                _LondonJournalItemViewModelManager = value;
            }
        }

        [Inject("CloudServiceUI")]
        public CloudServiceUIViewModel CloudServiceUI
        {
            get
            {
                return _CloudServiceUI;
            }
            set
            {
                _CloudServiceUI = value;
            }
        }

        /// <summary>
        /// This is used to access the LondonJournalItemViewModel view models that have been resolved.
        /// </summary>
        public IEnumerable<LondonJournalItemViewModel> LondonJournalItemViewModels
        {
            get
            {
                // OfType filters lazily, so each enumeration reflects the manager's current
                // contents and skips entries of other types.
                return LondonJournalItemViewModelManager.OfType<LondonJournalItemViewModel>();
            }
        }

        public override void Setup()
        {
           
            base.Setup();
           
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException if a view model of any other type is passed to
            // this controller.
            InitializeLondonJournalItem((LondonJournalItemViewModel)viewModel);
        }

        public virtual LondonJournalItemViewModel CreateLondonJournalItem()
        {
            // Passes a freshly generated GUID string to Create, so each call uses a new
            // identifier.
            return (LondonJournalItemViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override ViewModel CreateEmpty()
        {
            
            return new LondonJournalItemViewModel(EventAggregator);
        }

        public virtual void InitializeLondonJournalItem(LondonJournalItemViewModel viewModel)            
        {
            // Registration happens only here, so a view model that never goes through Initialize
            // is never listed in LondonJournalItemViewModels.
            LondonJournalItemViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // The base disposal runs first; the view model leaves the manager only after it.
            LondonJournalItemViewModelManager.Remove(viewModel);
        }
    }
}

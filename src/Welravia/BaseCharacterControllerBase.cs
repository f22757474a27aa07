/*
 * Manages BaseCharacterViewModel instances on top of BaseObjectController. It creates these models
 * and keeps an injected view-model manager in step with their lifetime. Initialize runs the base
 * initialization first and then registers the model with the manager. DisposingViewModel runs the
 * base teardown first and then removes the model, so the manager lists each model this controller
 * initialized until it is disposed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.Serialization;
using uFrame.MVVM.ViewModels;




namespace Welravia
{
    public class BaseCharacterControllerBase : BaseObjectController
    {
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseCharacterViewModelManager;

		/// <summary>
		/// The container fills this by the name "BaseCharacter", so it stays null until injection
		/// has run, and every member that reads it depends on that.
		/// </summary>
		[uFrame.IOC.Inject(@"BaseCharacter")]
	    public uFrame.MVVM.ViewModels.IViewModelManager BaseCharacterViewModelManager
	    {
	        get { return _BaseCharacterViewModelManager;}
	        set { _BaseCharacterViewModelManager = value; }
	    }

        public System.Collections.Generic.IEnumerable<BaseCharacterViewModel> BaseCharacterViewModels
        {
            // Lazy filter: each enumeration reads the manager again and skips entries that are not
            // BaseCharacterViewModel.
            get { return BaseCharacterViewModelManager.OfType<BaseCharacterViewModel>(); }
        }

        public override void Setup() { base.Setup();  }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException when a view model of another type is passed in.
            InitializeBaseCharacter((BaseCharacterViewModel)viewModel);
        }

        public virtual BaseCharacterViewModel CreateBaseCharacter()
        {
            // A new GUID string is the identifier, so each call produces a distinct model, and the
            // cast fails at runtime if Create returns another type.
            return (BaseCharacterViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new BaseCharacterViewModel(EventAggregator);
        }

        public virtual void InitializeBaseCharacter(BaseCharacterViewModel viewModel)
        {
            // Registration happens only here, so a model created without passing through
            // Initialize is not listed by BaseCharacterViewModels.
            BaseCharacterViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal comes after base teardown, so the base method still runs while the model is
            // registered.
            BaseCharacterViewModelManager.Remove(viewModel);
        }
    }
}

/*
 * Root controller for BaseObjectViewModel, built directly on uFrame's Controller. It tracks models
 * in a manager injected under "BaseObject" and wires each model's SetupObject command to this
 * controller. Initialize runs the base initialization, attaches the command action and then
 * registers the model. Executing the command calls SetupObjectHandler, which unpacks the sender
 * and argument and calls the empty, overridable SetupObject.
 */
using uFrame.Kernel;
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
    public class BaseObjectControllerBase : uFrame.MVVM.Controller
    {
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseObjectViewModelManager;

		/// <summary>
		/// This is null until injection by the name "BaseObject"; InitializeBaseObject and
		/// DisposingViewModel call it without a check.
		/// </summary>
		[uFrame.IOC.Inject(@"BaseObject")]
	    public uFrame.MVVM.ViewModels.IViewModelManager BaseObjectViewModelManager
	    {
	        get { return _BaseObjectViewModelManager;}
	        set { _BaseObjectViewModelManager = value; }
	    }

        public System.Collections.Generic.IEnumerable<BaseObjectViewModel> BaseObjectViewModels
        {
            // Re-filters the manager on each enumeration, keeping only BaseObjectViewModel
            // entries.
            get { return BaseObjectViewModelManager.OfType<BaseObjectViewModel>(); }
        }

        public override void Setup() { base.Setup();  }

        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast throws if the model is not a BaseObjectViewModel.
            InitializeBaseObject((BaseObjectViewModel)viewModel);
        }

        public virtual BaseObjectViewModel CreateBaseObject()
        {
            // A fresh GUID string becomes the identifier of each new model.
            return (BaseObjectViewModel)Create(System.Guid.NewGuid().ToString());
        }

        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new BaseObjectViewModel(EventAggregator);
        }

        public virtual void InitializeBaseObject(BaseObjectViewModel viewModel)
        {
            // The command action is attached before registration; without it, executing
            // SetupObject on the model would not reach this controller.
            viewModel.SetupObject.Action = new System.Action<SetupObjectCommand>(SetupObjectHandler);
            BaseObjectViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Base teardown first, then removal from the manager.
            BaseObjectViewModelManager.Remove(viewModel);
        }

        public virtual void SetupObjectHandler(SetupObjectCommand command)
        {
            // A sender that is not a BaseObjectViewModel arrives here as null, because 'as'
            // returns null instead of throwing.
            SetupObject(command.Sender as BaseObjectViewModel, command.Argument);
        }

        /// <summary>
        /// Empty by default, so the command does nothing until a subclass overrides this method to
        /// use the GameObject argument.
        /// </summary>
        public virtual void SetupObject(BaseObjectViewModel viewModel, UnityEngine.GameObject arg)
        {
        }
    }
}

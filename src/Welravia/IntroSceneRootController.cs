/*
 * Controller for intro scene root view models, built on the popup UI controller. It creates view
 * models with a fresh GUID as identifier. It adds each initialized model to an injected view model
 * manager and removes it again when the model is disposed, so the manager holds the live intro
 * scene roots. The derived IntroSceneRootController is the type the system loader registers, and
 * it can extend initialization.
 */
using System;
using System.Collections;
using Welravia;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using uFrame.MVVM;
using UniRx;
using UnityEngine;

namespace Welravia
{
public class IntroSceneRootControllerBase : BasePopupUIController
{
    private uFrame.MVVM.ViewModels.IViewModelManager _IntroSceneRootViewModelManager;

    public IntroSceneRootControllerBase()
    {
    }

    /// <summary>
    /// Resolved by the name "IntroSceneRoot"; it must be injected before any model is initialized
    /// or disposed.
    /// </summary>
    [uFrame.IOC.Inject("IntroSceneRoot")]
    public uFrame.MVVM.ViewModels.IViewModelManager IntroSceneRootViewModelManager
    {
        get
        {
            return this._IntroSceneRootViewModelManager;
        }
        set
        {
            this._IntroSceneRootViewModelManager = value;
        }
    }

    public System.Collections.Generic.IEnumerable<IntroSceneRootViewModel> IntroSceneRootViewModels
    {
        get
        {
            // Filters the manager's contents down to IntroSceneRootViewModel instances and skips
            // anything of another type.
            return ((System.Collections.Generic.IEnumerable<IntroSceneRootViewModel>)(System.Linq.Enumerable.OfType<IntroSceneRootViewModel>(this.IntroSceneRootViewModelManager)));
        }
    }

    public override void Setup()
    {
        base.Setup();
    }

    public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
    {
        base.Initialize(viewModel);
        this.InitializeIntroSceneRoot(((IntroSceneRootViewModel)(viewModel)));
    }

    public virtual IntroSceneRootViewModel CreateIntroSceneRoot()
    {
        // Each call uses a new GUID string as the identifier, so created models get distinct
        // identifiers.
        return ((IntroSceneRootViewModel)(this.Create(System.Guid.NewGuid().ToString())));
    }

    public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
    {
        return new IntroSceneRootViewModel(EventAggregator);
    }

    public virtual void InitializeIntroSceneRoot(IntroSceneRootViewModel viewModel)
    {
        IntroSceneRootViewModelManager.Add(viewModel);
    }

    public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
    {
        base.DisposingViewModel(viewModel);
        IntroSceneRootViewModelManager.Remove(viewModel);
    }
}

public class IntroSceneRootController : IntroSceneRootControllerBase
{
    public IntroSceneRootController()
    {
    }

    public override void InitializeIntroSceneRoot(IntroSceneRootViewModel viewModel)
    {
        base.InitializeIntroSceneRoot(viewModel);
    }
}
}

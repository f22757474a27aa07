namespace Welravia
{
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using uFrame.MVVM;
    
    
    public partial class BaseInteractableItemController : BaseInteractableItemControllerBase
    {
        
    }
}

/*
 * Marks item view models as items after the inherited setup for the view model and its game object
 * has run.
 */
namespace Welravia
{
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using uFrame.MVVM;
    
    
    public partial class BaseItemController : BaseItemControllerBase
    {
        public override void SetupObject(BaseObjectViewModel baseObject, GameObject go)
        {
            base.SetupObject(baseObject, go);
            baseObject.ObjectType = ObjectType.Item;
        }    
    }
}

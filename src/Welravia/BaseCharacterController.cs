/*
 * Tags character view models during object setup: the base setup runs first, then the view model
 * is marked as a character and given its minimum move distance.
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
    
    
	public partial class BaseCharacterController : BaseCharacterControllerBase
    {
        /// <summary>
        /// Filled by the container under the name GameManager.
        /// </summary>
        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel GameManager { get; set; }
        public override void SetupObject(BaseObjectViewModel baseObject, GameObject go)
        {
            base.SetupObject(baseObject, go);
            Debug.Log("SetupObject", go.gameObject);
            BaseCharacterViewModel vm = baseObject as BaseCharacterViewModel;
            vm.ObjectType = ObjectType.Character;
            vm.MinMoveDistance = 0.35f;
        }    
    }
}

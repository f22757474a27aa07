/*
 * Service whose setup does nothing beyond the base system service setup.
 */
using UniRx;
using uFrame.Kernel;
using UnityEngine;


namespace Welravia
{
    public class BaseDialogueScriptServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup () {
            base.Setup ();
        }
    }
}

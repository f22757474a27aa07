/*
 * Service whose setup only runs the base system service setup.
 */
using UniRx;
using uFrame.Kernel;
using UnityEngine;

namespace Welravia
{
    public class QuestServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup () {
            base.Setup ();
        }

    }
}

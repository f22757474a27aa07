/*
 * System service whose setup only runs the base setup.
 */
using uFrame.Kernel;

namespace Welravia
{
    public class PatchServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
        }
    }
}

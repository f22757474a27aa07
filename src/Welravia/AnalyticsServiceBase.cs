/*
 * A uFrame system service whose Setup override only runs the base service setup.
 */
using uFrame.Kernel;

namespace Welravia
{
    public class AnalyticsServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
        }
    }
}

using System.Collections.Generic;
using uFrame.Kernel;
using UniRx;

namespace Welravia.Tests
{
    static class ScriptTestUtil
    {
        // Every message of type T published on the kernel's event aggregator from now on.
        public static List<T> Capture<T>()
        {
            var list = new List<T>();
            uFrameKernel.EventAggregator.GetEvent<T>().Subscribe(e => list.Add(e));
            return list;
        }
    }
}

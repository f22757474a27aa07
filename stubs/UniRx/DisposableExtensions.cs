// Stand-in for the DisposeWith extension uFrame adds to its UniRx: ties a subscription's life to a uFrame disposable
// container (component, view model, controller, sequencer command), which disposes it when it ends.
using System;
using uFrame.Kernel;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static IDisposable DisposeWith(this IDisposable disposable, IDisposableContainer container)
        {
            container.Disposer.Add(disposable);
            return disposable;
        }
    }
}

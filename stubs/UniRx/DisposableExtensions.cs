// Stand-in for the DisposeWith extension uFrame adds to its UniRx: ties a subscription's life to a uFrame disposable
// container (component, view model, controller, sequencer command), which disposes it when it ends; and for UniRx's
// AddTo, which ties it to a GameObject's destroy.
using System;
using uFrame.Kernel;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static IDisposable DisposeWith(this IDisposable disposable, IDisposableContainer container)
        {
            container.Disposer.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            ObservableTriggerExtensions.GetOrAdd<ObservableDestroyTrigger>(gameObject).AddDisposableOnDestroy(disposable);
            return disposable;
        }
    }
}

// Stand-in for uFrame.Kernel's uFrameComponent and IDisposableContainer: a MonoBehaviour that, on Start,
// waits for the kernel, is injected from the container and gets KernelLoaded(); it publishes and subscribes through the
// kernel's event aggregator and disposes what was DisposeWith'ed to it when destroyed. (uFrame's DisposeWith lives in
// its UniRx copy, stubs/UniRx/DisposableExtensions.cs.)
using System;
using System.Collections;
using UniRx;
using UnityEngine;

namespace uFrame.Kernel
{
    public interface IDisposableContainer
    {
        CompositeDisposable Disposer { get; set; }
    }

    public class uFrameComponent : MonoBehaviour, IDisposableContainer
    {
        CompositeDisposable _disposer;

        public CompositeDisposable Disposer
        {
            get { return _disposer ?? (_disposer = new CompositeDisposable()); }
            set { _disposer = value; }
        }

        protected IEventAggregator EventAggregator { get { return uFrameKernel.EventAggregator; } }

        public IObservable<TEvent> OnEvent<TEvent>() { return EventAggregator.GetEvent<TEvent>(); }

        public void Publish<TEvent>(TEvent eventMessage) { EventAggregator.Publish(eventMessage); }
        public void Publish<TEvent>() where TEvent : new() { EventAggregator.Publish(new TEvent()); }

        protected virtual void Start() { StartCoroutine(WaitForKernel()); }

        IEnumerator WaitForKernel()
        {
            while (!uFrameKernel.IsKernelLoaded) yield return null;
            uFrameKernel.Container.Inject(this);
            KernelLoaded();
        }

        /// Runs once the kernel has booted (at once when it already has).
        public virtual void KernelLoaded() { }

        protected virtual void OnDestroy()
        {
            if (_disposer != null) _disposer.Dispose();
        }
    }
}

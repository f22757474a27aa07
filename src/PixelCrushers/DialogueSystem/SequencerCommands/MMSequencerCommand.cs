/*
 * Sequencer command base that forwards event subscription and publishing to the uFrame kernel's
 * event aggregator. It also owns a lazily created CompositeDisposable, which is disposed when the
 * component is destroyed.
 */
using System;

using PixelCrushers.DialogueSystem;
using uFrame.Kernel;

using UnityEngine;
using UniRx;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class MMSequencerCommand : SequencerCommand, IDisposableContainer
    {
        protected CompositeDisposable _disposer;

        CompositeDisposable IDisposableContainer.Disposer
        {
            // Created on first access through the interface; OnDestroy skips disposal when it was
            // never created.
            get { return _disposer ?? (_disposer = new CompositeDisposable()); }
            set { _disposer = value; }
        }

        protected virtual void OnDestroy()
        {
            if (_disposer != null)
            {
                _disposer.Dispose();
            }
        }

        protected IEventAggregator EventAggregator
        {
            get
            {
                // Read on every call, so each OnEvent and Publish uses the kernel's current
                // aggregator.
                return uFrameKernel.EventAggregator;
            }
        }

        public IObservable<TEvent> OnEvent<TEvent>()
        {
            return EventAggregator.GetEvent<TEvent>();
        }

        public void Publish<TEvent>(TEvent eventMessage)
        {
            EventAggregator.Publish<TEvent>(eventMessage);
        }
    }
}

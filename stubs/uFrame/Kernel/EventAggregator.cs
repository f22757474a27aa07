// Stand-in for uFrame.Kernel's event aggregator: one stream per event type; Publish reaches the OnEvent/GetEvent
// subscribers of the published object's type (structs and classes alike).
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace uFrame.Kernel
{
    public interface IEventAggregator
    {
        IObservable<TEvent> GetEvent<TEvent>();
        void Publish<TEvent>(TEvent evt);
    }

    public class EventAggregator : IEventAggregator
    {
        interface IEventManager { void Publish(object evt); }

        sealed class EventManager<T> : IEventManager
        {
            public readonly Subject<T> Subject = new Subject<T>();
            public void Publish(object evt) { Subject.OnNext((T)evt); }
        }

        readonly Dictionary<Type, IEventManager> managers = new Dictionary<Type, IEventManager>();

        public IObservable<TEvent> GetEvent<TEvent>()
        {
            IEventManager m;
            if (!managers.TryGetValue(typeof(TEvent), out m)) managers[typeof(TEvent)] = m = new EventManager<TEvent>();
            return ((EventManager<TEvent>)m).Subject;
        }

        public void Publish<TEvent>(TEvent evt)
        {
            var type = (object)evt == null ? typeof(TEvent) : evt.GetType();
            IEventManager m;
            if (managers.TryGetValue(type, out m)) m.Publish(evt);
        }
    }
}

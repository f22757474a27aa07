// Stand-in for uFrame.MVVM.ViewModels: ViewModel (built with the event aggregator, Bind() makes its properties and
// command signals), P<T> observable properties (every set notifies; ToComputed recomputes from dependents),
// ModelCollection<T>, Signal<TCommand> (OnNext stamps the sender, runs the controller's Action, then notifies
// subscribers), ViewModelCommand and the property/command descriptions view models list.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;
using UniRx;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM;

namespace uFrame.MVVM.ViewModels
{
    public abstract class ViewModel : IDisposableContainer, IDisposable
    {
        CompositeDisposable _disposer;
        internal bool initialized;
        internal Controller controller;

        protected ViewModel() { Bind(); }

        protected ViewModel(IEventAggregator aggregator)
        {
            Aggregator = aggregator;
            Bind();
        }

        public IEventAggregator Aggregator { get; set; }
        public string Identifier { get; set; }

        public CompositeDisposable Disposer
        {
            get { return _disposer ?? (_disposer = new CompositeDisposable()); }
            set { _disposer = value; }
        }

        /// Makes the properties, collections and command signals (the generated bases override it).
        public virtual void Bind() { }
        public virtual void Read(ISerializerStream stream) { }
        public virtual void Write(ISerializerStream stream) { }
        protected virtual void FillCommands(List<ViewModelCommandInfo> list) { }
        /// Runs a command through this view model's signal of the command's type (its controller's handler).
        public void Execute<TCommand>(TCommand command)
        {
            var list = new List<ViewModelCommandInfo>();
            FillCommands(list);
            foreach (var info in list)
            {
                var signal = info.Signal as Signal<TCommand>;
                if (signal != null) { signal.OnNext(command); return; }
            }
        }
        protected virtual void FillProperties(List<ViewModelPropertyInfo> list) { }


        /// Lets the controller that initialised it drop it, then disposes what was tied to it.
        public virtual void Dispose()
        {
            var c = controller;
            controller = null;
            if (c != null) c.DisposingViewModel(this);
            if (_disposer != null) _disposer.Dispose();
        }

        public override string ToString() { return GetType().Name + (Identifier != null ? " " + Identifier : ""); }
    }

    public interface IObservableProperty
    {
        object ObjectValue { get; set; }
        string PropertyName { get; }
        Type ValueType { get; }
        IDisposable SubscribeInternal(Action<object> propertyChanged);
    }

    public class P<T> : IObservableProperty, IObservable<T>
    {
        readonly Subject<T> changed = new Subject<T>();
        T value;

        public P(ViewModel owner, string propertyName) { Owner = owner; PropertyName = propertyName; }

        public ViewModel Owner { get; set; }
        public string PropertyName { get; set; }
        public Type ValueType { get { return typeof(T); } }
        public object LastValue { get; private set; }

        public T Value
        {
            get { return value; }
            set
            {
                LastValue = this.value;
                this.value = value;
                changed.OnNext(value);
            }
        }

        public object ObjectValue { get { return Value; } set { Value = (T)value; } }

        public IDisposable Subscribe(IObserver<T> observer) { return changed.Subscribe(observer); }
        public IDisposable SubscribeInternal(Action<object> propertyChanged) { return changed.Subscribe(v => propertyChanged(v)); }

        /// Keeps Value equal to compute() whenever one of the dependents changes (and now).
        public IDisposable ToComputed(Func<T> compute, params IObservableProperty[] dependents)
        {
            var subscriptions = new CompositeDisposable();
            foreach (var d in dependents) subscriptions.Add(d.SubscribeInternal(_ => Value = compute()));
            Value = compute();
            return subscriptions;
        }

        public override string ToString() { return value == null ? "" : value.ToString(); }
    }

    public class ModelCollection<T> : ObservableCollection<T>
    {
        public ModelCollection(ViewModel owner, string propertyName) { Owner = owner; PropertyName = propertyName; }

        public ViewModel Owner { get; set; }
        public string PropertyName { get; set; }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items) Add(item);
        }
    }

    public class ViewModelCommand
    {
        public ViewModel Sender { get; set; }
    }

    public class Signal<TCommand> : IObservable<TCommand>
    {
        readonly Subject<TCommand> executed = new Subject<TCommand>();

        public Signal(ViewModel viewModel) { ViewModel = viewModel; }

        public ViewModel ViewModel { get; private set; }
        /// The controller's handler, set when the controller initialises the view model.
        public Action<TCommand> Action { get; set; }

        public void OnNext(TCommand command)
        {
            var c = (object)command as ViewModelCommand;
            if (c != null && c.Sender == null) c.Sender = ViewModel;
            if (Action != null) Action(command);
            executed.OnNext(command);
        }

        public IDisposable Subscribe(IObserver<TCommand> observer) { return executed.Subscribe(observer); }
    }

    public class ViewModelPropertyInfo
    {
        public ViewModelPropertyInfo(object property, bool isElementProperty, bool isCollectionProperty, bool isEnum, bool isComputed = false)
        {
            Property = property;
            IsElementProperty = isElementProperty;
            IsCollectionProperty = isCollectionProperty;
            IsEnum = isEnum;
            IsComputed = isComputed;
        }

        public object Property { get; private set; }
        public bool IsElementProperty { get; private set; }
        public bool IsCollectionProperty { get; private set; }
        public bool IsEnum { get; private set; }
        public bool IsComputed { get; private set; }
    }

    public class ViewModelCommandInfo
    {
        public ViewModelCommandInfo(string name, object signal) { Name = name; Signal = signal; }
        public string Name { get; private set; }
        public object Signal { get; private set; }
        public Type ParameterType { get; set; }
    }

    public interface IViewModelManager : IEnumerable<ViewModel>
    {
        void Add(ViewModel viewModel);
        void Remove(ViewModel viewModel);
        IEnumerable<T> OfType<T>();
    }

    public class ViewModelManager<TViewModel> : IViewModelManager where TViewModel : ViewModel
    {
        readonly List<ViewModel> viewModels = new List<ViewModel>();

        public void Add(ViewModel viewModel) { if (!viewModels.Contains(viewModel)) viewModels.Add(viewModel); }
        public void Remove(ViewModel viewModel) { viewModels.Remove(viewModel); }
        public IEnumerable<T> OfType<T>() { return System.Linq.Enumerable.OfType<T>(viewModels); }
        public IEnumerator<ViewModel> GetEnumerator() { return viewModels.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

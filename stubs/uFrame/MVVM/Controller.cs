// Stand-in for uFrame.MVVM.Controller, MVVMKernelExtensions and IJSonSerializable: controllers are made and injected by
// the container, set up by the kernel, create their view models (Create/CreateEmpty) and initialise them (wiring the
// command signals); the extensions find the controller of a view-model type (XViewModel -> XController, else the
// nearest base view model's controller) and make view models.
using System;
using UniRx;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;

namespace uFrame.MVVM
{
    public interface IJSonSerializable
    {
        string Serialize();
        void Deserialize(string json);
    }

    public abstract class Controller : ISystemService, IDisposableContainer
    {
        IEventAggregator _eventAggregator;
        IUFrameContainer _container;
        CompositeDisposable _disposer;

        [Inject] public IEventAggregator EventAggregator
        {
            get { return _eventAggregator ?? uFrameKernel.EventAggregator; }
            set { _eventAggregator = value; }
        }

        [Inject] public IUFrameContainer Container
        {
            get { return _container ?? uFrameKernel.Container; }
            set { _container = value; }
        }

        public CompositeDisposable Disposer
        {
            get { return _disposer ?? (_disposer = new CompositeDisposable()); }
            set { _disposer = value; }
        }

        public virtual void Setup() { }
        public virtual void Loaded() { }

        /// The generated bases point the view model's command signals at their handlers and add it to their manager.
        public virtual void Initialize(ViewModel viewModel)
        {
            viewModel.initialized = true;
            viewModel.controller = this;
        }

        public virtual ViewModel CreateEmpty() { return null; }

        /// A new view model with that identifier, initialised by this controller.
        public ViewModel Create(string identifier)
        {
            var vm = CreateEmpty();
            vm.Identifier = identifier;
            Initialize(vm);
            return vm;
        }

        public virtual void DisposingViewModel(ViewModel viewModel) { }

        public IObservable<TEvent> OnEvent<TEvent>() { return EventAggregator.GetEvent<TEvent>(); }
        public void Publish<TEvent>(TEvent eventMessage) { EventAggregator.Publish(eventMessage); }
    }

    public static class MVVMKernelExtensions
    {
        /// "AchievementUIViewModel" -> "AchievementUI": the name view-model managers and controllers go by.
        public static string ViewModelName(Type viewModelType)
        {
            var n = viewModelType.Name;
            return n.EndsWith("ViewModel") ? n.Substring(0, n.Length - "ViewModel".Length) : n;
        }

        public static Controller ControllerFor(Type viewModelType)
        {
            for (var t = viewModelType; t != null && t != typeof(ViewModel) && t != typeof(object); t = t.BaseType)
            {
                var c = uFrameKernel.Container.Resolve(typeof(Controller), ViewModelName(t) + "Controller") as Controller;
                if (c != null) return c;
            }
            return null;
        }

        public static ViewModel CreateViewModel(Type viewModelType, string identifier, IEventAggregator aggregator)
        {
            var vm = (ViewModel)Activator.CreateInstance(viewModelType, aggregator);
            vm.Identifier = identifier;
            return vm;
        }

        /// Lets the view model's controller initialise it, once.
        public static void InitializeViewModel(ViewModel viewModel)
        {
            if (viewModel == null || viewModel.initialized) return;
            var c = ControllerFor(viewModel.GetType());
            if (c != null) c.Initialize(viewModel);
        }

        public static IDisposable DisposeWith(this IDisposable disposable, ViewModel viewModel)
        {
            viewModel.Disposer.Add(disposable);
            return disposable;
        }
    }
}

// Stand-in for uFrame.MVVM.Views (ViewBase, ViewComponent) and uFrame.MVVM.Services.ViewService: a view waits for the
// kernel, fetches its view model (the one registered under its identifier, else a new one from the view-model type's
// controller, given the view's inspector values by InitializeViewModel), then PreBind/Bind/AfterBind; its view
// components get Bind(view). Bindings are undone and a view model the view made is disposed when the view is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace uFrame.MVVM.Views
{
    public abstract class ViewBase : uFrameComponent, IBindable
    {
        [SerializeField] string _id;
        readonly List<IDisposable> bindings = new List<IDisposable>();
        internal bool ownsViewModel;

        /// The identifier the view model is registered under (null: the view gets a view model of its own).
        public virtual string DefaultIdentifier { get { return null; } }
        public string Identifier { get { return string.IsNullOrEmpty(_id) ? DefaultIdentifier : _id; } }
        public virtual Type ViewModelType { get { return typeof(ViewModel); } }
        public ViewModel ViewModelObject { get; set; }
        public bool IsBound { get; private set; }

        /// The uFrame Scene this view belongs to (up its parents, else among its Unity scene's roots).
        public Scene ParentScene
        {
            get
            {
                var s = GetComponentInParent<Scene>();
                if (s != null) return s;
                foreach (var root in gameObject.scene.GetRootGameObjects())
                {
                    s = root.GetComponentInChildren<Scene>(true);
                    if (s != null) return s;
                }
                return null;
            }
        }

        protected virtual void InitializeViewModel(ViewModel model) { }
        internal void InitializeViewModelInternal(ViewModel model) { InitializeViewModel(model); }

        public IDisposable AddBinding(IDisposable binding) { bindings.Add(binding); return binding; }
        public IDisposable BindButtonToHandler(UnityEngine.UI.Button button, Action onClick) { return UGUIExtensions.BindButtonToHandler(this, button, onClick); }
        public IDisposable BindToggleToHandler(UnityEngine.UI.Toggle toggle, Action<bool> changed) { return UGUIExtensions.BindToggleToHandler(this, toggle, changed); }

        public override void KernelLoaded()
        {
            base.KernelLoaded();
            if (!IsBound) SetupBindings();
        }

        void SetupBindings()
        {
            Services.ViewService.FetchViewModel(this);
            PreBind();
            Bind();
            IsBound = true;
            AfterBind();
            foreach (var vc in GetComponentsInChildren<ViewComponent>(true))
                if (vc.View == this) vc.BindTo(this);
        }

        protected virtual void PreBind() { }
        public virtual void Bind() { }
        public virtual void AfterBind() { }

        public virtual void Unbind()
        {
            foreach (var b in bindings.ToArray()) b.Dispose();
            bindings.Clear();
            IsBound = false;
        }

        /// A view for the view model: the prefab named after it in Resources ("XViewModel" -> "X"), with its view bound to it.
        public ViewBase InstantiateView(ViewModel model)
        {
            var name = MVVMKernelExtensions.ViewModelName(model.GetType());
            var prefab = Resources.Load<GameObject>(name);
            var go = prefab != null ? Instantiate(prefab) : new GameObject(name);
            var view = go.GetComponent<ViewBase>();
            if (view == null)
            {
                var viewType = model.GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == name + "View" && typeof(ViewBase).IsAssignableFrom(t) && !t.IsAbstract);
                if (viewType != null) view = (ViewBase)go.AddComponent(viewType);
            }
            if (view != null) view.ViewModelObject = model;
            return view;
        }

        public virtual void Update() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        protected override void OnDestroy()
        {
            Unbind();
            base.OnDestroy();
            if (ownsViewModel && ViewModelObject != null) ViewModelObject.Dispose();
        }
    }

    /// A component that works for the view on its object (or a parent): bound once the view is bound.
    public class ViewComponent : MonoBehaviour
    {
        ViewBase _view;
        bool bound;

        public ViewBase View
        {
            get { return _view != null ? _view : (_view = GetComponent<ViewBase>()); }
            set { _view = value; }
        }

        public virtual void Awake() { }

        void Start()
        {
            if (View != null && View.IsBound) BindTo(View);
        }

        internal void BindTo(ViewBase view)
        {
            if (bound) return;
            bound = true;
            Bind(view);
        }

        public virtual void Bind(ViewBase view) { }
    }
}

namespace uFrame.MVVM.Services
{
    public static class ViewService
    {
        /// The view's view model: already set, registered under the view's identifier, or made now by its controller.
        public static ViewModel FetchViewModel(Views.ViewBase view)
        {
            if (view.ViewModelObject != null) return view.ViewModelObject;
            var id = view.Identifier;
            ViewModel vm = null;
            if (!string.IsNullOrEmpty(id)) vm = uFrameKernel.Container.Resolve(view.ViewModelType, id) as ViewModel;
            if (vm == null)
            {
                var controller = MVVMKernelExtensions.ControllerFor(view.ViewModelType);
                vm = controller != null ? controller.CreateEmpty() : null;
                if (vm == null || !view.ViewModelType.IsInstanceOfType(vm))   // a base view model's controller: the view's own type
                    vm = MVVMKernelExtensions.CreateViewModel(view.ViewModelType, id, uFrameKernel.EventAggregator);
                vm.Identifier = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString() : id;
                view.ViewModelObject = vm;
                view.ownsViewModel = string.IsNullOrEmpty(id);
                if (controller != null) controller.Initialize(vm);
                view.InitializeViewModelInternal(vm);
                if (!string.IsNullOrEmpty(id)) uFrameKernel.Container.RegisterViewModel(vm, id);
            }
            else MVVMKernelExtensions.InitializeViewModel(vm);
            view.ViewModelObject = vm;
            return vm;
        }
    }
}

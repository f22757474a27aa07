// Stand-in for uFrame.MVVM.Bindings: a view's bindings (undone on Unbind/destroy): a property change calls its handler
// (once at bind time with the current value, then on each set; with onlyWhenChanged only when the value differs), a
// command signal's execution calls its handler, a collection keeps one view per item, and uGUI Button/Toggle events
// call their handlers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uFrame.MVVM.Bindings
{
    public interface IBindable
    {
        IDisposable AddBinding(IDisposable binding);
    }

    public static class ViewBindings
    {
        public static IDisposable BindProperty<T>(this IBindable bindable, P<T> property, Action<T> changed, bool onlyWhenChanged = true)
        {
            changed(property.Value);
            var source = onlyWhenChanged ? property.Where(v => !Equals(property.LastValue, v)) : property;
            return bindable.AddBinding(source.Subscribe(changed));
        }

        public static IDisposable BindCommandExecuted<TCommand>(this IBindable bindable, Signal<TCommand> signal, Action<TCommand> executed)
        {
            return bindable.AddBinding(signal.Subscribe(executed));
        }

        /// The component of that type on the object, added when missing.
        public static T EnsureComponent<T>(GameObject gameObject) where T : Component
        {
            var c = gameObject.GetComponent<T>();
            return c != null ? c : gameObject.AddComponent<T>();
        }

        /// One view per view model of the collection, made by createView under parent, reported through added/removed as
        /// items come and go. With viewFirst the views already under parent come first: their view models join the collection.
        public static IDisposable BindToViewCollection<TViewModel>(this IBindable bindable, ViewBase view, ModelCollection<TViewModel> collection,
            Func<ViewModel, ViewBase> createView, Action<ViewBase> added, Action<ViewBase> removed, Transform parent, bool viewFirst = false)
            where TViewModel : ViewModel
        {
            var views = new Dictionary<ViewModel, ViewBase>();
            var target = parent != null ? parent : view.transform;
            Action<ViewModel> add = vm =>
            {
                var v = createView(vm);
                if (v == null) return;
                v.transform.SetParent(target, false);
                views[vm] = v;
                if (added != null) added(v);
            };
            Action<ViewModel> remove = vm =>
            {
                ViewBase v;
                if (!views.TryGetValue(vm, out v)) return;
                views.Remove(vm);
                if (removed != null) removed(v);
                if (v != null) UnityEngine.Object.Destroy(v.gameObject);
            };
            if (viewFirst)
                foreach (var child in target.GetComponentsInChildren<ViewBase>(true))
                {
                    var vm = child != view ? Services.ViewService.FetchViewModel(child) as TViewModel : null;
                    if (vm == null || views.ContainsKey(vm)) continue;
                    views[vm] = child;
                    if (!collection.Contains(vm)) collection.Add(vm);
                }
            foreach (var vm in collection.ToList()) if (!views.ContainsKey(vm)) add(vm);
            NotifyCollectionChangedEventHandler handler = (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset) { foreach (var vm in views.Keys.ToList()) remove(vm); return; }
                if (e.OldItems != null) foreach (ViewModel vm in e.OldItems) remove(vm);
                if (e.NewItems != null) foreach (ViewModel vm in e.NewItems) add(vm);
            };
            collection.CollectionChanged += handler;
            return bindable.AddBinding(Disposable.Create(() => collection.CollectionChanged -= handler));
        }
    }

    public static class UGUIExtensions
    {
        public static IDisposable BindButtonToHandler(this Button button, ViewBase view, Action onClick) { return BindButtonToHandler(view, button, onClick); }

        public static IDisposable BindButtonToHandler(this ViewBase view, Button button, Action onClick)
        {
            UnityAction call = () => onClick();
            button.onClick.AddListener(call);
            return view.AddBinding(Disposable.Create(() => button.onClick.RemoveListener(call)));
        }

        public static IDisposable BindToggleToHandler(this ViewBase view, Toggle toggle, Action<bool> changed)
        {
            UnityAction<bool> call = v => changed(v);
            toggle.onValueChanged.AddListener(call);
            return view.AddBinding(Disposable.Create(() => toggle.onValueChanged.RemoveListener(call)));
        }
    }
}

namespace uFrame.MVVM
{
    /// The view-less form: the handler stays on the button for the button's life.
    public static class UGUIButtonExtensions
    {
        public static IDisposable BindButtonToHandler(this Button button, Action onClick)
        {
            UnityAction call = () => onClick();
            button.onClick.AddListener(call);
            return Disposable.Create(() => button.onClick.RemoveListener(call));
        }
    }
}

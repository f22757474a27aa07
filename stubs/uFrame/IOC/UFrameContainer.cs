// Stand-in for uFrame.IOC: the container (instances by type and name, [Inject]/[Inject("name")] on fields
// and properties, CreateInstance with constructor arguments resolved from the container) and the MVVM registrations
// the system loaders call (view-model managers by name, controllers, named view models).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace uFrame.IOC
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
        public string Name { get; set; }
        public InjectAttribute() { }
        public InjectAttribute(string name) { Name = name; }
    }

    public interface IUFrameContainer
    {
        void RegisterInstance(Type baseType, object instance, string name = null, bool injectNow = true);
        void RegisterInstance<TBase>(TBase instance, string name = null, bool injectNow = true);
        object Resolve(Type baseType, string name = null);
        T Resolve<T>(string name = null) where T : class;
        IEnumerable<object> ResolveAll(Type type);
        IEnumerable<T> ResolveAll<T>();
        void Inject(object obj);
        void InjectAll();
        object CreateInstance(Type type, params object[] constructorArgs);

        void RegisterViewModelManager<TViewModel>(IViewModelManager manager) where TViewModel : ViewModel;
        void RegisterController<TController>(TController controller) where TController : Controller;
        void RegisterViewModel<TViewModel>(TViewModel viewModel, string identifier) where TViewModel : ViewModel;
    }

    public class UFrameContainer : IUFrameContainer
    {
        // Registration order is kept so ResolveAll answers in the order things were registered.
        readonly List<KeyValuePair<KeyValuePair<Type, string>, object>> instances = new List<KeyValuePair<KeyValuePair<Type, string>, object>>();

        static KeyValuePair<Type, string> Key(Type t, string name) { return new KeyValuePair<Type, string>(t, name); }

        public UFrameContainer()
        {
            RegisterInstance<IUFrameContainer>(this, null, false);
        }

        public void RegisterInstance(Type baseType, object instance, string name = null, bool injectNow = true)
        {
            var key = Key(baseType, name);
            instances.RemoveAll(p => p.Key.Equals(key));
            instances.Add(new KeyValuePair<KeyValuePair<Type, string>, object>(key, instance));
            if (injectNow) Inject(instance);
        }

        public void RegisterInstance<TBase>(TBase instance, string name = null, bool injectNow = true)
        {
            RegisterInstance(typeof(TBase), instance, name, injectNow);
        }

        /// The instance registered for exactly that type and name, else null.
        public object Resolve(Type baseType, string name = null)
        {
            var key = Key(baseType, name);
            foreach (var p in instances) if (p.Key.Equals(key)) return p.Value;
            return null;
        }

        public T Resolve<T>(string name = null) where T : class { return (T)Resolve(typeof(T), name); }

        public IEnumerable<object> ResolveAll(Type type)
        {
            return instances.Where(p => p.Key.Key == type).Select(p => p.Value).Distinct().ToList();
        }

        public IEnumerable<T> ResolveAll<T>() { return ResolveAll(typeof(T)).Cast<T>(); }

        /// Fills every [Inject] field and settable property of obj that the container can answer.
        public void Inject(object obj)
        {
            if (obj == null) return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags | BindingFlags.DeclaredOnly))
                {
                    var a = f.GetCustomAttribute<InjectAttribute>();
                    if (a == null) continue;
                    var value = Resolve(f.FieldType, a.Name);
                    if (value != null) f.SetValue(obj, value);
                }
                foreach (var p in t.GetProperties(flags | BindingFlags.DeclaredOnly))
                {
                    var a = p.GetCustomAttribute<InjectAttribute>();
                    if (a == null || p.GetIndexParameters().Length > 0) continue;
                    if (!p.CanWrite) continue;
                    var value = Resolve(p.PropertyType, a.Name);
                    if (value != null) p.SetValue(obj, value);
                }
            }
        }

        public void InjectAll()
        {
            foreach (var o in instances.Select(p => p.Value).Distinct().ToList())
                if (!(o is IUFrameContainer)) Inject(o);
        }

        /// Builds type with the longest constructor: given arguments first, then the rest resolved from the container; then injects it.
        public object CreateInstance(Type type, params object[] constructorArgs)
        {
            constructorArgs = constructorArgs ?? new object[0];
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            object obj;
            if (ctor == null) obj = Activator.CreateInstance(type);
            else
            {
                var ps = ctor.GetParameters();
                var args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    var given = constructorArgs.FirstOrDefault(a => a != null && ps[i].ParameterType.IsInstanceOfType(a));
                    if (given != null) { args[i] = given; continue; }
                    var a = ps[i].GetCustomAttribute<InjectAttribute>();
                    args[i] = Resolve(ps[i].ParameterType, a != null ? a.Name : null);
                }
                obj = ctor.Invoke(args);
            }
            Inject(obj);
            return obj;
        }

        /// A view-model manager is named after its view model without "ViewModel" (controllers ask [Inject("AchievementUI")]).
        public void RegisterViewModelManager<TViewModel>(IViewModelManager manager) where TViewModel : ViewModel
        {
            RegisterInstance<IViewModelManager>(manager, MVVMKernelExtensions.ViewModelName(typeof(TViewModel)), false);
            RegisterInstance(typeof(ViewModelManager<TViewModel>), manager, null, false);
        }

        public void RegisterController<TController>(TController controller) where TController : Controller
        {
            RegisterInstance<Controller>(controller, controller.GetType().Name, false);
            RegisterInstance<uFrame.Kernel.ISystemService>(controller, controller.GetType().Name, false);
            if (typeof(TController) != controller.GetType()) RegisterInstance<Controller>(controller, typeof(TController).Name, false);
            RegisterInstance(typeof(TController), controller, null, false);
            RegisterInstance(controller.GetType(), controller, null, false);
        }

        /// Named view models are reachable by their own type, by ViewModel and by their base types under that name.
        public void RegisterViewModel<TViewModel>(TViewModel viewModel, string identifier) where TViewModel : ViewModel
        {
            if (string.IsNullOrEmpty(viewModel.Identifier)) viewModel.Identifier = identifier;
            for (var t = viewModel.GetType(); t != null && t != typeof(object); t = t.BaseType)
                RegisterInstance(t, viewModel, identifier, false);
            RegisterInstance(typeof(TViewModel), viewModel, identifier, false);
        }
    }
}

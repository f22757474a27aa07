// Stand-in for uFrame.Kernel.uFrameKernel: the kernel object (kept across scenes) that boots on Start: it hands its
// SystemLoaders the container and aggregator and runs Load(), registers and injects the services under it (plus its own
// SceneManagementService), lets the controllers initialise the named view models, calls Setup() then Loaded() on
// controllers and services, and reports the kernel loaded. Also the kernel events and the Publish/OnEvent extensions.
using System;
using System.Collections.Generic;
using System.Linq;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace uFrame.Kernel
{
    public class SystemsLoadedEvent { public uFrameKernel Kernel { get; set; } }
    public class KernelLoadedEvent { public uFrameKernel Kernel { get; set; } }

    public class uFrameKernel : MonoBehaviour
    {
        static uFrameKernel instance;
        static IUFrameContainer container;
        static IEventAggregator eventAggregator;

        static uFrameKernel()
        {
            Engine.Resetting += () => { instance = null; container = null; eventAggregator = null; IsKernelLoaded = false; };
        }

        public static uFrameKernel Instance { get { return instance; } }
        public static bool IsKernelLoaded { get; private set; }

        public static IUFrameContainer Container
        {
            get
            {
                if (container == null)
                {
                    container = new UFrameContainer();
                    container.RegisterInstance<IEventAggregator>(EventAggregator, null, false);
                }
                return container;
            }
        }

        public static IEventAggregator EventAggregator
        {
            get { return eventAggregator ?? (eventAggregator = new EventAggregator()); }
        }

        void Awake()
        {
            if (instance != null && instance != this) { Destroy(gameObject); return; }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            if (instance != this || IsKernelLoaded) return;
            var c = Container;
            c.RegisterInstance(this, null, false);

            foreach (var loader in GetComponentsInChildren<SystemLoader>())
            {
                loader.Container = c;
                loader.EventAggregator = EventAggregator;
                c.Inject(loader);
                loader.Load();
            }
            EventAggregator.Publish(new SystemsLoadedEvent { Kernel = this });

            if (GetComponentInChildren<SceneManagementService>() == null) gameObject.AddComponent<SceneManagementService>();
            foreach (var service in GetComponentsInChildren<SystemServiceMonoBehavior>())
            {
                c.RegisterInstance<ISystemService>(service, service.GetType().Name, false);
                c.RegisterInstance(service.GetType(), service, null, false);
            }
            c.InjectAll();

            // The named view models are initialised by their controllers before any Setup (controllers' Setup
            // subscribes on the child view models the others' Initialize makes).
            foreach (var vm in c.ResolveAll<ViewModel>().ToList())
                MVVMKernelExtensions.InitializeViewModel(vm);
            var services = c.ResolveAll<ISystemService>().ToList();
            foreach (var s in services) s.Setup();
            foreach (var s in services) s.Loaded();

            IsKernelLoaded = true;
            EventAggregator.Publish(new KernelLoadedEvent { Kernel = this });
        }

        void OnDestroy()
        {
            if (instance != this) return;
            instance = null;
            IsKernelLoaded = false;
        }
    }

    public static class uFrameKernelExtensions
    {
        public static void Publish<TEvent>(this MonoBehaviour behaviour, TEvent eventMessage)
        {
            uFrameKernel.EventAggregator.Publish(eventMessage);
        }

        public static IObservable<TEvent> OnEvent<TEvent>(this MonoBehaviour behaviour)
        {
            return uFrameKernel.EventAggregator.GetEvent<TEvent>();
        }
    }
}

// Stand-in for uFrame.Kernel's scene types: the Scene component at the root of a uFrame scene (name, settings, the kernel
// scene it needs), scene settings, scene loaders (SceneLoader<T>, run by type when a scene of that type loads), the
// scene commands and SceneLoaderEvent with its states.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace uFrame.Kernel
{
    public interface ISceneSettings { }

    public interface IScene
    {
        string Name { get; set; }
        ISceneSettings _SettingsObject { get; set; }
    }

    public enum SceneState { Instantiating, Instantiated, Loading, Update, Loaded, Unloading, Unloaded, Destructing, Destructed }

    public class SceneLoaderEvent
    {
        public SceneState State { get; set; }
        public IScene SceneRoot { get; set; }
        public float Progress { get; set; }
    }

    public class LoadSceneCommand
    {
        public string SceneName { get; set; }
        public ISceneSettings Settings { get; set; }
    }

    public class UnloadSceneCommand
    {
        public string SceneName { get; set; }
    }

    public class SceneAwakeEvent { public IScene Scene { get; set; } }

    public class Scene : uFrameComponent, IScene
    {
        [SerializeField] string _KernelScene;
        string _name;

        public virtual string DefaultKernelScene { get { return null; } }
        public string KernelScene { get { return string.IsNullOrEmpty(_KernelScene) ? DefaultKernelScene : _KernelScene; } }

        /// The uFrame scene's name: the Unity scene it was loaded as (kept once read, so it outlives the scene), unless set.
        public string Name
        {
            get { if (string.IsNullOrEmpty(_name) && gameObject != null) _name = gameObject.scene.name; return _name; }
            set { _name = value; }
        }

        public ISceneSettings _SettingsObject { get; set; }

        /// A scene opened without the kernel loads the kernel scene beside it first (as uFrame does).
        protected override void Start()
        {
            if (uFrameKernel.Instance == null && !string.IsNullOrEmpty(KernelScene))
                SceneManager.LoadSceneAsync(KernelScene, LoadSceneMode.Additive);
            base.Start();
        }

        public override void KernelLoaded()
        {
            base.KernelLoaded();
            Publish(new SceneAwakeEvent { Scene = this });
        }
    }

    public interface ISceneLoader
    {
        Type SceneType { get; }
        IEnumerator Load(object sceneObject, Action<float, string> progressDelegate);
        IEnumerator Unload(object sceneObject, Action<float, string> progressDelegate);
    }

    /// A component on the kernel that sets up (and tears down) scenes of type T.
    public abstract class SceneLoader<T> : MonoBehaviour, ISceneLoader where T : IScene
    {
        public virtual Type SceneType { get { return typeof(T); } }
        protected abstract IEnumerator LoadScene(T scene, Action<float, string> progressDelegate);
        protected abstract IEnumerator UnloadScene(T scene, Action<float, string> progressDelegate);
        public IEnumerator Load(object sceneObject, Action<float, string> progressDelegate) { return LoadScene((T)sceneObject, progressDelegate); }
        public IEnumerator Unload(object sceneObject, Action<float, string> progressDelegate) { return UnloadScene((T)sceneObject, progressDelegate); }
    }
}

// Stand-in for uFrame.Kernel's SceneManagementService (the kernel adds it to itself): LoadSceneCommand loads the Unity
// scene additively (SceneLoaderEvent Instantiating with progress); when the scene's Scene component wakes it gets the
// command's settings and runs the SceneLoader for its type (Loading, Update with progress, Loaded). UnloadSceneCommand
// runs the loader's unload (Unloading, Unloaded), then destroys the Unity scene (Destructing, Destructed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace uFrame.Kernel
{
    public class SceneManagementService : SystemServiceMonoBehavior
    {
        readonly Dictionary<string, ISceneSettings> pendingSettings = new Dictionary<string, ISceneSettings>();
        readonly List<IScene> loadedScenes = new List<IScene>();

        public override void Setup()
        {
            base.Setup();
            OnEvent<LoadSceneCommand>().Subscribe(cmd => StartCoroutine(LoadSceneRoutine(cmd))).DisposeWith(this);
            OnEvent<UnloadSceneCommand>().Subscribe(cmd => StartCoroutine(UnloadSceneRoutine(cmd.SceneName))).DisposeWith(this);
            OnEvent<SceneAwakeEvent>().Subscribe(e => StartCoroutine(SetupScene(e.Scene))).DisposeWith(this);
        }

        ISceneLoader LoaderFor(IScene scene)
        {
            var loaders = uFrameKernel.Instance.GetComponentsInChildren<ISceneLoader>()
                .Concat(uFrameKernel.Container.ResolveAll<ISceneLoader>()).ToList();
            for (var t = scene.GetType(); t != null; t = t.BaseType)
            {
                var loader = loaders.FirstOrDefault(l => l.SceneType == t);
                if (loader != null) return loader;
            }
            return null;
        }

        IEnumerator LoadSceneRoutine(LoadSceneCommand cmd)
        {
            pendingSettings[cmd.SceneName] = cmd.Settings;
            var op = SceneManager.LoadSceneAsync(cmd.SceneName, LoadSceneMode.Additive);
            if (op == null) { pendingSettings.Remove(cmd.SceneName); yield break; }
            while (!op.isDone)
            {
                Publish(new SceneLoaderEvent { State = SceneState.Instantiating, Progress = op.progress });
                yield return null;
            }
            Publish(new SceneLoaderEvent { State = SceneState.Instantiated, Progress = 1f });
        }

        IEnumerator SetupScene(IScene scene)
        {
            yield return null; // the scene's other objects start (and bind) before its loading is reported
            ISceneSettings settings;
            if (pendingSettings.TryGetValue(scene.Name, out settings))
            {
                pendingSettings.Remove(scene.Name);
                scene._SettingsObject = settings;
            }
            Publish(new SceneLoaderEvent { State = SceneState.Loading, SceneRoot = scene });
            var loader = LoaderFor(scene);
            if (loader != null)
                yield return StartCoroutine(loader.Load(scene, (progress, message) =>
                    Publish(new SceneLoaderEvent { State = SceneState.Update, Progress = progress, SceneRoot = scene })));
            loadedScenes.Add(scene);
            Publish(new SceneLoaderEvent { State = SceneState.Loaded, Progress = 1f, SceneRoot = scene });
        }

        IEnumerator UnloadSceneRoutine(string sceneName)
        {
            var scene = loadedScenes.FirstOrDefault(s => s.Name == sceneName);
            if (scene != null)
            {
                Publish(new SceneLoaderEvent { State = SceneState.Unloading, SceneRoot = scene });
                var loader = LoaderFor(scene);
                if (loader != null)
                    yield return StartCoroutine(loader.Unload(scene, (progress, message) =>
                        Publish(new SceneLoaderEvent { State = SceneState.Update, Progress = progress, SceneRoot = scene })));
                loadedScenes.Remove(scene);
                Publish(new SceneLoaderEvent { State = SceneState.Unloaded, Progress = 1f, SceneRoot = scene });
                Publish(new SceneLoaderEvent { State = SceneState.Destructing, SceneRoot = scene });
            }
            var unityScene = SceneManager.GetSceneByName(sceneName);
            if (unityScene.isLoaded)
            {
                var op = SceneManager.UnloadSceneAsync(unityScene);
                while (op != null && !op.isDone) yield return null;
            }
            if (scene != null) Publish(new SceneLoaderEvent { State = SceneState.Destructed, SceneRoot = scene });
        }
    }
}

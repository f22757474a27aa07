/*
 * Command that asks SceneTransitionService to replace one scene with another. It names the scene
 * to unload and the one to load, an optional fade-out and its length, a LoadingType, and opaque
 * scene settings. The service rejects it if either name is null or empty. The JSON form covers
 * every field except SceneSettings, so settings only survive an in-memory publish.
 */
using uFrame.Json;
using uFrame.MVVM;
using uFrame.IOC;
using uFrame.Kernel;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public partial struct SceneTransitionCommand : IJSonSerializable
    {
        private string _LoadSceneName;

        /// <summary>
        /// Not serialized. It is passed unchanged into the LoadingSceneSettings used to open the
        /// loading scene.
        /// </summary>
        private ISceneSettings _SceneSettings;

        private bool _IsFadeOut;

        /// <summary>
        /// A value of 0 makes SceneTransitionService fall back to a 0.7 second fade.
        /// </summary>
        private float _FadeOutDuration;

        private LoadingType _LoadingType;

        /// <summary>
        /// Must match the name of the scene root whose destruction the service waits for before it
        /// loads the loading scene.
        /// </summary>
        private string _UnloadSceneName;

        public string LoadSceneName
        {
            get { return _LoadSceneName; }
            set { _LoadSceneName = value; }
        }

        public ISceneSettings SceneSettings
        {
            get { return _SceneSettings; }
            set { _SceneSettings = value; }
        }

        public bool IsFadeOut
        {
            get { return _IsFadeOut; }
            set { _IsFadeOut = value; }
        }

        public float FadeOutDuration
        {
            get { return _FadeOutDuration; }
            set { _FadeOutDuration = value; }
        }

        public LoadingType LoadingType
        {
            get { return _LoadingType; }
            set { _LoadingType = value; }
        }

        public string UnloadSceneName
        {
            get { return _UnloadSceneName; }
            set { _UnloadSceneName = value; }
        }

        /// <summary>
        /// LoadingType is written as its integer value. SceneSettings is left out.
        /// </summary>
        public string Serialize()
        {
            var __json = new JSONClass();

            __json.Add("LoadSceneName", new JSONData(LoadSceneName));

            __json.Add("IsFadeOut", new JSONData(IsFadeOut));

            __json.Add("FadeOutDuration", new JSONData(FadeOutDuration));

            __json.Add("LoadingType", new JSONData((int)LoadingType));

            __json.Add("UnloadSceneName", new JSONData(UnloadSceneName));

            return __json.ToString();
        }

        /// <summary>
        /// Optional keys keep the current value when absent. LoadingType is the exception and is
        /// always cast from whatever the "LoadingType" entry yields.
        /// </summary>
        public void Deserialize(string json)
        {
            var DeserializedJSON = JSON.Parse(json);
            if (DeserializedJSON["LoadSceneName"] != null)
                LoadSceneName = DeserializedJSON["LoadSceneName"].AsString;
            if (DeserializedJSON["IsFadeOut"] != null)
                IsFadeOut = DeserializedJSON["IsFadeOut"].AsBool;
            if (DeserializedJSON["FadeOutDuration"] != null)
                FadeOutDuration = DeserializedJSON["FadeOutDuration"].AsFloat;
            LoadingType = (LoadingType)DeserializedJSON["LoadingType"].AsInt;

            if (DeserializedJSON["UnloadSceneName"] != null)
                UnloadSceneName = DeserializedJSON["UnloadSceneName"].AsString;
        }
    }
}

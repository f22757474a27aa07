/*
 * Base event for level scene setup, carrying a LevelScene reference and a State. Only State goes
 * through JSON, stored as its enum's integer value.
 */
using uFrame.Json;
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public class LevelSceneSetupEventBase : IJSonSerializable
    {
        private LevelScene _LevelScene;

        private LevelSceneSetupEventState _State;

        public LevelScene LevelScene
        {
            get { return _LevelScene; }
            set { _LevelScene = value; }
        }

        public LevelSceneSetupEventState State
        {
            get { return _State; }
            set { _State = value; }
        }

        public virtual string Serialize()
        {
            var __json = new JSONClass();

            __json.Add("State", new JSONData((int)State));

            return __json.ToString();
        }

        /// <summary>
        /// State is read without checking whether the key exists. LevelScene is left as it was.
        /// </summary>
        public virtual void Deserialize(string json)
        {
            var DeserializedJSON = JSON.Parse(json);
            State = (LevelSceneSetupEventState)DeserializedJSON["State"].AsInt;
        }
    }
}

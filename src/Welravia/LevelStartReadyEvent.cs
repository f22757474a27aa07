/*
 * Event that marks a level starting, carrying a LevelScene, a State and whether this is the first
 * level since play began. JSON holds only State, as an integer, and the IsFirstLevelSincePlay
 * flag. LevelScene stays in memory only.
 */
using uFrame.Json;
using uFrame.MVVM;
using uFrame.IOC;
using uFrame.Kernel;
using UnityEngine;

namespace Welravia
{
    public partial struct LevelStartReadyEvent : IJSonSerializable
    {
        private LevelScene _LevelScene;

        private LevelStartReadyEventState _State;

        private bool _IsFirstLevelSincePlay;

        public LevelScene LevelScene
        {
            get { return _LevelScene; }
            set { _LevelScene = value; }
        }

        public LevelStartReadyEventState State
        {
            get { return _State; }
            set { _State = value; }
        }

        public bool IsFirstLevelSincePlay
        {
            get { return _IsFirstLevelSincePlay; }
            set { _IsFirstLevelSincePlay = value; }
        }

        public string Serialize()
        {
            var __json = new JSONClass();

            __json.Add("State", new JSONData((int)State));

            __json.Add("IsFirstLevelSincePlay", new JSONData(IsFirstLevelSincePlay));

            return __json.ToString();
        }

        /// <summary>
        /// State is read unconditionally. IsFirstLevelSincePlay is read only when present, so if it
        /// is missing the flag keeps its prior value.
        /// </summary>
        public void Deserialize(string json)
        {
            var DeserializedJSON = JSON.Parse(json);
            State = (LevelStartReadyEventState)DeserializedJSON["State"].AsInt;
            if (DeserializedJSON["IsFirstLevelSincePlay"] != null)
                IsFirstLevelSincePlay = DeserializedJSON["IsFirstLevelSincePlay"].AsBool;
        }
    }
}

/*
 * Event that marks a level ending during a scene transition. SceneTransitionService publishes it
 * with State Start before any fade-out and End after it, along with the computed
 * SceneTransitionType. LevelScene is carried in memory only.
 */
using uFrame.Json;
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public partial struct LevelEndReadyEvent : IJSonSerializable
    {
        private LevelScene _LevelScene;

        private LevelEndReadyEventState _State;

        private SceneTransitionType _SceneTransitionType;

        public LevelScene LevelScene
        {
            get { return _LevelScene; }
            set { _LevelScene = value; }
        }

        public LevelEndReadyEventState State
        {
            get { return _State; }
            set { _State = value; }
        }

        public SceneTransitionType SceneTransitionType
        {
            get { return _SceneTransitionType; }
            set { _SceneTransitionType = value; }
        }

        /// <summary>
        /// Only State and SceneTransitionType are written, as enum integers. LevelScene is not
        /// included.
        /// </summary>
        public string Serialize()
        {
            var __json = new JSONClass();

            __json.Add("State", new JSONData((int)State));

            __json.Add("SceneTransitionType", new JSONData((int)SceneTransitionType));

            return __json.ToString();
        }

        /// <summary>
        /// Both keys are read without a presence check, unlike the optional fields in the other
        /// payloads. Each integer is cast straight back to its enum.
        /// </summary>
        public void Deserialize(string json)
        {
            var DeserializedJSON = JSON.Parse(json);
            State = (LevelEndReadyEventState)DeserializedJSON["State"].AsInt;

            SceneTransitionType = (SceneTransitionType)DeserializedJSON["SceneTransitionType"].AsInt;
        }
    }
}

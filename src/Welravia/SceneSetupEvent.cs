/*
 * Event carrying a SceneSetupEventState. It is written to JSON as the enum's integer value under
 * "State".
 */
using uFrame.Json;
using uFrame.MVVM;

namespace Welravia
{
    public partial struct SceneSetupEvent : IJSonSerializable
    {
        private SceneSetupEventState _State;

        public SceneSetupEventState State
        {
            get { return _State; }
            set { _State = value; }
        }

        public string Serialize()
        {
            var __json = new JSONClass();

            __json.Add("State", new JSONData((int)State));

            return __json.ToString();
        }

        /// <summary>
        /// State is cast from the integer without checking that the key exists.
        /// </summary>
        public void Deserialize(string json)
        {
            var DeserializedJSON = JSON.Parse(json);
            State = (SceneSetupEventState)DeserializedJSON["State"].AsInt;
        }
    }
}

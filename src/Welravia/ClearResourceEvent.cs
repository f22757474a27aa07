/*
 * An event carrying a SceneTransitionType, which it stores in JSON as an int under the key
 * "sceneTransitionType".
 */
using uFrame.Json;
using uFrame.MVVM;

namespace Welravia
{
    public struct ClearResourceEvent : IJSonSerializable
    {
        public SceneTransitionType sceneTransitionType { get; set; }

        public string Serialize()
        {
            var json = new JSONClass();
            json.Add("sceneTransitionType", new JSONData((int)sceneTransitionType));
            return json.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            // When the lookup yields null, the assignment is skipped and the current value is
            // kept. A stored 1 is cast back to the enum member with value 1.
            if (node["sceneTransitionType"] != null)
                sceneTransitionType = (SceneTransitionType)node["sceneTransitionType"].AsInt;
        }
    }
}

/*
 * Payload-free event whose JSON form is an empty object.
 */
using uFrame.Json;
using uFrame.MVVM;

namespace Welravia
{
    public partial struct SceneStartReadyEvent : IJSonSerializable
    {
        public string Serialize()
        {
            var __json = new JSONClass();

            return __json.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }
}

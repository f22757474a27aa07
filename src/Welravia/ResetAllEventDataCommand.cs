/*
 * A command with no data: Serialize always yields an empty JSON object, and Deserialize ignores
 * its input.
 */
using uFrame.MVVM;

namespace Welravia
{
    public struct ResetAllEventDataCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var json = new uFrame.Json.JSONClass();
            return json.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }
}

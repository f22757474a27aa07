/*
 * Event carrying a message key for when a minigame is over. It writes and reads that key as the
 * single field of a JSON object.
 */
using uFrame.Json;
using uFrame.MVVM;

namespace Welravia
{
    public struct MinigameOverEvent : IJSonSerializable
    {
        public string MinigameMessageKey { get; set; }

        public string Serialize()
        {
            var json = new JSONClass();
            json.Add("MinigameMessageKey", new JSONData(MinigameMessageKey));
            return json.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            // A missing key leaves MinigameMessageKey unchanged instead of clearing it.
            if (node["MinigameMessageKey"] != null)
                MinigameMessageKey = node["MinigameMessageKey"].AsString;
        }
    }
}

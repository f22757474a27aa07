/*
 * Payload-free event for the start of loading. Serialize produces an empty JSON object.
 */
using uFrame.Json;
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public partial struct LoadingStartEvent : IJSonSerializable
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

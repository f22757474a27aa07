/*
 * Base event payload carrying a chapter number. Its virtual Serialize and Deserialize map Chapter
 * to a single JSON key, and a missing key leaves the value as it was.
 */
using uFrame.Json;
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public class ChapterDirectionEndEventBase : IJSonSerializable
    {
        public int Chapter { get; set; }

        public virtual string Serialize() {
            var __json = new JSONClass();
            __json.Add("Chapter", new JSONData(Chapter));

            return __json.ToString();
        }

        public virtual void Deserialize(string json) {
            var DeserializedJSON = JSON.Parse(json);
            if (DeserializedJSON["Chapter"] != null)
                Chapter = DeserializedJSON["Chapter"].AsInt;
        }

    }
}

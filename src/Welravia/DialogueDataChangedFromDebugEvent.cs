/*
 * A debug event saying which kind of dialogue data changed, carrying that kind and an
 * EventDetailInfo. It implements JSON serialization by hand with uFrame.Json.
 */
using uFrame.Json;
using uFrame.MVVM;

namespace Welravia
{
    public struct DialogueDataChangedFromDebugEvent : IJSonSerializable
    {
        public DialogueDataType DialogueDataType { get; set; }
        public EventDetailInfo EventDetailInfo { get; set; }

        public string Serialize()
        {
            var json = new JSONClass();
            // Only DialogueDataType is written, as its integer enum value, for example Event
            // becomes 1; EventDetailInfo is not included.
            json.Add("DialogueDataType", new JSONData((int)DialogueDataType));
            return json.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            // The key is checked before it is read, so JSON without it leaves DialogueDataType
            // unchanged.
            if (node["DialogueDataType"] != null)
                DialogueDataType = (DialogueDataType)node["DialogueDataType"].AsInt;
        }
    }
}

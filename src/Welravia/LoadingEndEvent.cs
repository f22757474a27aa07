/*
 * Event naming the next level once loading ends. It serializes NextLevel as a string under one
 * JSON key.
 */
using uFrame.Json;
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public partial struct LoadingEndEvent : IJSonSerializable
    {
        private string _NextLevel;

        public string NextLevel
        {
            get { return _NextLevel; }
            set { _NextLevel = value; }
        }

        public string Serialize()
        {
            var __json = new JSONClass();

            __json.Add("NextLevel", new JSONData(NextLevel));

            return __json.ToString();
        }

        /// <summary>
        /// A missing "NextLevel" key leaves NextLevel as it was, which is null on a fresh struct.
        /// </summary>
        public void Deserialize(string json)
        {
            var DeserializedJSON = JSON.Parse(json);
            if (DeserializedJSON["NextLevel"] != null)
                NextLevel = DeserializedJSON["NextLevel"].AsString;
        }
    }
}

/*
 * Command payload that carries a target chapter number. It converts to and from a JSON object with
 * a single "Chapter" key. ChapterService reacts to it by updating dialogue variables.
 */
using uFrame.Json;
using uFrame.MVVM;

namespace Welravia
{
    public partial struct ChangeChapterCommand : IJSonSerializable
    {
        private int _Chapter;

        public int Chapter
        {
            get { return _Chapter; }
            set { _Chapter = value; }
        }

        public string Serialize()
        {
            var __json = new JSONClass();

            __json.Add("Chapter", new JSONData(Chapter));

            return __json.ToString();
        }

        /// <summary>
        /// If the "Chapter" key is absent, Chapter keeps its current value, which is 0 on a fresh
        /// struct.
        /// </summary>
        public void Deserialize(string json)
        {
            var DeserializedJSON = JSON.Parse(json);
            if (DeserializedJSON["Chapter"] != null)
                Chapter = DeserializedJSON["Chapter"].AsInt;
        }
    }
}

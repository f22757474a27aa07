/*
 * Carries one chapter number through JSON under the key "ChapterNum". Serialize and Deserialize
 * are symmetric, so a serialized command read back yields the same number.
 */
namespace Welravia {
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.Services;
    using uFrame.MVVM;
    using uFrame.Json;
    using UnityEngine;
    
    
    public struct FocusChapterNodeCommand : uFrame.MVVM.IJSonSerializable {
        
        private int _ChapterNum;
        
        public int ChapterNum {
            get {
                return _ChapterNum;
            }
            set {
                _ChapterNum = value;
            }
        }
        
        public string Serialize() {
            JSONClass jsonSerialized = new JSONClass();
            // A ChapterNum of 2 becomes an object whose "ChapterNum" entry is 2.
            jsonSerialized.Add("ChapterNum", new JSONData(ChapterNum));
            return jsonSerialized.ToString();
        }
        
        public void Deserialize(string json) {
            JSONNode jsonNode = JSON.Parse(json);
            // When the key is absent, ChapterNum keeps its prior value, 0 on a fresh struct.
            // Deserialize changes this struct in place.
            if ((jsonNode["ChapterNum"] != null)) {
                ChapterNum = jsonNode["ChapterNum"].AsInt;
            }
        }
    }
}

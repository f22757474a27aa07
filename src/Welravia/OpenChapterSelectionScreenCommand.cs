/*
 * Carries the chapter number to focus on and round-trips it through JSON under the key
 * "FocusChapterNum".
 */
namespace Welravia {
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.Services;
    using uFrame.MVVM;
    using uFrame.Json;
    using UnityEngine;
    
    
    public struct OpenChapterSelectionScreenCommand : uFrame.MVVM.IJSonSerializable {
        
        private int _FocusChapterNum;
        
        public int FocusChapterNum {
            get {
                return _FocusChapterNum;
            }
            set {
                _FocusChapterNum = value;
            }
        }
        
        public string Serialize() {
            JSONClass jsonSerialized = new JSONClass();
            // For example, FocusChapterNum 4 yields an object whose "FocusChapterNum" entry is 4.
            jsonSerialized.Add("FocusChapterNum", new JSONData(FocusChapterNum));
            return jsonSerialized.ToString();
        }
        
        public void Deserialize(string json) {
            JSONNode jsonNode = JSON.Parse(json);
            // An absent key keeps the current value, 0 on a new struct. Deserialize mutates this
            // struct in place, so call it on a variable, not a temporary copy.
            if ((jsonNode["FocusChapterNum"] != null)) {
                FocusChapterNum = jsonNode["FocusChapterNum"].AsInt;
            }
        }
    }
}

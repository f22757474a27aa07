/*
 * Carries one chapter number and round-trips it through JSON under the key "Chapter". Serialize
 * writes it and Deserialize reads it back into the struct.
 */
namespace Welravia {
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.Services;
    using uFrame.MVVM;
    using uFrame.Json;
    using UnityEngine;
    
    
    public struct CloseQuestSelectionScreenCommand : uFrame.MVVM.IJSonSerializable {
        
        private int _Chapter;
        
        public int Chapter {
            get {
                return _Chapter;
            }
            set {
                _Chapter = value;
            }
        }
        
        public string Serialize() {
            JSONClass jsonSerialized = new JSONClass();
            // For example, Chapter 3 serializes to an object whose "Chapter" entry holds 3.
            jsonSerialized.Add("Chapter", new JSONData(Chapter));
            return jsonSerialized.ToString();
        }
        
        public void Deserialize(string json) {
            JSONNode jsonNode = JSON.Parse(json);
            // A missing key leaves Chapter unchanged (0 on a new struct) rather than failing.
            // Because the struct is mutated in place, Deserialize must be called on a variable,
            // not on a copy.
            if ((jsonNode["Chapter"] != null)) {
                Chapter = jsonNode["Chapter"].AsInt;
            }
        }
    }
}

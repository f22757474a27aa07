/*
 * Carries a chapter number and a quest name through JSON under the keys "Chapter" and
 * "QuestMainName". Deserialize reads each key on its own, so partial input updates only the fields
 * it contains.
 */
namespace Welravia {
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.Services;
    using uFrame.MVVM;
    using uFrame.Json;
    using UnityEngine;
    
    
    public struct FocusQuestNodeCommand : uFrame.MVVM.IJSonSerializable {
        
        private int _Chapter;
        
        private string _QuestMainName;
        
        public int Chapter {
            get {
                return _Chapter;
            }
            set {
                _Chapter = value;
            }
        }
        
        public string QuestMainName {
            get {
                return _QuestMainName;
            }
            set {
                _QuestMainName = value;
            }
        }
        
        public string Serialize() {
            JSONClass jsonSerialized = new JSONClass();
            jsonSerialized.Add("Chapter", new JSONData(Chapter));
            // Both keys are always written. For example, Chapter 1 with a quest name yields a
            // two-entry object.
            jsonSerialized.Add("QuestMainName", new JSONData(QuestMainName));
            return jsonSerialized.ToString();
        }
        
        public void Deserialize(string json) {
            JSONNode jsonNode = JSON.Parse(json);
            // Each key is checked separately. Input holding only "Chapter" sets the number and
            // leaves QuestMainName as it was, null on a fresh struct.
            if ((jsonNode["Chapter"] != null)) {
                Chapter = jsonNode["Chapter"].AsInt;
            }
            if ((jsonNode["QuestMainName"] != null)) {
                QuestMainName = jsonNode["QuestMainName"].AsString;
            }
        }
    }
}

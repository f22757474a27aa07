/*
 * Carries a quest name and moves it through JSON under the key "QuestMainName". Serialize and
 * Deserialize use the same key.
 */
namespace Welravia {
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.Services;
    using uFrame.MVVM;
    using uFrame.Json;
    using UnityEngine;
    
    
    public struct OpenQuestSummaryPopupUICommand : uFrame.MVVM.IJSonSerializable {
        
        private string _QuestMainName;
        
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
            // The key is always written, whatever the current QuestMainName holds.
            jsonSerialized.Add("QuestMainName", new JSONData(QuestMainName));
            return jsonSerialized.ToString();
        }
        
        public void Deserialize(string json) {
            JSONNode jsonNode = JSON.Parse(json);
            // When the key is missing, QuestMainName keeps its prior value, null on a fresh
            // struct. The struct is updated in place, so Deserialize must be called on a variable.
            if ((jsonNode["QuestMainName"] != null)) {
                QuestMainName = jsonNode["QuestMainName"].AsString;
            }
        }
    }
}

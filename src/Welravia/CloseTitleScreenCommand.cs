/*
 * Holds no payload: Serialize always produces an empty JSON object and Deserialize does nothing,
 * so the struct's type is the whole message.
 */
namespace Welravia {
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.Services;
    using uFrame.MVVM;
    using uFrame.Json;
    using UnityEngine;
    
    
    public struct CloseTitleScreenCommand : uFrame.MVVM.IJSonSerializable {
        
        public string Serialize() {
            JSONClass jsonSerialized = new JSONClass();
            return jsonSerialized.ToString();
        }
        
        public void Deserialize(string json) {
        }
    }
}

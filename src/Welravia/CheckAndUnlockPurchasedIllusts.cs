using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using uFrame.MVVM.Services;
using uFrame.IOC;
using UnityEngine.UI;
using TMPro;
using uFrame.Json;

namespace Welravia {
    ///uFrame Command. Command data uses the CheckAndUnlockPurchasedIllusts structure.
    [uFrame.Serialization.uFrameStructure()]
public struct CheckAndUnlockPurchasedIllusts  : uFrame.MVVM.IJSonSerializable {
    
        public string Serialize() {
            var jsonObject = new uFrame.Json.JSONClass();
			//No properties to add.

            return jsonObject.ToString();
        }

        public void Deserialize(string json) {
			//No properties to load

        }
    
    }
}

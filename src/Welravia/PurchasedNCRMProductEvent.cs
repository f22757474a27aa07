/*
 * Event carrying one product id string, RMProductID, kept in a serialized private field. It
 * serializes to a one-key JSON object.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using uFrame.MVVM.Services;
using uFrame.IOC;
using UnityEngine.UI;
using TMPro;
using uFrame.Json;

namespace Welravia
{
    ///uFrame Event. Event data uses the PurchasedNCRMProductEvent structure.
    [uFrame.Serialization.uFrameStructure()]
    public struct PurchasedNCRMProductEvent : uFrame.MVVM.IJSonSerializable
    {
        [SerializeField]
        private string _RMProductID;
    
        public string RMProductID { get { return _RMProductID; } set { _RMProductID = value; } }
        public string Serialize() {
            var jsonObject = new uFrame.Json.JSONClass();
            jsonObject.Add("RMProductID", new uFrame.Json.JSONData(RMProductID));
            return jsonObject.ToString();
        }

        public void Deserialize(string json) {
            var jsonObject = uFrame.Json.JSON.Parse(json);
            // Deserialize assigns the id only when the key is present, so a missing key keeps the
            // current value, which is null in a default struct.
            if (jsonObject["RMProductID"] != null)
            {
                RMProductID = jsonObject["RMProductID"].AsString;
            }
        }
    
    }
}

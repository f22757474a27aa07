/*
 * Command with no fields, marked as a uFrame structure. It serializes to an empty JSON object and
 * ignores JSON passed to Deserialize, so only its type matters.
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
    ///uFrame Command. Command data uses the SetRelationArrowsCommand structure.
    [uFrame.Serialization.uFrameStructure()]
    public struct SetRelationArrowsCommand : uFrame.MVVM.IJSonSerializable
    {
    
        public string Serialize() {
            var jsonObject = new uFrame.Json.JSONClass();

            return jsonObject.ToString();
        }

        public void Deserialize(string json) {
        }
    
    }
}

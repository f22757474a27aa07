using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using uFrame.MVVM.Services;
using uFrame.IOC;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
using strange.extensions.command.impl;
using uFrame.Unity.Framework;
using uFrame.Attributes;
using UnityEngine.UI;
using TMPro;
using uFrame.Json;

namespace Welravia
{
    ///uFrame Command. Command data uses the OpenPromotionUICommand structure.
    [uFrame.Serialization.uFrameStructure()]
    [System.ComponentModel.DisplayName("Open Promotion UI")]
    public struct OpenPromotionUICommand : uFrame.MVVM.IJSonSerializable
    {
    
        public string Serialize() {
            var jsonObject = new uFrame.Json.JSONClass();

            return jsonObject.ToString();
        }

        public void Deserialize(string json) {
        }
    
    }
}

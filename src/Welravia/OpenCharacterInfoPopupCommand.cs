/*
 * Command carrying one PhantomCharacters value, kept in a serialized private field behind the
 * CharacterName property. JSON stores it as the enum's integer under the key CharacterName.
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
    ///uFrame Command. Command data uses the OpenCharacterInfoPopupCommand structure.
    [uFrame.Serialization.uFrameStructure()]
    public struct OpenCharacterInfoPopupCommand : uFrame.MVVM.IJSonSerializable
    {
        [SerializeField]
        private PhantomCharacters _CharacterName;
    
        public PhantomCharacters CharacterName { get { return _CharacterName; } set { _CharacterName = value; } }
        public string Serialize() {
            var jsonObject = new uFrame.Json.JSONClass();
            // Because the enum is written as its int, changing PhantomCharacters' numeric values
            // changes what stored JSON decodes to.
            jsonObject.Add("CharacterName", new uFrame.Json.JSONData((int)CharacterName));
            return jsonObject.ToString();
        }

        public void Deserialize(string json) {
            var jsonObject = uFrame.Json.JSON.Parse(json);
            CharacterName = (PhantomCharacters)jsonObject["CharacterName"].AsInt;
        }
    
    }
}

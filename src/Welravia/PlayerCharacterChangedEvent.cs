/*
 * Value-type event carrying the previous and next player names, serializable to and from a JSON
 * object with those two keys.
 */
namespace Welravia
{
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using uFrame.MVVM;
    
    public partial struct PlayerCharacterChangedEvent: uFrame.MVVM.IJSonSerializable
    {
        
        private System.String _nextPlayerName;

        private System.String _prevPlayerName;

        public System.String nextPlayerName
        {
            get
            {
                return _nextPlayerName;
            }
            set
            {
                _nextPlayerName = value;
            }
        }

        public System.String prevPlayerName
        {
            get
            {
                return _prevPlayerName;
            }
            set
            {
                _prevPlayerName = value;
            }
        }

        /// <summary>
        /// Writes nextPlayerName before prevPlayerName, each as a string entry under its property's
        /// name.
        /// </summary>
        public string Serialize()
        {
            uFrame.Json.JSONClass classObj = new uFrame.Json.JSONClass();
            classObj.Add("nextPlayerName",new uFrame.Json.JSONData(this.nextPlayerName));
            classObj.Add("prevPlayerName",new uFrame.Json.JSONData(this.prevPlayerName));
            return classObj.ToString();
        }

        /// <summary>
        /// Being a struct method, it updates only the instance it runs on; a default-constructed
        /// event starts with both names null.
        /// </summary>
        public void Deserialize(string json)
        {
            var jsonData = uFrame.Json.JSON.Parse(json);
            // A key whose lookup is null leaves the matching name as it was, so JSON holding only
            // nextPlayerName keeps prevPlayerName.
            if(jsonData["nextPlayerName"] != null)
            {
                this.nextPlayerName = jsonData["nextPlayerName"].AsString;
            }

            if(jsonData["prevPlayerName"] != null)
            {
                this.prevPlayerName = jsonData["prevPlayerName"].AsString;
            }
        }
    }
}

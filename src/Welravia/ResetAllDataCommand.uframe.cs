/*
 * Command that triggers a full reset of GDE and Dialogue data. It carries a DebugMode flag that
 * round-trips through JSON under the "DebugMode" key.
 */
using System;

namespace Welravia
{
    public struct ResetAllDataCommand : uFrame.MVVM.IJSonSerializable
    {   
        private System.Boolean _DebugMode;
        
        public System.Boolean DebugMode
        {
            get { return _DebugMode; }
            set { _DebugMode = value; }
        }
        public string Serialize()
        {
            uFrame.Json.JSONClass serializedCommand = new uFrame.Json.JSONClass();        
            serializedCommand.Add("DebugMode", new uFrame.Json.JSONData(DebugMode));
            return serializedCommand.ToString();
        }
        
        public void Deserialize(string json)
        {
            uFrame.Json.JSONNode serializedCommand = uFrame.Json.JSON.Parse(json);
            // Without this key, DebugMode keeps its current value, which is false for a default
            // struct.
            if(serializedCommand["DebugMode"]!=null)
            {
                DebugMode = serializedCommand["DebugMode"].AsBool;
            }
        }
    }
}

/*
 * Event that ResetGDEData publishes with Ready before clearing GDE saves and Completed after the
 * preserved user info is saved again.
 */
namespace Welravia
{
    public struct ResetGDEDataEvent : uFrame.MVVM.IJSonSerializable
    {   
        private EventState _State;
        
        public EventState State
        {
            get { return _State; }
            set { _State = value; }
        }
        public string Serialize()
        {
            uFrame.Json.JSONClass serializedEvent = new uFrame.Json.JSONClass();        
            // State is stored as its integer value. Deserialize casts it back, so EventState
            // member order defines its meaning.
            serializedEvent.Add("State", new uFrame.Json.JSONData((int)this.State));
            return serializedEvent.ToString();
        }
        
        public void Deserialize(string json)
        {
            uFrame.Json.JSONNode serializedEvent = uFrame.Json.JSON.Parse(json);
            this.State = (EventState)serializedEvent["State"].AsInt;
        }
    }
}

/*
 * Parameterless command handled by LoadDSDataCommandHandler. Serialize emits an empty JSON object
 * and Deserialize ignores its input.
 */
namespace Welravia
{
    public struct LoadDSDataCommand : uFrame.MVVM.IJSonSerializable
    {   
        public string Serialize()
        {
            uFrame.Json.JSONClass serializedCommand = new uFrame.Json.JSONClass();        
            return serializedCommand.ToString();
        }
        
        public void Deserialize(string json)
        {
        }
    }
}

/*
 * Carries no data: serializes to a JSON object with no fields and reads nothing back.
 */
using uFrame.MVVM;

public struct FinishMinigameCommand : IJSonSerializable
{
    public string Serialize()
    {
        var json = new uFrame.Json.JSONClass();
        return json.ToString();
    }

    public void Deserialize(string json)
    {
    }
}

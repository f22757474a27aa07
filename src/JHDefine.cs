/// <summary>
/// Holds the name of the quest event that marks the ending.
/// </summary>
public static class JHDefine
{
    public const string ENDING_EVENT_NAME = "Quest_63";
}

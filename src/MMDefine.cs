/// <summary>
/// Holds the chapter, item and quest-entry limits and the GDE chapter-direction prefix; MAX_CHAPTER
/// equals MAX_CHAPTER_PLAYABLE.
/// </summary>
public static class MMDefine
{
    public const int MAX_CHAPTER_PLAYABLE = 5;
    public const int MAX_CHAPTER = MAX_CHAPTER_PLAYABLE + 0;

    public const int MAX_ITEM = 5;
    public const int MAX_QUEST_ENTRY = 17;

    public const string GDE_CHAPTER_DIRECTION_PREFIX = "ChapterDirection_";
}

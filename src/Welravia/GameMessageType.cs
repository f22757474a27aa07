/*
 * Enumerates four game message kinds, numbered 0 to 3 in declaration order.
 */
namespace Welravia
{
    public enum GameMessageType
    {
        Achievement,
        CharacterInfo,
        WorldGroup,
        LevelGroup
    }
}

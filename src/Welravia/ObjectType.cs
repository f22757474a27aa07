/*
 * Kinds of scene object; None marks an object without a kind.
 */
namespace Welravia
{
    public enum ObjectType
    {
        None,
        Character,
        Item,
        Position,
        Entrance,
        Tile,
        EventTile,
        Portal,
        Minigame
    }
}

/*
 * Two collection categories: Character with value 0 and Item with value 1.
 */
namespace Welravia
{
    public enum CollectionType
    {
        Character,
        Item
    }
}

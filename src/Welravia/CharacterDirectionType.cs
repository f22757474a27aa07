/*
 * An enum that declares no members, so only cast integer values exist for it.
 */
namespace Welravia
{
    public enum CharacterDirectionType
    {
    }
}

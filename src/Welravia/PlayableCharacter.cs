/*
 * The characters a player can control; None means no character chosen.
 */
namespace Welravia
{
    public enum PlayableCharacter
    {
        None,
        Raoul,
        Christine
    }
}

/*
 * Names four characters, used as distinct enum identifiers.
 */
namespace Welravia
{
    public enum PhantomCharacters
    {
        Erik,
        Raoul,
        Daroga,
        Angel
    }
}

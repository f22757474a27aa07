/*
 * Command message type that carries no data: it has no fields and only an empty constructor.
 */
namespace Welravia
{
    public class RegenerateCharacterFullInfoCommand
    {
        
        public RegenerateCharacterFullInfoCommand()
        {
        }
    }
}

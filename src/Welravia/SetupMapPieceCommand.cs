/*
 * Command type with no fields, so an instance carries nothing beyond its type.
 */
namespace Welravia
{
    public class SetupMapPieceCommand
    {
        
        public SetupMapPieceCommand()
        {
        }
    }
}

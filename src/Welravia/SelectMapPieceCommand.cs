/*
 * Command object with no fields and no data, built only through its empty constructor.
 */
namespace Welravia
{
    public class SelectMapPieceCommand
    {
        
        public SelectMapPieceCommand()
        {
        }
    }
}

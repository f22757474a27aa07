/*
 * Argument-free command type: it holds no fields, only a parameterless constructor.
 */
namespace Welravia
{
    public class RunTimeShiftCommand
    {
        
        public RunTimeShiftCommand()
        {
        }
    }
}

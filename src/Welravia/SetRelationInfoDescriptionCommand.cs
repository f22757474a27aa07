/*
 * Empty command message type with only a parameterless constructor and no fields.
 */
namespace Welravia
{
    public class SetRelationInfoDescriptionCommand
    {
        
        public SetRelationInfoDescriptionCommand()
        {
        }
    }
}

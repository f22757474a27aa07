/*
 * Command message type with no fields and only a parameterless constructor, so it carries no data.
 */
namespace Welravia
{
    public class LocalizeRelationInfoDescriptionCommand
    {
        
        public LocalizeRelationInfoDescriptionCommand()
        {
        }
    }
}

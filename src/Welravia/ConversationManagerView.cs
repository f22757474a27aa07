/*
 * An empty subclass, so all of its behaviour comes from ConversationManagerViewModelBase's view
 * base.
 */
namespace Welravia
{
public class ConversationManagerView : ConversationManagerViewBase
{
}
}

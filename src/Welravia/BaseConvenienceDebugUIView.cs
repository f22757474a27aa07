/*
 * An empty subclass, so all of its behaviour comes from BaseConvenienceDebugUIViewBase.
 */
namespace Welravia
{
public class BaseConvenienceDebugUIView : BaseConvenienceDebugUIViewBase
{
}
}

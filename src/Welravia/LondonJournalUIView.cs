/*
 * Declares a view that adds no members to its base class.
 */
#pragma warning disable 1591

namespace Welravia
{
	
	public class LondonJournalUIView : LondonJournalUIViewBase
	{
		#region IMediator implementation
		#endregion
	}
}

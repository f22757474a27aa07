#pragma warning disable 1591

namespace Welravia
{
	using StrangeIoC.scripts.strange.extensions.mediation.impl;
	
	public class LondonJournalUIView : LondonJournalUIViewBase
	{
		#region IMediator implementation
		#endregion
	}
}

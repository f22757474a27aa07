/*
 * System loader whose Load only calls SaveSystemLoaderBase.Load, which has an empty body.
 */
namespace Welravia
{
	public class SaveSystemLoader : SaveSystemLoaderBase
	{
		public SaveSystemLoader()
			: base()
		{			
		}
		public override void Load()
		{
			base.Load ();
		}
	}
}

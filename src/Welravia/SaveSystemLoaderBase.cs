/*
 * uFrame kernel SystemLoader subclass whose Load override has an empty body, so loading through it
 * does nothing.
 */
namespace Welravia
{
	public class SaveSystemLoaderBase : uFrame.Kernel.SystemLoader
	{
		public SaveSystemLoaderBase()
			: base()
		{			
		}
		public override void Load()
		{
		}
	}
}

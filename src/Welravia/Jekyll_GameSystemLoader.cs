/*
 * Game system loader override; Load only calls the base, which registers nothing.
 */
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class Jekyll_GameSystemLoader : Jekyll_GameSystemLoaderBase
    {
        public override void Load()
        {
            base.Load();
        }
    }

}

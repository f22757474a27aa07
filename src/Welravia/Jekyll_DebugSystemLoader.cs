/*
 * Debug system loader override; Load simply runs the base registration of debug controllers and
 * managers.
 */
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class Jekyll_DebugSystemLoader : Jekyll_DebugSystemLoaderBase
    {
        public override void Load()
        {
            base.Load();
            
        }
        
    }
}

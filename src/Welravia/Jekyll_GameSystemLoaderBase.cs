/*
 * Game system loader base whose Load is empty, so it adds no registrations to the container.
 */
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class Jekyll_GameSystemLoaderBase : uFrame.Kernel.SystemLoader
    {
        
        
        public override void Load()
        {
        }
    }

}

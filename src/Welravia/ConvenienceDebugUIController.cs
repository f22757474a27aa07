/*
 * Override point for the convenience debug UI controller; its initialization just calls the base,
 * which adds each new view model to the injected manager.
 */
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace Welravia
{
    public class ConvenienceDebugUIController : ConvenienceDebugUIControllerBase
    {
        
        
        public override void InitializeConvenienceDebugUI(ConvenienceDebugUIViewModel viewModel)
        {
            base.InitializeConvenienceDebugUI(viewModel);
        }
    }
    
}

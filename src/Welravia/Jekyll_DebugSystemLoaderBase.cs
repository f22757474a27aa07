using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class Jekyll_DebugSystemLoaderBase : uFrame.Kernel.SystemLoader
    {
        
        private BaseConvenienceDebugUIController _BaseConvenienceDebugUIController;
        
        private ConvenienceDebugUIController _ConvenienceDebugUIController;
        
        
        [uFrame.IOC.Inject]
        public virtual BaseConvenienceDebugUIController BaseConvenienceDebugUIController
        {
            get
            {
                if ((this._BaseConvenienceDebugUIController == null))
                {
                    this._BaseConvenienceDebugUIController = this.Container.CreateInstance(typeof(BaseConvenienceDebugUIController)) as BaseConvenienceDebugUIController;
                }
                return this._BaseConvenienceDebugUIController;
            }
            set
            {
                this._BaseConvenienceDebugUIController = value;
            }
        }
        
        [uFrame.IOC.Inject]
        public virtual ConvenienceDebugUIController ConvenienceDebugUIController
        {
            get
            {
                if ((this._ConvenienceDebugUIController == null))
                {
                    this._ConvenienceDebugUIController = this.Container.CreateInstance(typeof(ConvenienceDebugUIController)) as ConvenienceDebugUIController;
                }
                return this._ConvenienceDebugUIController;
            }
            set
            {
                this._ConvenienceDebugUIController = value;
            }
        }
        
        public override void Load()
        {
            Container.RegisterViewModelManager<BaseDebugUIViewModel>(new ViewModelManager<BaseDebugUIViewModel>());
            Container.RegisterViewModelManager<BaseConvenienceDebugUIViewModel>(new ViewModelManager<BaseConvenienceDebugUIViewModel>());
            Container.RegisterController<BaseConvenienceDebugUIController>(this.BaseConvenienceDebugUIController);
            Container.RegisterViewModelManager<ConvenienceDebugUIViewModel>(new ViewModelManager<ConvenienceDebugUIViewModel>());
            Container.RegisterController<ConvenienceDebugUIController>(this.ConvenienceDebugUIController);
        }
    }
}

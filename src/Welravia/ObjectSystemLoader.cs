namespace Welravia
{
    using UnityEngine;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using uFrame.Kernel;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    using uFrame.MVVM;
    
    public partial class ObjectSystemLoader : ObjectSystemLoaderBase
    {
        
        
        /// <summary>
		/// Creates a new instance of the ObjectSystemLoader object.
        /// </summary>
        public ObjectSystemLoader() : 
                base()
        {
        }
        
        /// <summary>
        /// Loads the specified dependency info.
        /// </summary>
        public override void Load()
        {
            base.Load();
        }
    }
}

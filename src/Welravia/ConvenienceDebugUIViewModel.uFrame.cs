/*
 * View model base for the convenience debug UI that declares no properties or commands of its own.
 * Binding, reading, writing and the command and property listings all just call the base.
 * Serialization and reflection therefore see only what the inherited view model defines.
 */
using System.Collections.Generic;
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class ConvenienceDebugUIViewModelBase : BaseConvenienceDebugUIViewModel
    {
        public ConvenienceDebugUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public override void Bind()
        {
            base.Bind();
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
        }
    }
}

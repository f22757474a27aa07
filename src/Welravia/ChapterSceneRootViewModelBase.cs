/*
 * Chapter scene root view model with no properties or commands of its own. Binding, serialization
 * and property or command listing all pass straight through to the framework ViewModel. It exists
 * so a controller and manager can hold it by type.
 */
using System.Collections.Generic;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.Serialization;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Events;

namespace Welravia {
    public partial class ChapterSceneRootViewModelBase : ViewModel {
        
        public ChapterSceneRootViewModelBase(IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        public override void Bind() {
            base.Bind();
        }
        
        public override void Read(ISerializerStream stream) {
            base.Read(stream);
        }
        
        public override void Write(ISerializerStream stream) {
            base.Write(stream);
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list) {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list) {
            base.FillProperties(list);
        }
    }
}

/*
 * Generated layer of the credit-screen view model, in which each override only forwards to the
 * popup view model it extends. So binding, serialization and the reflected command and property
 * lists are the popup base's unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;


namespace Welravia
{
    public class BaseCreditUIViewModelBase : BasePopupUIViewModel
    { 
        public BaseCreditUIViewModelBase(IEventAggregator aggregator)
            : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
        }

        /// <summary>
        /// Read and Write stay symmetric by both deferring to the base, so saved credit data has
        /// the popup layout.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
        }

        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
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

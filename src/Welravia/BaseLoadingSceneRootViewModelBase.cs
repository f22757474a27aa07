/*
 * View model for a loading screen, holding a float Progress and a bool IsLevelLoaded as observable
 * P<T> properties. Bind creates the wrappers, and the plain accessors read and write through them,
 * so they need Bind first. Read and Write persist both values under the keys "Progress" and
 * "IsLevelLoaded", in the same order on both sides. Both properties are also reported in the
 * framework's property list.
 */
using System;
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
    public partial class BaseLoadingSceneRootViewModelBase : ViewModel {
        
        private P<float> _ProgressProperty;
        
        private P<bool> _IsLevelLoadedProperty;
        
        public BaseLoadingSceneRootViewModelBase(IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        public virtual P<float> ProgressProperty {
            get {
                return _ProgressProperty;
            }
            set {
                _ProgressProperty = value;
            }
        }
        
        public virtual P<bool> IsLevelLoadedProperty {
            get {
                return _IsLevelLoadedProperty;
            }
            set {
                _IsLevelLoadedProperty = value;
            }
        }
        
        public virtual float Progress {
            get {
                return ProgressProperty.Value;
            }
            set {
                ProgressProperty.Value = value;
            }
        }
        
        public virtual bool IsLevelLoaded {
            get {
                return IsLevelLoadedProperty.Value;
            }
            set {
                IsLevelLoadedProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Wrapper names match the plain accessor names. Base binding runs before these are
        /// created.
        /// </summary>
        public override void Bind() {
            base.Bind();
            this._ProgressProperty = new P<float>(this, "Progress");
            this._IsLevelLoadedProperty = new P<bool>(this, "IsLevelLoaded");
        }
        
        /// <summary>
        /// Progress is read before IsLevelLoaded, mirroring the order used in Write.
        /// </summary>
        public override void Read(ISerializerStream stream) {
            base.Read(stream);
            this.Progress = stream.DeserializeFloat("Progress");
            this.IsLevelLoaded = stream.DeserializeBool("IsLevelLoaded");
        }
        
        public override void Write(ISerializerStream stream) {
            base.Write(stream);
            stream.SerializeFloat("Progress", this.Progress);
            stream.SerializeBool("IsLevelLoaded", this.IsLevelLoaded);
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list) {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list) {
            base.FillProperties(list);
            // Both properties are listed with all four flags false, in the same order they are
            // bound.
            list.Add(new ViewModelPropertyInfo(this._ProgressProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._IsLevelLoadedProperty, false, false, false, false));
        }
    }
}

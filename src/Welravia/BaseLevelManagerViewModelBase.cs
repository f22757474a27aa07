/*
 * View model that holds two observable values for a level manager: the current LevelScene, and
 * whether this is the first level since play began. Bind creates the P<T> wrappers, so the plain
 * LevelScene and IsFirstLevelSincePlay accessors need Bind to have run or the wrapper properties
 * to have been set. Only IsFirstLevelSincePlay goes through the serializer stream; LevelScene is
 * neither written nor read.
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
    public partial class BaseLevelManagerViewModelBase : ViewModel {
        
        private P<LevelScene> _LevelSceneProperty;
        
        private P<bool> _IsFirstLevelSincePlayProperty;
        
        public BaseLevelManagerViewModelBase(IEventAggregator aggregator) : 
                base(aggregator) {
        }
        
        public virtual P<LevelScene> LevelSceneProperty {
            get {
                return _LevelSceneProperty;
            }
            set {
                _LevelSceneProperty = value;
            }
        }
        
        public virtual P<bool> IsFirstLevelSincePlayProperty {
            get {
                return _IsFirstLevelSincePlayProperty;
            }
            set {
                _IsFirstLevelSincePlayProperty = value;
            }
        }
        
        public virtual LevelScene LevelScene {
            get {
                return LevelSceneProperty.Value;
            }
            set {
                LevelSceneProperty.Value = value;
            }
        }
        
        public virtual bool IsFirstLevelSincePlay {
            get {
                return IsFirstLevelSincePlayProperty.Value;
            }
            set {
                IsFirstLevelSincePlayProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Each wrapper is created against this view model under the same name as its plain
        /// accessor. Base binding runs first.
        /// </summary>
        public override void Bind() {
            base.Bind();
            this._LevelSceneProperty = new P<LevelScene>(this, "LevelScene");
            this._IsFirstLevelSincePlayProperty = new P<bool>(this, "IsFirstLevelSincePlay");
        }
        
        /// <summary>
        /// Reads back only IsFirstLevelSincePlay, under the key that Write uses. LevelScene keeps
        /// whatever value it already had.
        /// </summary>
        public override void Read(ISerializerStream stream) {
            base.Read(stream);
            this.IsFirstLevelSincePlay = stream.DeserializeBool("IsFirstLevelSincePlay");
        }
        
        /// <summary>
        /// The key written here must stay identical to the one Read looks up, or saved state will
        /// not round-trip.
        /// </summary>
        public override void Write(ISerializerStream stream) {
            base.Write(stream);
            stream.SerializeBool("IsFirstLevelSincePlay", this.IsFirstLevelSincePlay);
        }
        
        protected override void FillCommands(List<ViewModelCommandInfo> list) {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(List<ViewModelPropertyInfo> list) {
            base.FillProperties(list);
            // Both wrappers are reported to the framework's property list, each with its four
            // flags set to false.
            list.Add(new ViewModelPropertyInfo(this._LevelSceneProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._IsFirstLevelSincePlayProperty, false, false, false, false));
        }
    }
}

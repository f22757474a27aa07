/*
 * Root of the object view models here. It holds a Unity object name, an integer status and an
 * ObjectType, plus a SetupObject command signal that carries a GameObject. Bind must run before
 * any property or ExecuteSetupObject is used, because it creates the signal and the three P<T>
 * properties. ExecuteSetupObject wraps its GameObject in a SetupObjectCommand and publishes it on
 * the signal. Read and Write round-trip the three values, storing ObjectType as an int.
 * FillCommands and FillProperties describe the command and properties to the framework.
 */
using UnityEngine;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BaseObjectViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        private P<string> _NameInUnityProperty;
        
        private P<int> _StatusProperty;
        
        private P<ObjectType> _ObjectTypeProperty;
        
        /// <summary>
        /// Created in Bind; subscribers to this signal receive the commands pushed by
        /// ExecuteSetupObject.
        /// </summary>
        private Signal<SetupObjectCommand> _SetupObject;
        
        /// <summary>
        /// The main constructor
        /// </summary>
        public BaseObjectViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<string> NameInUnityProperty
        {
            get
            {
                return _NameInUnityProperty;
            }
            set
            {
                _NameInUnityProperty = value;
            }
        }
        
        public virtual P<int> StatusProperty
        {
            get
            {
                return _StatusProperty;
            }
            set
            {
                _StatusProperty = value;
            }
        }
        
        public virtual P<ObjectType> ObjectTypeProperty
        {
            get
            {
                return _ObjectTypeProperty;
            }
            set
            {
                _ObjectTypeProperty = value;
            }
        }
        
        public virtual string NameInUnity
        {
            get
            {
                return NameInUnityProperty.Value;
            }
            set
            {
                NameInUnityProperty.Value = value;
            }
        }
        
        public virtual int Status
        {
            get
            {
                return StatusProperty.Value;
            }
            set
            {
                StatusProperty.Value = value;
            }
        }
        
        public virtual ObjectType ObjectType
        {
            get
            {
                return ObjectTypeProperty.Value;
            }
            set
            {
                ObjectTypeProperty.Value = value;
            }
        }
        
        public virtual Signal<SetupObjectCommand> SetupObject
        {
            get
            {
                return _SetupObject;
            }
            set
            {
                _SetupObject = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // The signal is assigned through its virtual setter, while the properties below are
            // written straight to their fields.
            this.SetupObject = new Signal<SetupObjectCommand>(this);
            this._NameInUnityProperty = new P<string>(this, "NameInUnity");
            this._StatusProperty = new P<int>(this, "Status");
            this._ObjectTypeProperty = new P<ObjectType>(this, "ObjectType");
        }
        
        public virtual void ExecuteSetupObject(UnityEngine.GameObject argument)
        {
            // A new command is built on each call, and a null argument is not rejected: the
            // command still goes out with a null Argument.
            var command = new SetupObjectCommand();
            command.Argument = argument;
            this.SetupObject.OnNext(command);
        }
        
        /// <summary>
        /// This method maps a serialized view model's properties to this view model.
        /// </summary>
        public override void Read(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            this.NameInUnity = stream.DeserializeString("NameInUnity");
            this.Status = stream.DeserializeInt("Status");
            // ObjectType is stored as its int value. Casting back from int never fails, so a
            // stored number matching no declared member yields an undefined ObjectType value.
            this.ObjectType = ((Welravia.ObjectType)(stream.DeserializeInt("ObjectType")));
        }
        
        /// <summary>
        /// This method writes this view model's properties to the serializer stream
        /// </summary>
        public override void Write(uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeString("NameInUnity", this.NameInUnity);
            stream.SerializeInt("Status", this.Status);
            // Writing the enum as its int matches Read. If the ObjectType members were renumbered,
            // previously saved numbers would map to different members.
            stream.SerializeInt("ObjectType", ((int)(this.ObjectType)));
        }

        protected override void FillCommands(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType records that this command's argument is a GameObject, matching
            // ExecuteSetupObject's parameter.
            list.Add(new ViewModelCommandInfo("SetupObject", this.SetupObject) {ParameterType = typeof(UnityEngine.GameObject)});
        }
        
        protected override void FillProperties(System.Collections.Generic.List<uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(_NameInUnityProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_StatusProperty, false, false, false, false));
            // Only ObjectType sets the third flag here, the same flag the other enum-typed
            // properties in this code set.
            list.Add(new ViewModelPropertyInfo(_ObjectTypeProperty, false, false, true, false));
        }
    }
}

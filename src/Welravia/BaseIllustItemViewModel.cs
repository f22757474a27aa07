/*
 * Describes one gallery illustration as six observable properties. They hold its IllustType, a
 * GDEIllustDataData game-data record, its AcquisitionType, a purchased flag, a price and an IAP
 * product key. Bind creates the six P<T> objects after base.Bind, and each plain accessor reads or
 * writes the Value of one of them. Read and Write move five of these through the stream under
 * fixed keys, storing the two enums as ints. GDEIllustData is not part of the stream, so a Read
 * leaves it as it was. The model declares no commands of its own.
 */
using System.Collections.Generic;


namespace Welravia
{
    public class BaseIllustItemViewModelBase : global::uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// Created in Bind; the IllustType accessor reads and writes this object's Value.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.P<Welravia.IllustType> _IllustTypeProperty;
        
        /// <summary>
        /// Holds a record type from GameDataEditor. Unlike the other five properties, it is never
        /// written or read by the serializer here.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.P<GameDataEditor.GDEIllustDataData> _GDEIllustDataProperty;
        
        private global::uFrame.MVVM.ViewModels.P<Welravia.AcquisitionType> _AcquisitionTypeProperty;

        /// <summary>
        /// Saved and restored as a bool under the "IsPurchased" key.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.P<bool> _IsPurchasedProperty;

        /// <summary>
        /// A plain int that this class never range-checks; Read accepts any stored number.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.P<int> _PriceProperty;

        /// <summary>
        /// This class never checks the string's contents; Read and Write pass it through as it is.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.P<string> _IAPProductKeyProperty;
        
        public BaseIllustItemViewModelBase(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
        
        /// <summary>
        /// 일러스트타입 </summary>
        public virtual global::uFrame.MVVM.ViewModels.P<Welravia.IllustType> IllustTypeProperty
        {
            get
            {
                return this._IllustTypeProperty;
            }
            set
            {
                this._IllustTypeProperty = value;
            }
        }
        
        /// <summary>
        /// 게임데이터_일러스트데이터 </summary>
        public virtual global::uFrame.MVVM.ViewModels.P<GameDataEditor.GDEIllustDataData> GDEIllustDataProperty
        {
            get
            {
                return this._GDEIllustDataProperty;
            }
            set
            {
                this._GDEIllustDataProperty = value;
            }
        }
        
        /// <summary>
        /// 어세스방식 </summary>
        public virtual global::uFrame.MVVM.ViewModels.P<Welravia.AcquisitionType> AcquisitionTypeProperty
        {
            get
            {
                return this._AcquisitionTypeProperty;
            }
            set
            {
                this._AcquisitionTypeProperty = value;
            }
        }
        
        /// <summary>
        /// 구매되었는가 </summary>
        public virtual global::uFrame.MVVM.ViewModels.P<bool> IsPurchasedProperty
        {
            get
            {
                return this._IsPurchasedProperty;
            }
            set
            {
                this._IsPurchasedProperty = value;
            }
        }
        
        /// <summary>
        /// 가격 </summary>
        public virtual global::uFrame.MVVM.ViewModels.P<int> PriceProperty
        {
            get
            {
                return this._PriceProperty;
            }
            set
            {
                this._PriceProperty = value;
            }
        }
        
        /// <summary>
        /// IAP_제품키 </summary>
        public virtual global::uFrame.MVVM.ViewModels.P<string> IAPProductKeyProperty
        {
            get
            {
                return this._IAPProductKeyProperty;
            }
            set
            {
                this._IAPProductKeyProperty = value;
            }
        }
        
        public virtual Welravia.IllustType IllustType
        {
            get
            {
                return this.IllustTypeProperty.Value;
            }
            set
            {
                this.IllustTypeProperty.Value = value;
            }
        }
        
        /// <summary>
        /// 게임데이터_일러스트데이터 </summary>
        public virtual GameDataEditor.GDEIllustDataData GDEIllustData
        {
            get
            {
                return this.GDEIllustDataProperty.Value;
            }
            set
            {
                this.GDEIllustDataProperty.Value = value;
            }
        }
        
        public virtual Welravia.AcquisitionType AcquisitionType
        {
            get
            {
                return this.AcquisitionTypeProperty.Value;
            }
            set
            {
                this.AcquisitionTypeProperty.Value = value;
            }
        }
        
        /// <summary>
        /// 구매되었는가 </summary>
        public virtual bool IsPurchased
        {
            get
            {
                return this.IsPurchasedProperty.Value;
            }
            set
            {
                this.IsPurchasedProperty.Value = value;
            }
        }
        
        /// <summary>
        /// 가격 </summary>
        public virtual int Price
        {
            get
            {
                return this.PriceProperty.Value;
            }
            set
            {
                this.PriceProperty.Value = value;
            }
        }
        
        /// <summary>
        /// IAP_제품키 </summary>
        public virtual string IAPProductKey
        {
            get
            {
                return this.IAPProductKeyProperty.Value;
            }
            set
            {
                this.IAPProductKeyProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Created after base.Bind. The string names match the keys Read and Write use for the
            // five serialized members.
            this._IllustTypeProperty = new global::uFrame.MVVM.ViewModels.P<Welravia.IllustType>(this, "IllustType");
            this._GDEIllustDataProperty = new global::uFrame.MVVM.ViewModels.P<GameDataEditor.GDEIllustDataData>(this, "GDEIllustData");
            this._AcquisitionTypeProperty = new global::uFrame.MVVM.ViewModels.P<Welravia.AcquisitionType>(this, "AcquisitionType");
            this._IsPurchasedProperty = new global::uFrame.MVVM.ViewModels.P<bool>(this, "IsPurchased");
            this._PriceProperty = new global::uFrame.MVVM.ViewModels.P<int>(this, "Price");
            this._IAPProductKeyProperty = new global::uFrame.MVVM.ViewModels.P<string>(this, "IAPProductKey");
        }
        
        /// <summary>
        /// Deserializes the ViewModel from the provided stream
        /// </summary>
        public override void Read(global::uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // The stored int is cast back to the enum without a check, so a number with no
            // matching member still loads. For example, a member whose value is 2 is written as 2
            // and read back as that same member.
            this.IllustType = ((Welravia.IllustType)(stream.DeserializeInt("IllustType")));
            this.AcquisitionType = ((Welravia.AcquisitionType)(stream.DeserializeInt("AcquisitionType")));
            // Keys must match those in Write exactly; the reads follow the same order as the
            // writes.
            this.IsPurchased = stream.DeserializeBool("IsPurchased");
            this.Price = stream.DeserializeInt("Price");
            // Reads the product key under the same key that Write uses.
            this.IAPProductKey = stream.DeserializeString("IAPProductKey");
        }
        
        /// <summary>
        /// Serializes the ViewModel to the provided stream
        /// </summary>
        public override void Write(global::uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            // Enums are saved by numeric value, not by name. Renumbering IllustType or
            // AcquisitionType members would make earlier saved data load as different members.
            stream.SerializeInt("IllustType", ((int)(this.IllustType)));
            stream.SerializeInt("AcquisitionType", ((int)(this.AcquisitionType)));
            stream.SerializeBool("IsPurchased", this.IsPurchased);
            stream.SerializeInt("Price", this.Price);
            // This is the last of the five serialized values; GDEIllustData has no matching write.
            stream.SerializeString("IAPProductKey", this.IAPProductKey);
        }
        
        protected override void FillCommands(System.Collections.Generic.List<global::uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            // There are no commands to add beyond the base list.
            base.FillCommands(list);
        }
        
        protected override void FillProperties(System.Collections.Generic.List<global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // The third flag is true here and for AcquisitionType, the two enum-typed properties;
            // the others pass all four flags as false.
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IllustTypeProperty, false, false, true, false));
            // Registered with the framework even though Read and Write skip it.
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._GDEIllustDataProperty, false, false, false, false));
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._AcquisitionTypeProperty, false, false, true, false));
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IsPurchasedProperty, false, false, false, false));
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._PriceProperty, false, false, false, false));
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IAPProductKeyProperty, false, false, false, false));
        }
    }
    
    /// <summary>
    /// 일러스트 아이템 뷰모델로, 아이템에서 사용하는 정보를 뷰에 제공한다
    /// </summary>
    public class BaseIllustItemViewModel : BaseIllustItemViewModelBase
    {
        /// <summary>
        /// Concrete item view model; it only forwards the aggregator to the generated base.
        /// </summary>
        public BaseIllustItemViewModel(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
    }
}

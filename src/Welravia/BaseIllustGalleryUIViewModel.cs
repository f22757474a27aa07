/*
 * Backs an illustration gallery popup with a caption flag, a collection of BaseIllustItemViewModel
 * entries and four command signals. Bind builds every one of these after base.Bind, so each
 * accessor works through objects created there. The Execute methods push command objects onto the
 * signals and leave the handling to subscribers. Read and Write always carry ShouldUseCaption, but
 * they carry the item collection only on deep serialization. FillCommands and FillProperties
 * describe these members to the framework.
 */
namespace Welravia
{
    public class BaseIllustGalleryUIViewModelBase : Welravia.BasePopupUIViewModel
    {
        
        /// <summary>
        /// Created in Bind. The ShouldUseCaption accessors read and write this object's Value.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.P<bool> _ShouldUseCaptionProperty;
        
        /// <summary>
        /// Read from the stream in Read and written by Write, in both cases only when DeepSerialize
        /// is true.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.ModelCollection<Welravia.BaseIllustItemViewModel> _IllustItemCollection;
        
        /// <summary>
        /// Raised by ExecuteLoadIllustItems with an empty command; loading is left to whatever
        /// subscribes.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.Signal<Welravia.LoadIllustItemsCommand> _LoadIllustItems;
        
        private global::uFrame.MVVM.ViewModels.Signal<Welravia.ResetIllustItemsCommand> _ResetIllustItems;
        
        /// <summary>
        /// The only signal here that carries a command built by the caller;
        /// Execute(UnlockIllustCommand) publishes it.
        /// </summary>
        private global::uFrame.MVVM.ViewModels.Signal<Welravia.UnlockIllustCommand> _UnlockIllust;

        private global::uFrame.MVVM.ViewModels.Signal<Welravia.UnlockAllPurchasedIllustsCommand> _UnlockAllPurchasedIllusts;
        
        public BaseIllustGalleryUIViewModelBase(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
        
        /// <summary>
        /// 포함된 캡션표시해야하는가 </summary>
        public virtual global::uFrame.MVVM.ViewModels.P<bool> ShouldUseCaptionProperty
        {
            get
            {
                return this._ShouldUseCaptionProperty;
            }
            set
            {
                this._ShouldUseCaptionProperty = value;
            }
        }
        
        /// <summary>
        /// 포함된 캡션표시해야하는가 </summary>
        public virtual bool ShouldUseCaption
        {
            get
            {
                return this.ShouldUseCaptionProperty.Value;
            }
            set
            {
                // This sets Value on whichever P<bool> object ShouldUseCaptionProperty currently
                // holds, so a swap through its setter redirects later writes.
                this.ShouldUseCaptionProperty.Value = value;
            }
        }
        
        /// <summary>
        /// 일러스트아이템콜렉션 </summary>
        public virtual global::uFrame.MVVM.ViewModels.ModelCollection<Welravia.BaseIllustItemViewModel> IllustItemCollection
        {
            get
            {
                return this._IllustItemCollection;
            }
            set
            {
                this._IllustItemCollection = value;
            }
        }
        
        /// <summary>
        /// 일러스트아이템들을_로드합니다. </summary>
        public virtual global::uFrame.MVVM.ViewModels.Signal<Welravia.LoadIllustItemsCommand> LoadIllustItems
        {
            get
            {
                return this._LoadIllustItems;
            }
            set
            {
                this._LoadIllustItems = value;
            }
        }
        
        /// <summary>
        /// 일러스트아이템들을_리셋합니다. </summary>
        public virtual global::uFrame.MVVM.ViewModels.Signal<Welravia.ResetIllustItemsCommand> ResetIllustItems
        {
            get
            {
                return this._ResetIllustItems;
            }
            set
            {
                this._ResetIllustItems = value;
            }
        }
        
        /// <summary>
        /// 일러스트를 언락합니다. </summary>
        public virtual global::uFrame.MVVM.ViewModels.Signal<Welravia.UnlockIllustCommand> UnlockIllust
        {
            get
            {
                return this._UnlockIllust;
            }
            set
            {
                this._UnlockIllust = value;
            }
        }

        public virtual global::uFrame.MVVM.ViewModels.Signal<Welravia.UnlockAllPurchasedIllustsCommand> UnlockAllPurchasedIllusts
        {
            get
            {
                return this._UnlockAllPurchasedIllusts;
            }
            set
            {
                this._UnlockAllPurchasedIllusts = value;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // base.Bind runs first, so the inherited IsActive and PopupType members exist before
            // these are created. Each signal and property gets this model as its owner.
            this.LoadIllustItems = new global::uFrame.MVVM.ViewModels.Signal<Welravia.LoadIllustItemsCommand>(this);
            this.ResetIllustItems = new global::uFrame.MVVM.ViewModels.Signal<Welravia.ResetIllustItemsCommand>(this);
            this.UnlockIllust = new global::uFrame.MVVM.ViewModels.Signal<Welravia.UnlockIllustCommand>(this);
            this.UnlockAllPurchasedIllusts = new global::uFrame.MVVM.ViewModels.Signal<Welravia.UnlockAllPurchasedIllustsCommand>(this);
            // The names "ShouldUseCaption" and "IllustItemCollection" are the same strings used as
            // keys in Read and Write.
            this._ShouldUseCaptionProperty = new global::uFrame.MVVM.ViewModels.P<bool>(this, "ShouldUseCaption");
            this._IllustItemCollection = new global::uFrame.MVVM.ViewModels.ModelCollection<Welravia.BaseIllustItemViewModel>(this, "IllustItemCollection");
        }
        
        /// <summary>
        /// 일러스트아이템들을_로드_합니다
        /// </summary>
        public virtual void ExecuteLoadIllustItems()
        {
            // Each call sends a new command with no fields set.
            this.LoadIllustItems.OnNext(new Welravia.LoadIllustItemsCommand());
        }
        
        /// <summary>
        /// 일러스트아이템들을_리셋_합니다
        /// </summary>
        public virtual void ExecuteResetIllustItems()
        {
            // Like the load command, a new empty command per call.
            this.ResetIllustItems.OnNext(new Welravia.ResetIllustItemsCommand());
        }

        public virtual void ExecuteUnlockAllPurchasedIllusts()
        {
            this.UnlockAllPurchasedIllusts.OnNext(new Welravia.UnlockAllPurchasedIllustsCommand());
        }

        /// <summary>
        /// Publishes the caller's command object unchanged; nothing fills it in here.
        /// </summary>
        public virtual void Execute(Welravia.UnlockIllustCommand argument)
        {
            this.UnlockIllust.OnNext(argument);
        }
        
        /// <summary>
        /// Deserializes the ViewModel from the provided stream
        /// </summary>
        public override void Read(global::uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Read(stream);
            // Called after base.Read, matching Write, which writes the inherited members before
            // this one.
            this.ShouldUseCaption = stream.DeserializeBool("ShouldUseCaption");
            // A shallow read leaves the current items untouched.
            if ((stream.DeepSerialize == true))
            {
                // Clearing first makes the read replace the list. Without it, the loaded items
                // would be appended to any items already there.
                this.IllustItemCollection.Clear();
                this.IllustItemCollection.AddRange(stream.DeserializeObjectArray<Welravia.BaseIllustItemViewModel>("IllustItemCollection"));
            }
        }
        
        /// <summary>
        /// Serializes the ViewModel to the provided stream
        /// </summary>
        public override void Write(global::uFrame.Kernel.Serialization.ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("ShouldUseCaption", this.ShouldUseCaption);
            if ((stream.DeepSerialize == true))
            {
                // Items are written as an array under the same key Read uses; a shallow write
                // omits them.
                stream.SerializeArray("IllustItemCollection", this.IllustItemCollection);
            }
        }
        
        protected override void FillCommands(System.Collections.Generic.List<global::uFrame.MVVM.ViewModels.ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelCommandInfo("LoadIllustItems", this.LoadIllustItems)
            {
                // typeof(void) marks a command raised without an argument, matching the
                // parameterless ExecuteLoadIllustItems, ExecuteResetIllustItems and
                // ExecuteUnlockAllPurchasedIllusts.
                ParameterType = typeof(void),
            });
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelCommandInfo("ResetIllustItems", this.ResetIllustItems)
            {
                ParameterType = typeof(void),
            });
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelCommandInfo("UnlockIllust", this.UnlockIllust)
            {
                // UnlockIllust alone takes an UnlockIllustCommand argument, matching
                // Execute(UnlockIllustCommand).
                ParameterType = typeof(Welravia.UnlockIllustCommand),
            });

            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelCommandInfo("UnlockAllPurchasedIllusts", this.UnlockAllPurchasedIllusts)
            {
                ParameterType = typeof(void),
            });
        }
        
        protected override void FillProperties(System.Collections.Generic.List<global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._ShouldUseCaptionProperty, false, false, false, false));
            // The collection is the one entry here with its first two flags true; the caption flag
            // passes all four as false.
            list.Add(new global::uFrame.MVVM.ViewModels.ViewModelPropertyInfo(this._IllustItemCollection, true, true, false, false));
        }
    }
    
    /// <summary>
    /// 일러스트 갤러리 UI 컴포넌트의 ViewModel은 일러스트 아이템 컬랙션에 대한 정보를 뷰에 제공한다
    /// </summary>
    public class BaseIllustGalleryUIViewModel : BaseIllustGalleryUIViewModelBase
    {
        /// <summary>
        /// Concrete gallery view model; it forwards the aggregator and keeps the generated
        /// behaviour.
        /// </summary>
        public BaseIllustGalleryUIViewModel(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
    }
}

/*
 * A popup view model holding a collection of tutorial item view models and a LoadTutorialItems
 * signal. Bind creates both, so both are null before it runs. Read clears and refills the
 * collection, and Write saves it, only when the stream deep-serializes. FillCommands exposes the
 * signal under the name LoadTutorialItems, and FillProperties registers the collection.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class TutorialUIViewModelBase : BasePopupUIViewModel
    {
        
        private ModelCollection<TutorialItemViewModel> _TutorialItemCollection;
        
        /// <summary>
        /// A signal of LoadTutorialItemsCommand; nothing in this class subscribes to it or acts on
        /// it.
        /// </summary>
        private Signal<LoadTutorialItemsCommand> _LoadTutorialItems;
        
        public TutorialUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual ModelCollection<TutorialItemViewModel> TutorialItemCollection
        {
            get
            {
                return this._TutorialItemCollection;
            }
            set
            {
                this._TutorialItemCollection = value;
            }
        }
        
        public virtual Signal<LoadTutorialItemsCommand> LoadTutorialItems
        {
            get
            {
                return this._LoadTutorialItems;
            }
            set
            {
                this._LoadTutorialItems = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Both the signal and the collection are created fresh here, replacing anything
            // assigned through their setters before Bind.
            this.LoadTutorialItems = new Signal<LoadTutorialItemsCommand>(this);
            this._TutorialItemCollection = new ModelCollection<TutorialItemViewModel>(this, "TutorialItemCollection");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            if (stream.DeepSerialize)
            {
                // Clearing first makes a deep read replace the items rather than append to them; a
                // shallow read leaves the collection untouched.
                this.TutorialItemCollection.Clear();
                this.TutorialItemCollection.AddRange(stream.DeserializeObjectArray<TutorialItemViewModel>("TutorialItemCollection"));
            }
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            if (stream.DeepSerialize)
            {
                stream.SerializeArray("TutorialItemCollection", this.TutorialItemCollection);
            }
        }
        
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // Registered with ParameterType void, so the command is listed as taking no parameter
            // value.
            list.Add(new ViewModelCommandInfo("LoadTutorialItems", this.LoadTutorialItems) { ParameterType=typeof(void)});
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._TutorialItemCollection, true, true, false, false));
        }
    }
}

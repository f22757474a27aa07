/*
 * A UI view model holding a collection of keyword bar view models. Bind creates the collection, so
 * KeywordBarCollection is null until Bind runs. Read and Write restore or save the collection only
 * when the stream deep-serializes, and FillProperties registers it in the framework's property
 * list.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class ReadLetterMinigameUIViewModelBase : BaseUIViewModel
    {
        
        private ModelCollection<KeywordBarViewModel> _KeywordBarCollection;
        
        public ReadLetterMinigameUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual ModelCollection<KeywordBarViewModel> KeywordBarCollection
        {
            get
            {
                return this._KeywordBarCollection;
            }
            set
            {
                this._KeywordBarCollection = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Creating the collection here replaces any collection assigned through the setter
            // before Bind.
            this._KeywordBarCollection = new ModelCollection<KeywordBarViewModel>(this, "KeywordBarCollection");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            if (stream.DeepSerialize)
            {
                // Clearing first makes a deep read replace the bars rather than append to them; a
                // shallow read leaves the collection as it was.
                this.KeywordBarCollection.Clear();
                this.KeywordBarCollection.AddRange(stream.DeserializeObjectArray<KeywordBarViewModel>("KeywordBarCollection"));
            }
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            if (stream.DeepSerialize)
            {
                stream.SerializeArray("KeywordBarCollection", this.KeywordBarCollection);
            }
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._KeywordBarCollection, true, true, false, false));
        }
    }
}

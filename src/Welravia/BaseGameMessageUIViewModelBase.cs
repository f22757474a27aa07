/*
 * A view model for the game-message panel that holds a collection of message-piece view models.
 * Bind creates the collection, and Read and Write move it through the serializer only when the
 * stream is deep-serializing.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class BaseGameMessageUIViewModelBase : BaseUIViewModel
    {
        
        private ModelCollection<BaseGameMessagePieceViewModel> _GameMessagePieceCollection;
        
        public BaseGameMessageUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual ModelCollection<BaseGameMessagePieceViewModel> GameMessagePieceCollection
        {
            get
            {
                return this._GameMessagePieceCollection;
            }
            set
            {
                this._GameMessagePieceCollection = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // The collection is created here, so GameMessagePieceCollection is null before Bind
            // runs. A later Bind replaces it with a new empty collection.
            this._GameMessagePieceCollection = new ModelCollection<BaseGameMessagePieceViewModel>(this, "GameMessagePieceCollection");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            if (stream.DeepSerialize)
            {
                // The collection is cleared first so that the loaded pieces replace the current
                // ones rather than add to them. For example, 3 existing pieces and 2 saved ones
                // leave 2.
                this.GameMessagePieceCollection.Clear();
                this.GameMessagePieceCollection.AddRange(stream.DeserializeObjectArray<BaseGameMessagePieceViewModel>("GameMessagePieceCollection"));
            }
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            if (stream.DeepSerialize)
            {
                // This uses the same key as Read. On a shallow write the collection is not written
                // at all.
                stream.SerializeArray("GameMessagePieceCollection", this.GameMessagePieceCollection);
            }
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._GameMessagePieceCollection, true, true, false, false));
        }
    }
}

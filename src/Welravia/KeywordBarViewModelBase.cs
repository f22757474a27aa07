/*
 * Holds the keyword bar's three observable values: a binding-finished flag, a cursive letter
 * GameObject and a minigame number. Bind creates all three backing properties, so the value
 * accessors and Read depend on it having run first. Read and Write persist only the bool and the
 * int. FillProperties publishes all three to the framework with every flag false.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class KeywordBarViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        /// <summary>
        /// Backing property that stays null until Bind runs; the same holds for the other two
        /// fields.
        /// </summary>
        private P<bool> _IsUFrameBindingFinishedProperty;
        
        private P<UnityEngine.GameObject> _CursiveLetterProperty;
        
        private P<int> _MinigameNumberProperty;
        
        public KeywordBarViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<bool> IsUFrameBindingFinishedProperty
        {
            get
            {
                return this._IsUFrameBindingFinishedProperty;
            }
            set
            {
                this._IsUFrameBindingFinishedProperty = value;
            }
        }
        
        /// <summary>
        /// Delegates to the backing property, so any access before Bind throws a
        /// NullReferenceException.
        /// </summary>
        public virtual bool IsUFrameBindingFinished
        {
            get
            {
                return this.IsUFrameBindingFinishedProperty.Value;
            }
            set
            {
                this.IsUFrameBindingFinishedProperty.Value = value;
            }
        }
        
        public virtual P<UnityEngine.GameObject> CursiveLetterProperty
        {
            get
            {
                return this._CursiveLetterProperty;
            }
            set
            {
                this._CursiveLetterProperty = value;
            }
        }
        
        /// <summary>
        /// The GameObject reference is held only in memory. Write does not include it, and Read
        /// does not restore it.
        /// </summary>
        public virtual UnityEngine.GameObject CursiveLetter
        {
            get
            {
                return this.CursiveLetterProperty.Value;
            }
            set
            {
                this.CursiveLetterProperty.Value = value;
            }
        }
        
        public virtual P<int> MinigameNumberProperty
        {
            get
            {
                return this._MinigameNumberProperty;
            }
            set
            {
                this._MinigameNumberProperty = value;
            }
        }
        
        public virtual int MinigameNumber
        {
            get
            {
                return this.MinigameNumberProperty.Value;
            }
            set
            {
                this.MinigameNumberProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // The name strings here are the framework keys, and they match the keys Read and Write
            // use for the two persisted values.
            this._IsUFrameBindingFinishedProperty = new P<bool>(this, "IsUFrameBindingFinished");
            this._CursiveLetterProperty = new P<UnityEngine.GameObject>(this, "CursiveLetter");
            this._MinigameNumberProperty = new P<int>(this, "MinigameNumber");
        }
        
        /// <summary>
        /// Sets values through the setters, so Bind must have run. CursiveLetter keeps whatever
        /// value it already had, because it is not read.
        /// </summary>
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            this.IsUFrameBindingFinished = stream.DeserializeBool("IsUFrameBindingFinished");
            this.MinigameNumber = stream.DeserializeInt("MinigameNumber");
        }
        
        /// <summary>
        /// Writes the bool and the int under the same keys Read uses. CursiveLetter is omitted.
        /// </summary>
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("IsUFrameBindingFinished", this.IsUFrameBindingFinished);
            stream.SerializeInt("MinigameNumber", this.MinigameNumber);
        }
        
        /// <summary>
        /// Registers all three properties. None of them is a collection or an enum, so every flag
        /// is false.
        /// </summary>
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._IsUFrameBindingFinishedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._CursiveLetterProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._MinigameNumberProperty, false, false, false, false));
        }
    }
}

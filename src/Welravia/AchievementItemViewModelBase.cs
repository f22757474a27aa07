/*
 * Holds one achievement entry for the achievement popup as a single observable property wrapping a
 * GDEAchievementItemData record. Bind creates that property, so reading or setting GDEData before
 * Bind throws a null reference. FillProperties lists the record, but neither Read nor Write
 * touches it. Saving and restoring this view model therefore leaves GDEData as it was, and it has
 * to be assigned again from the data source.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
using GameDataEditor;
namespace Welravia
{
    public class AchievementItemViewModelBase : ViewModel
    {
        
        private P<GDEAchievementItemData> _GDEDataProperty;
        
        public AchievementItemViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual P<GDEAchievementItemData> GDEDataProperty
        {
            get
            {
                return this._GDEDataProperty;
            }
            set
            {
                this._GDEDataProperty = value;
            }
        }
        
        public virtual GDEAchievementItemData GDEData
        {
            get
            {
                return this.GDEDataProperty.Value;
            }
            set
            {
                this.GDEDataProperty.Value = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // The holder is created here rather than in the constructor, so it stays null between
            // construction and Bind. Its name string matches the GDEData wrapper, as every other
            // holder in these view models is paired with its property name.
            this._GDEDataProperty = new P<GDEAchievementItemData>(this, "GDEData");
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
        }
        
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._GDEDataProperty, false, false, false, false));
        }
    }
}

/*
 * Backs the achievement popup with a refresh flag, a collection of AchievementItemViewModel
 * entries and four command signals whose handlers subscribe elsewhere. Every backing field starts
 * null, so Bind has to run before any Execute method or property access. Each Execute method wraps
 * its argument, if it has one, in a new command object and publishes it through OnNext on the
 * matching signal. Write and Read save and restore the refresh flag on every pass and the item
 * collection only on deep serialization, using the same string keys on both sides.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class AchievementUIViewModelBase : BasePopupUIViewModel
    {
        
        private P<bool> _ShouldRefreshUIProperty;
        
        private ModelCollection<AchievementItemViewModel> _AchievementItemCollection;
        
        private Signal<LoadAchievementItemsCommand> _LoadAchievementItems;
        
        private Signal<ResetAchievementItemsCommand> _ResetAchievementItems;
        
        private Signal<UnlockWelraviaAchievementCommand> _UnlockWelraviaAchievement;
        
        private Signal<RestoreAchievementItemCommand> _RestoreAchievementItem;
        
        public AchievementUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        /// <summary>
        /// Assigning a new holder only swaps the reference. Anything that subscribed to the
        /// previous holder keeps watching that one and misses later values.
        /// </summary>
        public virtual P<bool> ShouldRefreshUIProperty
        {
            get
            {
                return this._ShouldRefreshUIProperty;
            }
            set
            {
                this._ShouldRefreshUIProperty = value;
            }
        }
        
        /// <summary>
        /// Forwards to the holder's Value, so it throws a null reference if read or set before
        /// Bind.
        /// </summary>
        public virtual bool ShouldRefreshUI
        {
            get
            {
                return this.ShouldRefreshUIProperty.Value;
            }
            set
            {
                this.ShouldRefreshUIProperty.Value = value;
            }
        }
        
        public virtual ModelCollection<AchievementItemViewModel> AchievementItemCollection
        {
            get
            {
                return this._AchievementItemCollection;
            }
            set
            {
                this._AchievementItemCollection = value;
            }
        }
        
        public virtual Signal<LoadAchievementItemsCommand> LoadAchievementItems
        {
            get
            {
                return this._LoadAchievementItems;
            }
            set
            {
                this._LoadAchievementItems = value;
            }
        }
        
        public virtual Signal<ResetAchievementItemsCommand> ResetAchievementItems
        {
            get
            {
                return this._ResetAchievementItems;
            }
            set
            {
                this._ResetAchievementItems = value;
            }
        }
        
        public virtual Signal<UnlockWelraviaAchievementCommand> UnlockWelraviaAchievement
        {
            get
            {
                return this._UnlockWelraviaAchievement;
            }
            set
            {
                this._UnlockWelraviaAchievement = value;
            }
        }
        
        public virtual Signal<RestoreAchievementItemCommand> RestoreAchievementItem
        {
            get
            {
                return this._RestoreAchievementItem;
            }
            set
            {
                this._RestoreAchievementItem = value;
            }
        }
        
        public override void Bind()
        {
            base.Bind();
            // Each signal is constructed with this view model as its owner. Replacing one later
            // through its setter leaves existing subscribers attached to the old instance.
            this.LoadAchievementItems = new Signal<LoadAchievementItemsCommand>(this);
            this.ResetAchievementItems = new Signal<ResetAchievementItemsCommand>(this);
            this.UnlockWelraviaAchievement = new Signal<UnlockWelraviaAchievementCommand>(this);
            this.RestoreAchievementItem = new Signal<RestoreAchievementItemCommand>(this);
            this._ShouldRefreshUIProperty = new P<bool>(this, "ShouldRefreshUI");
            // The collection's name string matches the key used in Read and Write and the property
            // name, keeping all three in step.
            this._AchievementItemCollection = new ModelCollection<AchievementItemViewModel>(this, "AchievementItemCollection");
        }
        
        public virtual void ExecuteLoadAchievementItems()
        {
            // Publishes a fresh, empty command object on each call. Any loading is done by
            // whichever handler subscribes to the signal.
            this.LoadAchievementItems.OnNext(new LoadAchievementItemsCommand
                    {
                    });
        }
        
        public virtual void ExecuteResetAchievementItems()
        {
            this.ResetAchievementItems.OnNext(new ResetAchievementItemsCommand
                    {
                    });
        }
        
        public virtual void ExecuteUnlockWelraviaAchievement(EventDetailInfo argument)
        {
            // This is the only achievement command that carries data. The EventDetailInfo passed
            // in is stored as Argument without any check, so a null argument reaches handlers as
            // null.
            this.UnlockWelraviaAchievement.OnNext(new UnlockWelraviaAchievementCommand
                    {
                        Argument = argument,
                    });
        }
        
        public virtual void ExecuteRestoreAchievementItem()
        {
            this.RestoreAchievementItem.OnNext(new RestoreAchievementItemCommand
                    {
                    });
        }
        
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // The flag is restored on every read, shallow or deep, while the item collection below
            // is restored only on deep reads.
            this.ShouldRefreshUI = stream.DeserializeBool("ShouldRefreshUI");
            if (stream.DeepSerialize)
            {
                // Clearing first makes the restore replace the current items rather than append to
                // them; for example, three live items and two saved ones leave exactly the two
                // saved ones. On a shallow read this block is skipped and the current items stay
                // as they are.
                this.AchievementItemCollection.Clear();
                this.AchievementItemCollection.AddRange(stream.DeserializeObjectArray<AchievementItemViewModel>("AchievementItemCollection"));
            }
        }
        
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("ShouldRefreshUI", this.ShouldRefreshUI);
            if (stream.DeepSerialize)
            {
                // Items are written only on deep serialization. A shallow save keeps just the
                // refresh flag, so no read of it can rebuild the list.
                stream.SerializeArray("AchievementItemCollection", this.AchievementItemCollection);
            }
        }
        
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            // ParameterType void marks commands published without an argument.
            // UnlockWelraviaAchievement is listed with EventDetailInfo to match the Argument its
            // Execute method sets.
            list.Add(new ViewModelCommandInfo("LoadAchievementItems", this.LoadAchievementItems) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("ResetAchievementItems", this.ResetAchievementItems) { ParameterType=typeof(void)});
            list.Add(new ViewModelCommandInfo("UnlockWelraviaAchievement", this.UnlockWelraviaAchievement) { ParameterType=typeof(EventDetailInfo)});
            list.Add(new ViewModelCommandInfo("RestoreAchievementItem", this.RestoreAchievementItem) { ParameterType=typeof(void)});
        }
        
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._ShouldRefreshUIProperty, false, false, false, false));
            // The two leading true flags appear only on collection entries, here and in the other
            // view models, while the plain flag property above has all four false.
            list.Add(new ViewModelPropertyInfo(this._AchievementItemCollection, true, true, false, false));
        }
    }
}

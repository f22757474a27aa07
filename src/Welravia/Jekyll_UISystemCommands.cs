/*
 * Declares the command message types for the interface system. Most derive from ViewModelCommand
 * and carry either no data or one settable Argument, an EventDetailInfo or a
 * RelationTargetViewModel. The last two are plain classes with no base type and no fields.
 */
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{


    /// <summary>
    /// Argument is null until the sender assigns it, and it is the only data the command holds.
    /// </summary>
    public class UnlockWelraviaAchievementCommand : ViewModelCommand {
        public UnlockWelraviaAchievementCommand () : base()
        {
        }
        private EventDetailInfo _Argument;
        public EventDetailInfo Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
    public class UnlockCharacterInfoItemsCommand : ViewModelCommand {
        public UnlockCharacterInfoItemsCommand () : base()
        {
        }
        private EventDetailInfo _Argument;
        public EventDetailInfo Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
    public class ResetCharacterInfoItemsCommand : ViewModelCommand {
        public ResetCharacterInfoItemsCommand () : base()
        {
        }
    }
    /// <summary>
    /// Carries the RelationTargetViewModel it refers to in Argument, which stays null until
    /// assigned.
    /// </summary>
    public class SetRelationInfoVerifiedCommand : ViewModelCommand {
        public SetRelationInfoVerifiedCommand () : base()
        {
        }
        private RelationTargetViewModel _Argument;
        public RelationTargetViewModel Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
    public class LocalizeRelationInfoCommand : ViewModelCommand {
        public LocalizeRelationInfoCommand () : base()
        {
        }
    }
    public class LoadCharacterInfoItemsCommand : ViewModelCommand {
        public LoadCharacterInfoItemsCommand () : base()
        {
        }
    }
    public class LoadTutorialItemsCommand : ViewModelCommand {
        public LoadTutorialItemsCommand () : base()
        {
        }
    }

    /// <summary>
    /// Unlike the classes above, this does not derive from ViewModelCommand, so base() here calls
    /// object's constructor.
    /// </summary>
    public class CheckAndUnlockLevelGroupCommand {
        public CheckAndUnlockLevelGroupCommand () : base()
        {
        }
    }
    public class CheckItemUnlockConditionCommand {
        public CheckItemUnlockConditionCommand () : base()
        {
        }
    }
}

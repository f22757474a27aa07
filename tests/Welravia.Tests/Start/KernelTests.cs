/*
 * Boots the kernel through the GameTest base and checks it from the outside, resolving
 * registrations from its container and publishing commands to it. The loader tests share
 * AssertControllersServe, which finds each controller by its type name and confirms that a view
 * model it creates lands in the matching view-model manager. The status tests follow the push/pop
 * stack of game statuses and the deferred actions that run when the status settles, advancing
 * frames through Engine. The last test reaches a level first and then checks how the game
 * manager's character and item collections are pruned and cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// The kernel's system loaders and the game service, on a booted kernel.
    public class KernelTests : GameTest
    {
        /// <summary>
        /// Shorthand over the booted kernel's container: named lookups fetch named registrations
        /// such as view models, while type-only calls fetch services and controllers.
        /// </summary>
        static T Resolve<T>(string name = null) where T : class { return uFrameKernel.Container.Resolve<T>(name); }

        /// Each controller is registered under its name, and a view model it creates lands in the view-model
        /// manager its loader registered (the controller's Initialize adds it there).
        static void AssertControllersServe(params Type[] controllers)
        {
            foreach (var type in controllers)
            {
                // The lookup key is the bare type name, so every controller must be registered
                // under exactly that string.
                var controller = Resolve<Controller>(type.Name);
                // Checking the runtime type as well catches a name that resolves to some other
                // controller subclass.
                Assert.True(controller != null && controller.GetType() == type, type.Name + " not registered");
                // The "-test" suffix marks the view models made here, so the debug test can later
                // count just these among a manager's contents.
                var viewModel = controller.Create(type.Name + "-test");
                // The manager name comes from the created view model's runtime type, not the
                // controller's, so a controller whose view model is named differently is still
                // checked against the right manager.
                var manager = Resolve<IViewModelManager>(MVVMKernelExtensions.ViewModelName(viewModel.GetType()));
                Assert.True(manager != null && manager.Contains(viewModel), type.Name + ": view model not in its manager");
            }
        }

        [Fact]
        public void GameLoaderRegistersManagersAndTheNamedViewModelsInjectedByName()
        {
            AssertControllersServe(typeof(GameManagerController), typeof(CameraManagerController),
                typeof(ConversationManagerController), typeof(QuestManagerController), typeof(DirectionManagerController));
            var gameManager = Resolve<GameManagerViewModel>("GameManager");
            Assert.NotNull(gameManager);
            // Assert.Same checks identity, so the container, the service and the controller must
            // all hold one shared instance rather than equal copies.
            Assert.Same(gameManager, Resolve<GameService>().gameManager);                    // [Inject("GameManager")]
            Assert.Same(gameManager, Resolve<GameManagerController>().GameManager);
            Assert.Contains(gameManager, Resolve<GameManagerController>().GameManagerViewModels);
            Assert.Same(Resolve<ConversationManagerViewModel>("ConversationManager"), Resolve<GameManagerController>().ConversationManager);
            // Assert.Same passes when both sides are null, so this line is what proves the
            // conversation manager exists at all.
            Assert.NotNull(Resolve<ConversationManagerViewModel>("ConversationManager"));
        }

        [Fact]
        public void SceneTransitionLoadersRegisterLevelLoadingChapterAndEndingControllers()
        {
            AssertControllersServe(typeof(BaseLevelManagerController), typeof(BaseLoadingSceneRootController),
                typeof(ChapterSceneRootController), typeof(LevelManagerController), typeof(EndingController),
                typeof(LoadingSceneRootController));
            // The level manager is expected as a named view-model registration as well as through
            // its controller.
            Assert.NotNull(Resolve<LevelManagerViewModel>("LevelManager"));
        }

        [Fact]
        public void UiLoadersRegisterEveryScreenControllerAndTheCloudViewModel()
        {
            AssertControllersServe(typeof(BaseCreditUIController), typeof(BaseLanguageUIController), typeof(BaseIllustGalleryUIController),
                typeof(BaseIllustItemController), typeof(BaseStoryReviewUIController), typeof(BaseModalPopupUIController),
                typeof(BaseSystemMessageUIController), typeof(BaseGameMessageUIController), typeof(GameMessagePieceController),
                typeof(CurrencyUIController), typeof(MinigameUIController), typeof(CharacterInfoUIController), typeof(PauseUIController),
                typeof(PromotionUIController), typeof(CloudServiceUIController), typeof(MenuBarUIController), typeof(SettingsUIController),
                typeof(AchievementUIController), typeof(LetterCursorController), typeof(KeywordBarController), typeof(GameHUDUIController),
                typeof(RelationTargetController), typeof(LondonJournalController), typeof(TutorialUIController), typeof(HintUIController),
                typeof(IAPShopUIController));
            // Resolved by name straight after boot, before any UI is shown, so the loader itself
            // must have created it.
            var cloud = Resolve<CloudServiceUIViewModel>("CloudServiceUI");
            Assert.NotNull(cloud);
            Assert.Contains(cloud, Resolve<CloudServiceUIController>().CloudServiceUIViewModels);   // initialised by its controller
        }

        [Fact]
        public void ObjectLoaderRegistersTheWorldObjectControllers()
        {
            AssertControllersServe(typeof(BaseEventTileController), typeof(BasePortalController), typeof(BaseItemController),
                typeof(BaseInteractableItemController), typeof(BaseCharacterController), typeof(BaseNonInteractableItemController),
                typeof(BaseNPCController), typeof(BasePlayerController), typeof(BaseObjectController));
        }

        [Fact]
        public void MainMenuAndIntroLoadersRegisterTheirScreens()
        {
            AssertControllersServe(typeof(QuestNodeController), typeof(MainMenuRootController), typeof(BasePopupUIController),
                typeof(QuestSummaryPopupUIController), typeof(BaseUIController), typeof(IntroSceneRootController));
            var mainMenuRoot = Resolve<MainMenuRootViewModel>("MainMenuRoot");
            Assert.NotNull(mainMenuRoot);
            Assert.True(mainMenuRoot.IsFirstMainMenuSinceLogin);   // initialised by MainMenuRootController
        }

        [Fact]
        public void DebugLoaderRegistersTheDebugUi()
        {
            AssertControllersServe(typeof(BaseConvenienceDebugUIController), typeof(ConvenienceDebugUIController), typeof(DebugUIRootController),
                typeof(DialogueDebugUIController), typeof(SequenceConsoleDebugUIController), typeof(LuaConsoleDebugUIController),
                typeof(LevelSelectionDebugUIController), typeof(DashBoardDebugUIController), typeof(DataDebugUIController), typeof(HudDebugUIController));
            // Filtering by "-test" ignores view models already in the shared manager. Ten
            // controllers each created one, and only the root's went elsewhere, giving 9.
            Assert.Equal(9, Resolve<ConvenienceDebugUIController>().BaseDebugUIViewModels.Count(vm => vm.Identifier.EndsWith("-test")));   // every panel but the root, in their base's "BaseDebugUI" manager
        }

        [Fact]
        public void GameStatusChangesPushAndPopTheStatusStack()
        {
            // The subscription records every status-change event, so counts below reveal which
            // commands produced none.
            var events = new List<GameStatusChangedEvent>();
            uFrameKernel.EventAggregator.GetEvent<GameStatusChangedEvent>().Subscribe(e => events.Add(e));
            // The status at boot is captured rather than assumed, and is expected to come back
            // once the stack is unwound.
            var start = GameManager.GameStatus;

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event, NextEventType = EventType.Quest });
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup, NextPopupType = PopupType.OnScreen });
            Assert.Equal(GameStatus.Popup, GameManager.GameStatus);
            Assert.Equal(GameStatus.Event, GameManager.PrevGameStatus);
            // The stack now holds start, Event, Popup, Popup; only the two real transitions so far
            // produced events.
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });   // same status: pushed, no event
            Assert.Equal(2, events.Count);

            Publish(new GameStatusChangeToPrevStatusCommand());                        // back to Popup: no event
            // This pop leaves Popup for Event, so it is the first pop that emits an event,
            // carrying PrevPopupType.
            Publish(new GameStatusChangeToPrevStatusCommand { PrevPopupType = PopupType.OnScreen });
            Assert.Equal(GameStatus.Event, GameManager.GameStatus);
            // After the pop, PrevGameStatus reports the entry below the new top, which is the
            // starting status.
            Assert.Equal(start, GameManager.PrevGameStatus);
            Publish(new GameStatusChangeToPrevStatusCommand());
            Assert.Equal(start, GameManager.GameStatus);

            // Three pushes and three pops were published, but the duplicate Popup push and its
            // matching pop emit nothing, leaving 4.
            Assert.Equal(4, events.Count);
            Assert.Equal(new[] { GameStatusChangeType.Push, GameStatusChangeType.Push, GameStatusChangeType.Pop, GameStatusChangeType.Pop },
                events.Select(e => e.ChangeType));
            Assert.Equal(start, events[0].PrevStatus);
            Assert.Equal(EventType.Quest, events[0].EventType);
            Assert.Equal(PopupType.OnScreen, events[1].PopupType);
            Assert.Equal(GameStatus.Popup, events[2].PrevStatus);
            Assert.Equal(PopupType.OnScreen, events[2].PrevPopupType);
            // Trace: the third event leaves Popup (PrevStatus) for Event (Status), and the fourth
            // lands back on the starting status.
            Assert.Equal(GameStatus.Event, events[2].Status);
            Assert.Equal(start, events[3].Status);
        }

        /// <summary>
        /// Wraps the command that queues an action to run later while the status is Normal, keyed
        /// by its action type.
        /// </summary>
        static void AddNormalAction(NormalStatusActionType type, Action action)
        {
            Publish(new AddActionToNormalStatusActionCommand { NormalStatusActionInfo = new NormalStatusActionInfo { NormalStatusActionType = type, Action = action } });
        }

        /// <summary>
        /// Same as AddNormalAction, but the queued action waits for the MainMenu status.
        /// </summary>
        static void AddMainMenuAction(MainMenuStatusActionType type, Action action)
        {
            Publish(new AddActionToMainMenuStatusActionCommand { MainMenuStatusActionInfo = new MainMenuStatusActionInfo { MainMenuStatusActionType = type, Action = action } });
        }

        [Fact]
        public void DeferredActionsRunOneAtATimeInPriorityOrderWhenTheStatusHolds()
        {
            var ran = new List<string>();
            // RateApp is queued first on purpose, so the run order below shows priority by type
            // rather than arrival order.
            AddNormalAction(NormalStatusActionType.RateApp, () => ran.Add("RateApp"));
            AddNormalAction(NormalStatusActionType.Tutorial, () => ran.Add("Tutorial"));
            // A second action of a type already queued is expected to be discarded, so "Tutorial2"
            // never appears below.
            AddNormalAction(NormalStatusActionType.Tutorial, () => ran.Add("Tutorial2"));   // duplicate type: dropped
            AddNormalAction(NormalStatusActionType.LevelChange, () => ran.Add("LevelChange"));

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            // Leaving Normal in the same frame it was entered is expected to hold back every
            // queued action, even after frames pass.
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });      // left Normal within the frame
            // Two frames are run because the actions are not expected to run while the command is
            // published.
            Engine.RunFrames(2);
            Assert.Empty(ran);

            Publish(new GameStatusChangeToPrevStatusCommand());                          // back to Normal
            Engine.RunFrames(2);
            // Only one action runs per arrival in Normal, the one with the highest priority:
            // LevelChange.
            Assert.Equal(new[] { "LevelChange" }, ran);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            // Each Event push followed by a pop re-enters Normal, which releases the next queued
            // action.
            Publish(new GameStatusChangeToPrevStatusCommand());
            Engine.RunFrames(2);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            Publish(new GameStatusChangeToPrevStatusCommand());
            Engine.RunFrames(2);
            // The final order LevelChange, Tutorial, RateApp is the reverse of how the first two
            // were added.
            Assert.Equal(new[] { "LevelChange", "Tutorial", "RateApp" }, ran);

            AddMainMenuAction(MainMenuStatusActionType.RateApp, () => ran.Add("MenuRateApp"));
            AddMainMenuAction(MainMenuStatusActionType.IAPQuestOpen, () => ran.Add("IAPQuestOpen"));
            AddMainMenuAction(MainMenuStatusActionType.IllustOpen, () => ran.Add("IllustOpen"));
            // Entering MainMenu runs the main-menu queue, and again only its top action,
            // IllustOpen, runs.
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.MainMenu });
            Engine.RunFrames(2);
            Assert.Equal("IllustOpen", ran.Last());
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            // Popping out of Popup returns to MainMenu, which releases the next menu action.
            Publish(new GameStatusChangeToPrevStatusCommand());
            Engine.RunFrames(2);
            Assert.Equal("IAPQuestOpen", ran.Last());
            // Five entries are the three normal actions plus two menu ones; MenuRateApp stays
            // queued.
            Assert.Equal(5, ran.Count);
        }

        [Fact]
        public void GameManagerCollectionsLoseRemovedObjectsAndClearAtLevelSetup()
        {
            PlayToLevel();
            // The first level's objects: the player, Erik (placed while Quest_1 runs) and the music box.
            GameObject npc = WorldLevel.Field("Characters/Erik"), player = WorldLevel.Player, item = WorldLevel.Field("Items/Music_Box");
            Assert.Contains(npc, GameManager.CharacterCollection);
            Assert.Contains(player, GameManager.CharacterCollection);
            Assert.Contains(item, GameManager.ItemCollection);
            // This snapshot is taken before the removal, without Erik, to compare with the
            // collection after he is removed.
            var characters = GameManager.CharacterCollection.Where(c => c != npc).ToArray();
            var items = GameManager.ItemCollection.ToArray();

            // A removal aimed at the wrong collection is expected to leave both collections
            // unchanged, since Erik is not in the item list.
            Publish(new RemoveItemInGameManagerCollectionCommand { CollectionType = CollectionType.Item, Item = npc });   // not an item
            Publish(new RemoveItemInGameManagerCollectionCommand { CollectionType = CollectionType.Character, Item = npc });
            // The removal leaves the other characters in their original order, since Assert.Equal
            // compares the sequences element by element.
            Assert.Equal(characters, GameManager.CharacterCollection);
            Assert.Equal(items, GameManager.ItemCollection);

            // The Instantiated state of level setup is expected to keep the collections intact.
            Publish(new LevelSceneSetupEvent { State = LevelSceneSetupEventState.Instantiated });
            Assert.Equal(characters, GameManager.CharacterCollection);
            // Only SetupStart clears the collections, emptying the character and item lists
            // together.
            Publish(new LevelSceneSetupEvent { State = LevelSceneSetupEventState.SetupStart });
            Assert.Empty(GameManager.CharacterCollection);
            Assert.Empty(GameManager.ItemCollection);
        }
    }
}

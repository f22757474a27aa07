/*
 * Builds the achievement list from the game-data store and unlocks entries as game events arrive,
 * mirroring overall completion into a Dialogue System Lua variable. LoadAchievementItems has to
 * run first: it fills AchievementItemCollection with view models made through the injected item
 * controller, and the other actions walk that collection. UnlockWelraviaAchievement tests each
 * still-locked item against the event in three ways (an "IAP" condition type, an exact quest name,
 * or a comma-separated "Multiple" quest list). A match marks the item unlocked, flags the UI for
 * refresh and publishes a notice command. When every item is unlocked, "AllAchievementUnlocked" is
 * set and an illustration unlock is published.
 */
namespace Welravia
{
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Linq;
    using PixelCrushers.DialogueSystem;
    using GameDataEditor;
    using System.Collections.Generic;
    
    /// <summary>
    /// This class is the controller for AchievementUIView and contains all of the user interface logic. Please refer to the reference guide for more details.
    /// </summary>
    public class AchievementUIController : AchievementUIControllerBase
    {
        /// <summary>
        /// Injected by the container; creates and initializes each achievement item view model in
        /// LoadAchievementItems.
        /// </summary>
        [Inject]
        public AchievementItemController achievementItemController;

        /// <summary>
        /// Illustration key sent with UnlockIllustCommand once every achievement is unlocked.
        /// </summary>
        private const string _ACHIEVEMENT_ILLUST_ID = "Illust_0";

        /// <summary>
        /// This action is responsible for loading all achievement items from your game data.
        /// </summary>
        public override void LoadAchievementItems(AchievementUIViewModel achievementUI)
        {
            base.LoadAchievementItems(achievementUI);            
            // Set to false before reloading, so the Lua variable becomes true again only if the
            // freshly loaded data is fully unlocked.
            DialogueLua.SetVariable("AllAchievementUnlocked", false);
            List<string> achievementGDEKeys = new List<string>();

            // Replaces the list through the out argument with the keys of every record of the
            // AchievementItem schema.
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.AchievementItem, out achievementGDEKeys);
            if (achievementGDEKeys == null)
            {
                Debug.LogError("achievementGDEKeys == null");
                return;
            }

            // Cleared before adding so that a repeated load does not duplicate entries.
            achievementUI.AchievementItemCollection.Clear();

            for (int i = 0; i < achievementGDEKeys.Count; i++)
            {
                GDEAchievementItemData itemData = new GDEAchievementItemData(achievementGDEKeys[i]);
                if (itemData == null)
                {
                    Debug.LogFormat("Data not exists. Check GDE key. : {0}", achievementGDEKeys[i]);
                    continue;
                }

                // The item is created and initialized before its GDEData is assigned and it joins
                // the collection.
                AchievementItemViewModel item = achievementItemController.CreateAchievementItem();
                achievementItemController.Initialize(item);
                item.GDEData = itemData;
                achievementUI.AchievementItemCollection.Add(item);
                Debug.LogFormat("Achievement {0} isUnlocked : {1}", item.GDEData.name, item.GDEData.isUnlocked);
            }

            // An empty collection counts as all unlocked, so with no achievement records the
            // variable still becomes true.
            if (IsAllAchievementUnlocked(achievementUI))
            {
                DialogueLua.SetVariable("AllAchievementUnlocked", true);
            }
        }

        /// <summary>
        /// This action is responsible for reseting all achievement items from your game data.
        /// </summary>
        /// <param name="achievementUI"></param>
        public override void ResetAchievementItems(AchievementUIViewModel achievementUI)
        {
            base.ResetAchievementItems(achievementUI);

            // Resets each item's stored data in place; the collection and the Lua variable are
            // left as they are.
            for (int i = 0; i < achievementUI.AchievementItemCollection.Count; i++)
            {
                achievementUI.AchievementItemCollection[i].GDEData.ResetAll();
            }
        }

        /// <summary>
        /// This action is responsible for unlocking achievement item from matching with unlock condition. It can be overriden by your skill.
        /// </summary>
        public override void UnlockWelraviaAchievement(AchievementUIViewModel achievementUI, EventDetailInfo eventData)
        {
            base.UnlockWelraviaAchievement(achievementUI, eventData);

            for (int i = 0; i < achievementUI.AchievementItemCollection.Count; i++)
            {
                Debug.LogFormat("MainName : {0}, UnlockCondition : {1}, IsUnlocked : {2}", eventData.MainName, achievementUI.AchievementItemCollection[i].GDEData.unlockCondition, achievementUI.AchievementItemCollection[i].GDEData.isUnlocked);
                // Items unlocked earlier are skipped and do not publish the notice again.
                if (achievementUI.AchievementItemCollection[i].GDEData.isUnlocked)
                {
                    continue;
                }

                var achItem = achievementUI.AchievementItemCollection[i];

                //IAP Event
                if (achItem.GDEData.unlockConditionType.Contains("IAP"))
                {
                    // The IAP test is separate from the name checks below: an item whose type
                    // contains "IAP" unlocks on any event where IsIAPEvent() holds, and execution
                    // still falls through to the name comparison.
                    if (eventData.IsIAPEvent())
                    {
                        achItem.GDEData.isUnlocked = true;
                        achievementUI.ShouldRefreshUI = true;

                        Publish(new ShowAchievementUINewNoticeCommand());

                        Debug.LogFormat("Unlocked Achievement Name : {0}", achievementUI.AchievementItemCollection[i].GDEData.name);
                    }
                }

                // Exact name match, e.g. an item with condition "Quest_A" unlocks when an event
                // arrives with MainName "Quest_A".
                if (string.Equals(eventData.MainName, achItem.GDEData.unlockCondition))
                {
                    achItem.GDEData.isUnlocked = true;
                    achievementUI.ShouldRefreshUI = true;

                    Publish(new ShowAchievementUINewNoticeCommand());

                    Debug.LogFormat("Unlocked Achievement Name : {0}", achievementUI.AchievementItemCollection[i].GDEData.name);
                }
                else if (string.Equals(achItem.GDEData.unlockConditionType, "Multiple"))
                {
                    // For condition "Quest_A,Quest_B" and an event for Quest_B, the membership
                    // test passes and then both quests must report IsCompletedAtLeastOnce; if
                    // Quest_A is not done the item stays locked until a later event names one of
                    // them. Parts are compared exactly, with no trimming.
                    string[] splitedUnlockCondition = achItem.GDEData.unlockCondition.Split(',');
                    string matchedMainName = splitedUnlockCondition.FirstOrDefault(a => string.Equals(a, eventData.MainName));

                    // Events not named in the list skip this item without reading any quest
                    // fields.
                    if (string.IsNullOrEmpty(matchedMainName))
                    {
                        continue;
                    }                    

                    bool isAllQuestClear = true;

                    for (int j = 0; j < splitedUnlockCondition.Length; j++)
                    {
                        if (!DialogueLua.GetQuestField(splitedUnlockCondition[j], "IsCompletedAtLeastOnce").AsBool)
                        {
                            isAllQuestClear = false;
                            break;
                        }
                    }

                    if (isAllQuestClear)
                    {
                        achItem.GDEData.isUnlocked = true;
                        achievementUI.ShouldRefreshUI = true;

                        Publish(new ShowAchievementUINewNoticeCommand());

                        Debug.LogFormat("Unlocked Achievement Name : {0}", achievementUI.AchievementItemCollection[i].GDEData.name);
                    }
                }
            }

            // If all achievement are unlocked
            if (IsAllAchievementUnlocked(achievementUI))
            {
                // This check runs after every unlock event, so once all items are unlocked each
                // later event sets the variable and publishes the illustration command again.
                DialogueLua.SetVariable("AllAchievementUnlocked", true);

                var cmd = new UnlockIllustCommand();
                cmd.IllustID = _ACHIEVEMENT_ILLUST_ID;
                Publish(cmd);
            }
        }

        /// <summary>
        /// Returns false at the first locked item and true when none is locked, including for an
        /// empty collection.
        /// </summary>
        private bool IsAllAchievementUnlocked(AchievementUIViewModel achievementUI)
        {
            for (int i = 0; i < achievementUI.AchievementItemCollection.Count; i++)
            {
                // Even if one is locked, return false.
                if (!achievementUI.AchievementItemCollection[i].GDEData.isUnlocked)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This action is responsible for restoring achievement item from bookmark. It can be overriden by your skill.
        /// </summary>
        /// <param name="achievementUI"></param>
        public override void RestoreAchievementItem(AchievementUIViewModel achievementUI)
        {
            base.RestoreAchievementItem(achievementUI);
        }
    }

}

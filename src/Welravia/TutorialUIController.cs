/*
 * Rebuilds the tutorial list. LoadTutorialItems creates one item for each GDE Tutorial key through
 * the injected TutorialItemController, in the order GDE returns the keys, and gives each item its
 * GDE data and an unlocked flag from a Lua condition.
 */
using UnityEngine;

namespace Welravia
{
    public class TutorialUIController : TutorialUIControllerBase
    {
        [uFrame.IOC.Inject]
        public TutorialItemController tutorialItemController;

        public TutorialUIController() : base()
        {
        }

        public override void LoadTutorialItems(TutorialUIViewModel tutorialUI)
        {
            base.LoadTutorialItems(tutorialUI);

            // The collection is cleared first, so repeated loads replace the items rather than
            // adding duplicates.
            tutorialUI.TutorialItemCollection.Clear();

            // 1. Get all tutorial keys
            System.Collections.Generic.List<string> tutorialKeys;
            GameDataEditor.GDEDataManager.GetAllDataKeysBySchema(GameDataEditor.GDESchemaKeys.Tutorial, out tutorialKeys);

            for (int i = 0; i < tutorialKeys.Count; i++)
            {
                GameDataEditor.GDETutorialData tutorialData = new GameDataEditor.GDETutorialData(tutorialKeys[i]);

                if (tutorialData == null)
                {
                    Debug.LogError("Tutorial Data is null. Check sheets.");
                    continue;
                }

                TutorialItemViewModel tutorialItem = tutorialItemController.CreateTutorialItem();
                tutorialItem.GDEData = tutorialData;
                // The stored condition string is evaluated as a Lua expression by the Dialogue
                // System at load time.
                tutorialItem.IsUnlocked = PixelCrushers.DialogueSystem.Lua.IsTrue(tutorialData.unlockLuaCondition);

                tutorialUI.TutorialItemCollection.Add(tutorialItem);
            }
        }
    }
}

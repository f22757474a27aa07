/*
 * Runs the character-info screen: loads character records, pairs each with an existing view model
 * in CharacterCollection by name, replays every quest's relation fields to restore relation state,
 * and unlocks characters and relations as events arrive. Per-character work goes to
 * CharacterInfoController and per-target work to RelationTargetController.
 * SetRelationArrowsCommand is published after each bulk relation pass. Loading does not create
 * character view models; they have to be in CharacterCollection already.
 */
namespace Welravia
{
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Collections.Generic;
    using GameDataEditor;
    using PixelCrushers.DialogueSystem;
    using System.Linq;

    /// <summary>
    /// This class is the controller for CharacterInfoUIView and contains all of the user interface logic. Please refer to the reference guide for more details.
    /// </summary>
    public class CharacterInfoUIController : CharacterInfoUIControllerBase
    {
        [Inject]
        public CharacterInfoController characterInfoController;

        [Inject]
        public RelationTargetController relationTargetController;

        public override void LoadCharacterInfoItems(CharacterInfoUIViewModel charInfoUI)
        {
            base.LoadCharacterInfoItems(charInfoUI);
            List<string> charInfoGDEKeys = new List<string>();

            // A failed key lookup logs an error and stops the load before any character is
            // touched.
            if (!GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.CharacterInfoItem, out charInfoGDEKeys))
            {
                Debug.LogError("Wrong with 'gde_data.txt' file. plz check GDE setting or file.");
                return;
            }

            for (int i = 0; i < charInfoGDEKeys.Count; i++)
            {
                GDECharacterInfoItemData charInfoData = new GDECharacterInfoItemData(charInfoGDEKeys[i]);
                if (charInfoData == null)
                {
                    continue;
                }

                Debug.LogFormat("-------- Make {0} CharacterInfo --------", charInfoData.characterName);

                // Records are paired with view models by characterName against Name; a record
                // without a matching view is logged and skipped.
                CharacterInfoViewModel matchedCharInfo = charInfoUI.CharacterCollection.FirstOrDefault(item => string.Equals(charInfoData.characterName, item.Name.ToString()));
                if (matchedCharInfo == null)
                {
                    Debug.LogErrorFormat("Do you have {0}'s View in Hierarchy ? Plz check again.", charInfoData.characterName);
                    continue;
                }
                characterInfoController.SetValueFromData(matchedCharInfo, charInfoData);

                Debug.Log("----------------------------------------");
            }
            
            // Relation replay needs the targets built by SetValueFromData, so it runs after the
            // loop, and descriptions are set only once it has finished.
            LookUpQuestField(charInfoUI);

            for (int i = 0; i < charInfoUI.CharacterCollection.Count; i++)
            {
                characterInfoController.SetAllRelationDescription(charInfoUI.CharacterCollection[i]);
            }
        }

        /// <summary>
        /// Scans master-database items whose name contains "Quest" and reads "Entry_j_Relation" for
        /// each entry.
        /// </summary>
        private void LookUpQuestField(CharacterInfoUIViewModel charInfoUI)
        {
            //Make QuestNameList
            List<Item> questDataList = DialogueManager.MasterDatabase.items.FindAll(item => item.Name.Contains("Quest"));

            for (int i = 0; i < questDataList.Count; i++)
            {
                int entryCount = QuestLog.GetQuestEntryCount(questDataList[i].Name);

                // Entries are numbered from 1, so j runs from 1 up to and including the entry
                // count.
                for (int j = 1; j <= entryCount; j++)
                {
                    string fieldName = "Entry_" + j + "_Relation";
                    // Each comma-separated value has the form "Ella_Rudolph_1"; empty or nil
                    // fields are skipped.
                    string fieldValue = DialogueLua.GetQuestField(questDataList[i].Name, fieldName).AsString;
                    if(MMTools.IsNullOrEmptyOrNil(fieldValue))
                    {
                        continue;
                    }

                    string[] splitedFieldValue = fieldValue.Split(',');

                    for(int k = 0; k < splitedFieldValue.Length; k++)
                    {
                        //Ella_Rudolph_1
                        var matchedCharInfo = charInfoUI.CharacterCollection.FirstOrDefault(charInfo => splitedFieldValue[k].StartsWith(charInfo.Name.ToString()));
                        // A value goes to the first character whose name it starts with; values
                        // matching no character are ignored.
                        if (matchedCharInfo == null)
                        {
                            continue;
                        }

                        // The entry number j is passed on as the stone number.
                        characterInfoController.SetRelationInfoFromEventData(matchedCharInfo, questDataList[i].Name, j, splitedFieldValue[k]);
                    }
                }
            }

            Publish(new SetRelationArrowsCommand() { });
        }

        public override void SetRelationInfoVerified(CharacterInfoUIViewModel charInfoUI, RelationTargetViewModel relationTarget)
        {
            base.SetRelationInfoVerified(charInfoUI, relationTarget);
            // Delegates marking the target's relation entries as verified to the relation
            // controller.
            relationTargetController.SetVerified(relationTarget);
        }

        public override void LocalizeRelationInfo(CharacterInfoUIViewModel charInfoUI)
        {
            base.LocalizeRelationInfo(charInfoUI);

            for (int i = 0; i < charInfoUI.CharacterCollection.Count; i++)
            {
                for (int j = 0; j < charInfoUI.CharacterCollection[i].RelationTargetCollection.Count; j++)
                {
                    relationTargetController.SetLocalizedDescriptions(charInfoUI.CharacterCollection[i].RelationTargetCollection[j]);
                }
            }
        }

        public override void UnlockCharacterInfoItems(CharacterInfoUIViewModel charInfoUI, EventDetailInfo eventInfo)
        {
            base.UnlockCharacterInfoItems(charInfoUI, eventInfo);

            for (int i = 0; i < charInfoUI.CharacterCollection.Count; i++)
            {
                if (charInfoUI.CharacterCollection[i].IsUnlocked)
                {
                    continue;
                }

                // Characters are unlocked when the full event name equals their
                // unlockQuestCondition; already-unlocked ones are skipped.
                if (string.Equals(eventInfo.FullName, charInfoUI.CharacterCollection[i].GDEData.unlockQuestCondition))
                {
                    charInfoUI.CharacterCollection[i].IsUnlocked = true;
                    Debug.LogFormat("{0} is unlocked.", charInfoUI.CharacterCollection[i].Name.ToString());
                }
            }

            var relationInfoEventData = DialogueLua.GetQuestField(eventInfo.MainName, "Entry_" + eventInfo.EntryNum + "_Relation").AsString;
            // Events whose entry has no relation field return here, before the arrow refresh is
            // published.
            if(MMTools.IsNullOrEmptyOrNil(relationInfoEventData))
            {
                return;
            }

            string[] splitedRelationInfoKeys = relationInfoEventData.Split(',');

            for (int i = 0; i < splitedRelationInfoKeys.Length; i++)
            {
                // Each key needs three '_' parts, subject name, target name and list index, e.g.
                // "Ella_Rudolph_1" unlocks Ella's entry 1 about Rudolph. The third part must parse
                // as an integer or int.Parse throws.
                string[] splitedRelationInfoKey = splitedRelationInfoKeys[i].Split('_');

                // Unlike the replay pass, the subject is matched by exact GDE characterName, not
                // by prefix.
                CharacterInfoViewModel matchedCharInfo = charInfoUI.CharacterCollection.FirstOrDefault(item => string.Equals(item.GDEData.characterName, splitedRelationInfoKey[0]));
                if (matchedCharInfo == null)
                {
                    continue;
                }

                characterInfoController.UnlockRelationInfo(matchedCharInfo, splitedRelationInfoKey[1], int.Parse(splitedRelationInfoKey[2]));
            }

            Publish(new SetRelationArrowsCommand() { });
        }

        public override void ResetCharacterInfoItems(CharacterInfoUIViewModel charInfoUI)
        {
            base.ResetCharacterInfoItems(charInfoUI);

            for (int i = 0; i < charInfoUI.CharacterCollection.Count; i++)
            {
                // Reset goes character by character; the collection and each character's data stay
                // in place.
                characterInfoController.ResetCharacterInfo(charInfoUI.CharacterCollection[i]);
            }
        }
    }

}

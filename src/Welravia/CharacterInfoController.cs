/*
 * Fills and updates one character's info view model: its relation targets, its own unlocked state
 * and the unlock state of single relation entries. SetValueFromData builds one relation target per
 * target character in the game data, then derives IsUnlocked from Dialogue System quest fields;
 * the other methods expect that collection to exist. Relation details go through the injected
 * RelationTargetController, and changes are announced by publishing notice commands.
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

    /// <summary>
    /// This class is the controller for CharacterInfoView and contains all of the user interface logic. Please refer to the reference guide for more details.
    /// </summary>
    public class CharacterInfoController : CharacterInfoControllerBase
    {
        [Inject]
        public RelationTargetController relationTargetController;

        public void SetValueFromData(CharacterInfoViewModel charInfo, GameDataEditor.GDECharacterInfoItemData charInfoData)
        {
            charInfo.GDEData = charInfoData;

            // Cleared before rebuilding, so applying data again does not duplicate targets.
            charInfo.RelationTargetCollection.Clear();
            for (int i = 0; i < charInfoData.targetCharacters.Count; i++)
            {
                var relTarget = relationTargetController.CreateRelationTarget();
                // This character's Name is passed as the subject of every relation target.
                relationTargetController.InitializeWithGDE(relTarget, charInfo.Name.ToString(), charInfoData.targetCharacters[i]);
                charInfo.RelationTargetCollection.Add(relTarget);
            }

            // unlockQuestCondition needs at least three '_' parts: part 1 names the quest
            // (prefixed with "Quest_") and part 2 is the entry number, e.g. "X_AHouse_3" reads
            // quest "Quest_AHouse", entry "3".
            string[] splitedUnlockCondition = charInfo.GDEData.unlockQuestCondition.Split('_');
            var firstEntryOfQuest = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField("Quest_" + splitedUnlockCondition[1], "IsCompletedAtLeastOnce");

            // 메인 이벤트가 끝났는지 확인
            if (firstEntryOfQuest.AsBool)
            {
                charInfo.IsUnlocked = true;
            }
            else
            {
                // If the quest is not finished, the comma-separated list of completed entries
                // decides: "1,3" with entry "3" unlocks the character, while an empty or nil list
                // leaves it locked.
                var clearedFlag = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField("Quest_" + splitedUnlockCondition[1], "EntryCompletedAtLeastOnceList").AsString;

                if(MMTools.IsNullOrEmptyOrNil(clearedFlag))
                {
                    charInfo.IsUnlocked = false;
                }
                else if(clearedFlag.Split(',').Contains(splitedUnlockCondition[2]))
                {
                    charInfo.IsUnlocked = true;
                }
                else
                {
                    charInfo.IsUnlocked = false;
                }
            }
        }

        // field : Ella_Player_1
        public void SetRelationInfoFromEventData(CharacterInfoViewModel charInfo, string questMainName, int stoneNum, string field)
        {
            //인물 검색. 탐색을 통해 캐릭터 이름까지는 나옴.
            //특정 인물과 등장한 인물 중에서의 어떤 관계성
            //Ex : AHouse Quest Entry 1에서는 (Ella, Player, Watch), (Ella, Jane, Watch)
            var matchedRelation = charInfo.RelationTargetCollection.FirstOrDefault(relation => field.Contains(relation.Name.ToString()));
            // Matching is by substring and the first hit wins, e.g. field "Ella_Player_1" matches
            // a target named "Player"; fields naming no target are ignored.
            if (matchedRelation == null)
            {
                return;
            }

            relationTargetController.SetValueFromEventData(matchedRelation, questMainName, stoneNum, field);

            //해금되었지만 확인하지 않은 relations
            if (matchedRelation.RelationInfos.Count(a => !a.GDEData.isVerified && a.IsUnlocked) > 0)
            {
                // The notice goes out whenever the target has any unlocked, unverified relation
                // entry, including ones unlocked before this event.
                Publish(new ShowCharInfoNotiCommand() { SubjectCharacter = charInfo.Name, TargetCharacter = matchedRelation.Name });
            }
        }

        public void UnlockRelationInfo(CharacterInfoViewModel charInfo, string targetCharacterName, int listIndex)
        {
            var matchedRelationTarget = charInfo.RelationTargetCollection.FirstOrDefault(relationTarget => string.Equals(relationTarget.Name.ToString(), targetCharacterName));
            if (matchedRelationTarget == null)
            {
                return;
            }

            // Only a still-locked entry with that listIndex qualifies, so an entry that is already
            // unlocked returns here without messages or notices.
            var matchedRelationInfo = matchedRelationTarget.RelationInfos.FirstOrDefault(desc => desc.GDEData.listIndex == listIndex && !desc.IsUnlocked);
            if (matchedRelationInfo == null)
            {
                return;
            }

            matchedRelationInfo.IsUnlocked = true;

            matchedRelationTarget.DidRelationUnlockedAtLeastOne = true;

            // Queues a localized game message and a character notice, then the target's
            // description is refreshed.
            Publish(new EnqueueGameMessageCommand() { MessageInfo = new GameMessageInfo() { MessageType = GameMessageType.CharacterInfo, Message = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CharacterInfo) }
            });
            Publish(new ShowCharInfoNotiCommand() { SubjectCharacter = charInfo.Name, TargetCharacter = matchedRelationTarget.Name });

            relationTargetController.SetDescription(matchedRelationTarget);

            Debug.LogFormat("{0}_{1}_{2} is unlocked.", charInfo.GDEData.characterName, targetCharacterName, listIndex);
        }

        public void SetAllRelationDescription(CharacterInfoViewModel charInfo)
        {
            for (int i = 0; i < charInfo.RelationTargetCollection.Count; i++)
            {
                relationTargetController.SetLocalizedDescriptions(charInfo.RelationTargetCollection[i]);
            }
        }

        public void ResetCharacterInfo(CharacterInfoViewModel charInfo)
        {
            // Clears the character's flag and each target's relation state, but keeps
            // RelationTargetCollection and GDEData.
            charInfo.IsUnlocked = false;

            for (int i = 0; i < charInfo.RelationTargetCollection.Count; i++)
            {
                relationTargetController.ResetRelationInfo(charInfo.RelationTargetCollection[i]);
            }
        }
    }

}

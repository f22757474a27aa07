/*
 * Builds one relation target's list of RelationInfo entries and the rich-text description shown
 * for it. InitializeWithGDE fills the list from GDE RelationInfo keys for a character pair.
 * SetValueFromEventData then ties an entry to a quest and stone number and derives its unlocked
 * flag from a Lua quest field. SetLocalizedDescriptions fills each entry's Description from a
 * localized list, and SetDescription turns the entries into LocalizedDescription. SetVerified and
 * ResetRelationInfo change the flags and rebuild that text, so Description and QuestMainName must
 * already be set.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using System;
using GameDataEditor;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class RelationTargetController : RelationTargetControllerBase
    {

        public RelationTargetController() : base()
        {
            
            
        }

        public void InitializeWithGDE(RelationTargetViewModel relationInfo, string objCharacterName, string targetName)
        {
            // 1. GDE에서 필요한 정보들을 가져온다(RelationInfos와 관련된 모든 데이터 Key)
            List<string> outCellTableKeys;
            // If the RelationInfo schema keys cannot be read, the error is logged and the view
            // model is left untouched, including its old Name and RelationInfos.
            if (GDEDataManager.GetAllDataKeysBySchema(GameDataEditor.GDESchemaKeys.RelationInfo, out outCellTableKeys) == false)
            {
                Debug.LogError("Wrong with 'gde_data.txt' file. plz check GDE setting or file.");
                return;
            }

            // 2. GDE로 부터 가져온 정보들을 RelationInfos에 Set한다.
            relationInfo.Name = MMTools.ConvertStringToEnum<PhantomCharacters>(targetName);
            // A fresh list replaces any earlier entries, so calling this method twice does not
            // append duplicates.
            relationInfo.RelationInfos = new List<RelationInfo>();

            // Keys are picked by substring: for objCharacterName "A" and targetName "B", any key
            // containing "A_B" anywhere matches. Entries keep the order in which GDE returned the
            // keys.
            List<string> findedRelationInfos = outCellTableKeys.FindAll(key => key.Contains(objCharacterName + "_" + targetName));

            if(findedRelationInfos == null)
            {
                return;
            }


            for (int i = 0; i < findedRelationInfos.Count; i++)
            {

                // Each entry starts with only its GDE data; QuestMainName, StoneNum and IsUnlocked
                // are set by SetValueFromEventData.
                GDERelationInfoData relationInfoGDE = new GDERelationInfoData(findedRelationInfos[i]);
                RelationInfo relationInfoData = new RelationInfo();
                relationInfoData.GDEData = relationInfoGDE;
                relationInfo.RelationInfos.Add(relationInfoData);
            }

            Debug.LogFormat("   -Add Relationship with {0}....", targetName);
        }

        public void SetValueFromEventData(RelationTargetViewModel relationTarget, string questMainName, int stoneNum, string field)
        {

            /*
            <!--Relation-->
            <variable name="Relation_Myan_Jade_One's moment"                          description="" type="String" initial="EmptyRelation" />
            */
            string[] splitedFieldValue = field.Split('_');
            // The third '_'-separated part of field must be an integer and selects the entry with
            // that GDE listIndex, so "Relation_A_3" selects listIndex 3. A field with fewer than
            // three parts or a non-number throws; a field that matches no entry just returns.
            RelationInfo relationInfo = relationTarget.RelationInfos.FirstOrDefault(desc => desc.GDEData.listIndex == int.Parse(splitedFieldValue[2]));

            if (relationInfo == null)
                return;

            relationInfo.QuestMainName = questMainName;
            relationInfo.StoneNum = stoneNum;

            // 이벤트 해금 상태 확인
            // Lua에 EntryCompletedAtLeastOnceList 프로퍼티가 추가 되었으며, 
            // 이벤트 퀘스트 내에서 각 장소 이벤트(ex 오페라극장)가 완료되면, EntryCompletedAtLeastOnceList에 장소를 의미하는 숫자(ex 1)가 포함되어, 확인을 위한 값(ex 1%2)이 true면 해당 장소가 한번은 완료된 것
            string unlockTextString
                        = DialogueLua.GetQuestField(questMainName, "EntryCompletedAtLeastOnceList").AsString;

            // The Lua field is a comma-separated list. The entry unlocks only if one untrimmed
            // token equals stoneNum exactly, so "1,3" unlocks stone 3 but "13" does not.
            if (MMTools.IsNullOrEmptyOrNil(unlockTextString))
            {
                relationInfo.IsUnlocked = false;
            }
            else if (unlockTextString.Split(',').Contains(stoneNum.ToString()))
            {
                relationInfo.IsUnlocked = true;
                // Within this class, the flag is raised only here and cleared only in
                // ResetRelationInfo.
                relationTarget.DidRelationUnlockedAtLeastOne = true;
            }
            else
            {
                relationInfo.IsUnlocked = false;
            }
        }

        public void ResetRelationInfo(RelationTargetViewModel relationTarget)
        {
            relationTarget.DidRelationUnlockedAtLeastOne = false;

            for (int i = 0; i < relationTarget.RelationInfos.Count; i++)
            {
                // The text is rebuilt after each entry is cleared, and the final pass reflects all
                // of them. With no entries, LocalizedDescription keeps its old text.
                relationTarget.RelationInfos[i].IsUnlocked = false;
                relationTarget.RelationInfos[i].GDEData.isVerified = false;
                SetDescription(relationTarget);
            }
        }

        public void SetLocalizedDescriptions(RelationTargetViewModel relationTarget)
        {
            // Descriptions are filled first because SetDescription reads Description for every
            // unlocked entry.
            LocalizeDescriptions(relationTarget);
            SetDescription(relationTarget);
        }



        public void SetVerified(RelationTargetViewModel relationTarget)
        {

            for (int i = 0; i < relationTarget.RelationInfos.Count; i++)
            {
                // Locked entries keep their verified flag, while every unlocked entry ends up
                // verified, so the rebuild below drops their highlight.
                if (!relationTarget.RelationInfos[i].IsUnlocked)
                {
                    continue;
                }

                if (!relationTarget.RelationInfos[i].GDEData.isVerified)
                {
                    relationTarget.RelationInfos[i].GDEData.isVerified = true;
                }
            }

            SetDescription(relationTarget);
        }

        public void SetDescription(RelationTargetViewModel relationTarget)
        {
            // Builds the text in list order. Each unlocked entry adds its quest Title as a "- "
            // header at size 50, unless the previous entry has the same QuestMainName, and then
            // adds its Description, highlighted while unverified. Each locked entry adds "? ? ? ?"
            // between newlines.
            StringBuilder stringBuilder = new StringBuilder();

            for (int i = 0; i < relationTarget.RelationInfos.Count; i++)
            {
                if (relationTarget.RelationInfos[i].IsUnlocked)
                {
                    // RelationTarget에서 사용하는 Description은 \n을 포함한다.
                    String countStoneString = DialogueLua.GetLocalizedQuestField(relationTarget.RelationInfos[i].QuestMainName, "Title").AsString;

                    if (MMTools.IsNullOrEmptyOrNil(countStoneString))
                    {
                        Debug.LogErrorFormat("Wrong with \"EventName\" Field in {0}. check event data plz.", relationTarget.RelationInfos[i].QuestMainName);
                        // Returning here skips the final assignment, so LocalizedDescription keeps
                        // its previous text.
                        return;
                    }

                    bool originVerifiedState = relationTarget.RelationInfos[i].GDEData.isVerified;
                    string originQuestMainName = relationTarget.RelationInfos[i].QuestMainName;

                    if (i > 0 && string.Equals(relationTarget.RelationInfos[i - 1].QuestMainName, originQuestMainName))
                    {
                        // 이전 descriptiondp 같은 퀘스트명이 있으면 "-이벤트명"을 생략함.

                        stringBuilder
                            .Append(originVerifiedState == true ? string.Empty : "<color=#DF8D24FF>")
                            .Append(relationTarget.RelationInfos[i].Description)
                            .Append(originVerifiedState == true ? string.Empty : "</color>")
                            .Append("\n");

                    }
                    else
                    {

                        // The header is highlighted when this entry is unverified, or when the
                        // next entry shares the quest and is unlocked but unverified. For example,
                        // with two unlocked entries of quest Q, the first verified and the second
                        // not, i=0 gets a highlighted header, and i=1 shows only its highlighted
                        // text.
                        bool isBoldHeader = (!originVerifiedState) || ((i < relationTarget.RelationInfos.Count - 1) && (string.Equals(relationTarget.RelationInfos[i + 1].QuestMainName, originQuestMainName)) && (!relationTarget.RelationInfos[i + 1].GDEData.isVerified) && (relationTarget.RelationInfos[i + 1].IsUnlocked));

                        // \n 이벤트 이름 <size=50></size>
                        stringBuilder.Append(i == 0 ? string.Empty : "\n")
                            .Append(isBoldHeader == false ? "<color=#E5CDA3FF>" : "<color=#DF8D24FF>")
                            .Append("<size=50>")
                            .Append("- ").Append(countStoneString).Append("</size>\n")
                            .Append("</color>");


                        stringBuilder
                            .Append(originVerifiedState == true ? string.Empty : "<color=#DF8D24FF>")
                            .Append(relationTarget.RelationInfos[i].Description)
                            .Append(originVerifiedState == true ? string.Empty : "</color>")
                            .Append("\n");
                    }
                }
                else
                {
                    stringBuilder.Append("\n")
                        .Append("? ? ? ?")
                        .Append("\n");
                }


                if (i == relationTarget.RelationInfos.Count - 1)
                {
                    stringBuilder.Append("\n\n");
                }
            }


            relationTarget.LocalizedDescription = stringBuilder.ToString();
        }

        private void LocalizeDescriptions(RelationTargetViewModel relationTarget)
        {
            // The list key comes from the first entry alone, and every entry's text is read from
            // that one list.
            if (relationTarget.RelationInfos.Count == 0)
            {
                return;
            }

            List<string> localTextList = ResourceManager.GetLocalizedTextList(relationTarget.RelationInfos[0].GDEData.descriptionLocalListKey);
            if (localTextList == null)
            {
                Debug.LogErrorFormat(" Wrong with {0} key. plz check again. ", relationTarget.RelationInfos[0].GDEData.descriptionLocalListKey);
                return;
            }

            // listIndex is 1-based, so index 2 reads element [1]. Values below 1 or above the list
            // size are skipped, leaving that Description unchanged.
            for (int i = 0; i < relationTarget.RelationInfos.Count; i++)
            {
                // 리스트 인덱스의 1: blank, 2~: 데이터를 의미
                if (localTextList.Count < relationTarget.RelationInfos[i].GDEData.listIndex ||
                    relationTarget.RelationInfos[i].GDEData.listIndex <= 0)
                {
                    continue;
                }

                if (localTextList.Count == 0)
                {
                    Debug.LogWarning("Wrong with localized text list sheet.");
                    break;
                }

                relationTarget.RelationInfos[i].Description = localTextList[relationTarget.RelationInfos[i].GDEData.listIndex - 1];
            }
        }

    }

}

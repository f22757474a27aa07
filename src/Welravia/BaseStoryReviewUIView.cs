/*
 * Builds a read-only story archive from the Dialogue System databases when the view initializes,
 * and shows it when an OpenStoryReviewUICommand arrives. Extraction runs in three passes that must
 * stay in this order. First, quest conversations are walked into per-entry line lists. Next, those
 * lists are grouped by quest name, with title, order and entry count looked up. Finally, the
 * quests are bucketed into _chapterDialogueDict by their Lua Chapter field and sorted. Side
 * branches found during the walk become optional lines that unlock through a GDE flag when their
 * entry runs in play.
 */
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

namespace Welravia
{
    public class BaseStoryReviewUIView : BaseStoryReviewUIViewBase
    {
        /// <summary>
        /// Maps a chapter number to its quests. Only BuildChapterDialogueDict fills it, and it is
        /// cleared at each extraction.
        /// </summary>
        protected Dictionary<int, ChapterDialogue> _chapterDialogueDict = new Dictionary<int, ChapterDialogue>();

        protected override void Initialize()
        {
            base.Initialize();
            // Extraction follows immediately, so the archive is built once per kernel load rather
            // than each time the popup opens.
            BaseStoryReviewUI.PopupType = PopupType.OnScreen;

            ExtractDialogueDataFromDialogueDB();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Opening only calls Show and does not re-extract. Lines reflect the databases as they
            // were at initialize time, apart from optional blocks that their listeners update.
            this.OnEvent<OpenStoryReviewUICommand>()
                .Subscribe(_ =>
                {
                    Show();
                })
                .DisposeWith(this);
        }

        protected virtual void ExtractDialogueDataFromDialogueDB()
        {
            // Clearing first makes a repeat call rebuild the chapters instead of appending the
            // same quests again.
            _chapterDialogueDict.Clear();

            List<EntryDialogue> originalEntryDialogueList = new List<EntryDialogue>();
            BuildEntryDialogueList(originalEntryDialogueList);

            Dictionary<string, QuestDialogue> questDialogueDict = new Dictionary<string, QuestDialogue>();
            BuildQuestDialogueDict(originalEntryDialogueList, questDialogueDict);

            BuildChapterDialogueDict(questDialogueDict);

            Debug.LogFormat("StoryReviewDataExtract. Chapter : {0}, Quest : {1}, Entry : {2}", _chapterDialogueDict.Count, questDialogueDict.Count, originalEntryDialogueList.Count);
        }

        void BuildEntryDialogueList(List<EntryDialogue> entryDialogueList)
        {
            // Walks the first five databases in DSManager.dialogueConversationDatabases, so that
            // array must hold at least five.
            for (int n = 0; n < MMDefine.MAX_CHAPTER; n++)
            {
                List<Conversation> conversationList = DSManager.dialogueConversationDatabases[n].conversations;
                for (int i = 0; i < conversationList.Count; i++)
                {
                    Conversation conversation = conversationList[i];
                    // Only conversations whose title contains "Quest/" are archived.
                    if (!conversation.Title.Contains("Quest/"))
                        continue;

                    List<EntryDialogue> firstEntryDialogueList = null;
                    // The first entry's outgoing links each lead to one numbered story entry,
                    // which is where extraction starts.
                    DialogueEntry firstEntry = conversation.GetFirstDialogueEntry();
                    if (firstEntry != null)
                    {
                        firstEntryDialogueList = GetEntryDialogueListFromEntry(DSManager.dialogueConversationDatabases[n], firstEntry);
                    }

                    if (firstEntryDialogueList != null)
                    {
                        entryDialogueList.AddRange(firstEntryDialogueList);
                    }
                }
            }
        }

        List<EntryDialogue> GetEntryDialogueListFromEntry(DialogueDatabase dialogueDatabase, DialogueEntry root)
        {
            // A null root yields an empty list, so callers can AddRange the result without a
            // check.
            if (root == null)
            {
                Debug.LogError("root dialogue entry is null");
                return new List<EntryDialogue>();
            }

            List<EntryDialogue> entryDialogueList = new List<EntryDialogue>();
            for (int i = 0; i < root.outgoingLinks.Count; i++)
            {
                var entry = dialogueDatabase.GetDialogueEntry(root.outgoingLinks[i]);
                if (entry == null)
                {
                    Debug.LogWarningFormat("Dialogue Extraction Warning : first entry returns null. conversationID : {0}, entryID: {1}", root.conversationID, root.id);
                    continue;
                }

                // Example: the title "Q01_Forest_3" gives QuestMainName "Q01_Forest" and EntryNum
                // 3. Parts past the third are ignored, fewer than three skip the link, and the
                // third part must parse as an integer.
                var entryNumAndTitleArray = entry.Title.Split('_');
                if (entryNumAndTitleArray.Length < 3)
                {
                    Debug.LogError("entryTitle is wrong. entry.Title : " + entry.Title);
                    continue;
                }

                EntryDialogue entryDialogue = new EntryDialogue();
                var questMainName = string.Format("{0}_{1}", entryNumAndTitleArray[0], entryNumAndTitleArray[1]);
                entryDialogue.QuestMainName = questMainName;
                entryDialogue.EntryNum = int.Parse(entryNumAndTitleArray[2]);

                // A failure inside the walk is logged with the database and conversation. The
                // EntryDialogue is still added, holding whatever lines were gathered before the
                // exception.
                try
                {
                    // Each numbered entry gets a fresh visited list, so loop detection is local to
                    // that entry.
                    ExtractDialogueElementRecursive(dialogueDatabase, 0, entry, entryDialogue, new List<int>());
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("error message: {0}, dialogueDatabaseName : {1}, conversationID : {2}, conversationTitle : {3}", e.Message, dialogueDatabase.name, root.conversationID, dialogueDatabase.GetConversation(root.conversationID).Title);
                }

                entryDialogueList.Add(entryDialogue);
            }

            return entryDialogueList;
        }

        /// <summary>
        /// Follows link 0 from startEntry, collecting lines, until one of three stops. A dead end
        /// commits the run to the main lines. A fork commits the run and recurses into the first
        /// two targets. A link back to an already visited entry turns the run into an optional
        /// block instead. All recursive calls for one entry share visitedEntryIDList.
        /// </summary>
        void ExtractDialogueElementRecursive(DialogueDatabase dialogueDatabase, int startDialogueElementIndex, DialogueEntry startEntry, EntryDialogue entryDialogue, List<int> visitedEntryIDList)
        {
            if (startEntry == null)
            {
                Debug.LogError("Selected entry is null");
                return;
            }

            List<DialogueElement> dialogueElementList = new List<DialogueElement>();
            DialogueEntry nextEntry = startEntry;
            visitedEntryIDList.Add(nextEntry.id);

            while (nextEntry != null)
            {
                var element = GetDialogueElement(nextEntry);
                // Only elements whose IsValid returns true are kept; the others still advance the
                // walk.
                if (element.IsValid())
                {
                    dialogueElementList.Add(element);
                }

                if (nextEntry.outgoingLinks == null || nextEntry.outgoingLinks.Count == 0)
                {
                    entryDialogue.DialogueElementList.AddRange(dialogueElementList);
                    break;
                }

                // optional dialogue를 만나는 경우
                if (nextEntry.outgoingLinks.IsValidIndex(0) && nextEntry.outgoingLinks.IsValidIndex(1))
                {
                    // Lines before the fork are committed first so they precede both branches. The
                    // first branch is walked fully before the second, and because the visited list
                    // is shared, a second branch that rejoins entries the first reached stops
                    // there as an optional block. Links beyond the second are not followed.
                    entryDialogue.DialogueElementList.AddRange(dialogueElementList);
                    var firstEntry = dialogueDatabase.GetDialogueEntry(nextEntry.outgoingLinks[0]);
                    var secondEntry = dialogueDatabase.GetDialogueEntry(nextEntry.outgoingLinks[1]);

                    // startDialogueElementIndex is forwarded unchanged, so every optional block
                    // carries the top-level value, which is 0 from GetEntryDialogueListFromEntry.
                    ExtractDialogueElementRecursive(dialogueDatabase, startDialogueElementIndex, firstEntry, entryDialogue, visitedEntryIDList);
                    ExtractDialogueElementRecursive(dialogueDatabase, startDialogueElementIndex, secondEntry, entryDialogue, visitedEntryIDList);
                    break;
                }

                nextEntry = dialogueDatabase.GetDialogueEntry(nextEntry.outgoingLinks[0]);
                if (nextEntry == null)
                {
                    entryDialogue.DialogueElementList.AddRange(dialogueElementList);
                    break;
                }
                // Reaching a visited entry means the run since startEntry is a side branch that
                // rejoins the story.
                if (visitedEntryIDList.Contains(nextEntry.id))
                {
                    // Example: a startEntry in conversation 12 with id 40 gives the key
                    // "AdditionalDialogue_12_40".
                    var gdeKey = string.Format("AdditionalDialogue_{0}_{1}", startEntry.conversationID, startEntry.id);

                    EntryDialogue entry = entryDialogue;
                    // The listener is attached to the database entry itself. Whenever that entry
                    // executes in play, it sets the key's GDE isUnlocked flag and asks the
                    // EntryDialogue to refresh its optional lines. Each extraction adds another
                    // listener to the same entry.
                    startEntry.onExecute.AddListener(() =>
                    {
                        GameDataEditor.GDEDataManager.SetBool(gdeKey, "isUnlocked", true);
                        Debug.LogWarning("onExecute : second link executed - " + startEntry.conversationID + "/" + startEntry.id);
                        entry.UpdateOptionalDialogue();
                    });

                    // These lines go to SetOptionalDialogue rather than the main list, so they
                    // stay separate from the always-shown lines.
                    entryDialogue.SetOptionalDialogue(gdeKey, startDialogueElementIndex, dialogueElementList);
                    break;
                }
                else
                {
                    visitedEntryIDList.Add(nextEntry.id);
                }
            }
        }

        DialogueElement GetDialogueElement(DialogueEntry entry)
        {
            string actorName = null;
            string dialogueText = null;
            if (entry != null)
            {
                // Localized text is used when it is non-empty; otherwise the raw DialogueText is
                // used. A null entry gives an element with both fields null.
                dialogueText = !string.IsNullOrEmpty(entry.LocalizedDialogueText) ? entry.LocalizedDialogueText : entry.DialogueText;

                Actor actor = DialogueManager.MasterDatabase.GetActor(entry.ActorID);
                if (actor != null)
                {
                    // Actor ID 999 gets the literal name "Narration". An actor missing from the
                    // master database leaves the name null.
                    actorName = entry.ActorID == 999 ? "Narration" : actor.LocalizedName;
                } 
            }

            return new DialogueElement() { ActorName = actorName, DialogueText = dialogueText };
        }

        /// <summary>
        /// Groups entries by QuestMainName, creating a QuestDialogue the first time a name is seen.
        /// Every quest name must exist as an item in the master database.
        /// </summary>
        void BuildQuestDialogueDict(List<EntryDialogue> entryDialogueList, Dictionary<string, QuestDialogue> questDialogueDict)
        {
            for (int i = 0; i < entryDialogueList.Count; i++)
            {
                if (!questDialogueDict.ContainsKey(entryDialogueList[i].QuestMainName))
                {
                    questDialogueDict.Add(entryDialogueList[i].QuestMainName, new QuestDialogue());
                }

                // Title, order and entry count are re-read for every entry of the quest, so later
                // entries overwrite the earlier writes with the same values.
                questDialogueDict[entryDialogueList[i].QuestMainName].QuestMainName = entryDialogueList[i].QuestMainName;
                questDialogueDict[entryDialogueList[i].QuestMainName].QuestTitle = DialogueManager.MasterDatabase.GetItem(entryDialogueList[i].QuestMainName).LookupLocalizedValue("Title");
                questDialogueDict[entryDialogueList[i].QuestMainName].QuestOrder = DialogueManager.MasterDatabase.GetItem(entryDialogueList[i].QuestMainName).LookupInt("QuestOrder");
                // EntrySize comes from the quest log, independent of how many EntryDialogues were
                // actually extracted.
                questDialogueDict[entryDialogueList[i].QuestMainName].EntrySize = QuestLog.GetQuestEntryCount(entryDialogueList[i].QuestMainName);
                questDialogueDict[entryDialogueList[i].QuestMainName].EntryDialogueList.Add(entryDialogueList[i]);
            }
        }

        /// <summary>
        /// Quests are bucketed by the integer Chapter field read through Lua. Within each chapter
        /// they are sorted by QuestOrder, and each quest's entries by EntryNum. Example: QuestOrder
        /// 3, 1, 2 becomes 1, 2, 3. The chapter keys stay in dictionary order.
        /// </summary>
        void BuildChapterDialogueDict(Dictionary<string, QuestDialogue> questDialogueDict)
        {
            foreach (var questDialogue in questDialogueDict)
            {
                var chapter = DialogueLua.GetQuestField(questDialogue.Key, "Chapter").AsInt;
                if (!_chapterDialogueDict.ContainsKey(chapter))
                {
                    _chapterDialogueDict.Add(chapter, new ChapterDialogue());
                }

                _chapterDialogueDict[chapter].QuestDialogueList.Add(questDialogue.Value);
            }

            foreach (var chapterDialogue in _chapterDialogueDict)
            {
                // List.Sort is not stable, so quests with equal QuestOrder may come out in either
                // order.
                chapterDialogue.Value.QuestDialogueList.Sort((x, y) => x.QuestOrder.CompareTo(y.QuestOrder));

                for (int i = 0; i < chapterDialogue.Value.QuestDialogueList.Count; i++)
                {
                    chapterDialogue.Value.QuestDialogueList[i].EntryDialogueList.Sort((x, y) => x.EntryNum.CompareTo(y.EntryNum));
                }
            }
        }
    }
}

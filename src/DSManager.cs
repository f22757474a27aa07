/*
 * Picks the Dialogue System conversations of the chapter being played. The master database holds
 * the actors, items (quests) and locations; the conversations of each chapter (0 to 4) sit in a
 * database of their own under Resources/DialogueDatabase/, and only the current chapter's is
 * loaded into the DialogueManager next to the master database. Quest items carry the fields
 * Chapter, QuestOrder (the story quest they belong to) and EventOrder (their place in the whole
 * story), which the lookups here read.
 */
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UnityEngine;

public static class DSManager
{
    private const int CHAPTER_COUNT = MMDefine.MAX_CHAPTER;
    private const string CONVERSATION_DATABASE_NAME_PREFIX = "ConversationDatabase_Chapter";

    private static DialogueDatabase[] _dialogueConversationDatabases;
    private static DialogueDatabase _activeConversationDatabase;

    /// <summary>
    /// The conversation database of each chapter, index = chapter, loaded on first use (and again
    /// once destroyed); a chapter without one gets an empty database.
    /// </summary>
    public static DialogueDatabase[] dialogueConversationDatabases
    {
        get
        {
            if (_dialogueConversationDatabases == null)
                _dialogueConversationDatabases = new DialogueDatabase[CHAPTER_COUNT];

            for (int chapter = 0; chapter < CHAPTER_COUNT; chapter++)
            {
                if (_dialogueConversationDatabases[chapter] == null)
                {
                    var database = Resources.Load<DialogueDatabase>(ResourceManager.DIALOGUE_DATABASE + CONVERSATION_DATABASE_NAME_PREFIX + chapter);
                    if (database == null)
                    {
                        Debug.LogWarning("Could not find conversation database of chapter " + chapter);
                        database = ScriptableObject.CreateInstance<DialogueDatabase>();
                    }
                    _dialogueConversationDatabases[chapter] = database;
                }
            }

            return _dialogueConversationDatabases;
        }
    }

    /// <summary>
    /// Swaps the chapter's conversation database in for the one loaded before; a chapter outside
    /// 0..4 is clamped.
    /// </summary>
    public static void SetDialogueConversationDatabase(int chapter)
    {
        var database = dialogueConversationDatabases[Mathf.Clamp(chapter, 0, CHAPTER_COUNT - 1)];
        if (_activeConversationDatabase != null && _activeConversationDatabase != database)
            DialogueManager.RemoveDatabase(_activeConversationDatabase);

        // Adding the database already loaded leaves the DialogueManager as it is.
        DialogueManager.AddDatabase(database);
        _activeConversationDatabase = database;
    }

    /// <summary>
    /// The quest items (named Quest_N) whose Chapter field is the chapter, in database order.
    /// </summary>
    public static List<Item> GetQuestItemListByChapter(int chapter)
    {
        var result = new List<Item>();
        var items = DialogueManager.MasterDatabase.items;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].Name.StartsWith("Quest_") && items[i].LookupInt("Chapter") == chapter)
                result.Add(items[i]);
        }
        return result;
    }

    /// <summary>
    /// The item whose EventOrder field is eventOrder, or null.
    /// </summary>
    public static Item GetEventItemByEventOrder(int eventOrder)
    {
        var items = DialogueManager.MasterDatabase.items;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].FieldExists("EventOrder") && items[i].LookupInt("EventOrder") == eventOrder)
                return items[i];
        }
        return null;
    }

    /// <summary>
    /// The highest EventOrder among the items of the same QuestOrder as the item at eventOrder, so
    /// eventOrder..result are the events of that quest; eventOrder itself when no item has it.
    /// </summary>
    public static int GetLastEventOrderInQuest(int eventOrder)
    {
        var eventItem = GetEventItemByEventOrder(eventOrder);
        if (eventItem == null)
            return eventOrder;

        int questOrder = eventItem.LookupInt("QuestOrder");
        int lastEventOrder = eventOrder;
        var items = DialogueManager.MasterDatabase.items;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].FieldExists("EventOrder") && items[i].LookupInt("QuestOrder") == questOrder)
                lastEventOrder = Mathf.Max(lastEventOrder, items[i].LookupInt("EventOrder"));
        }
        return lastEventOrder;
    }
}

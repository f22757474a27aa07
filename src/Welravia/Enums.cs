/*
 * Defines command, event and info payloads that each turn themselves into a JSON object string and
 * fill themselves back in from one. Serialize builds a JSONClass with one entry per persisted
 * member, casting enums to int. Deserialize parses the string with JSON.Parse and copies the keys
 * back onto the instance. Delegate members such as EndCallback and Action, and object members such
 * as ConversationInfo, EventDetailInfo, Sender or Color, are not written, so they exist only on
 * the in-memory value. Enums travel as their numeric values, so renumbering an enum changes what
 * previously stored JSON means.
 */
using System;
using uFrame.Json;
using uFrame.MVVM;
using UnityEngine.Events;

namespace Welravia
{
    /// <summary>
    /// Quest start notification carrying the quest's main name and a StartOver flag. Both members
    /// are persisted, so this payload survives a full JSON round trip.
    /// </summary>
    public struct QuestStartEvent : IJSonSerializable
    {
        public string QuestMainName { get; set; }
        public bool StartOver { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("QuestMainName", new JSONData(QuestMainName));
            jsonClass.Add("StartOver", new JSONData(StartOver));
            return jsonClass.ToString();
        }

        /// <summary>
        /// Each key is copied only when its lookup compares unequal to null, so a missing key
        /// leaves the member's current value in place rather than resetting it. On a freshly
        /// defaulted struct that means a null name and false. Because this is a struct, Deserialize
        /// mutates the value it is called on. Calling it through an IJSonSerializable reference
        /// fills a boxed copy, not the caller's original variable.
        /// </summary>
        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["QuestMainName"] != null)
            {
                QuestMainName = node["QuestMainName"].AsString;
            }
            if (node["StartOver"] != null)
            {
                StartOver = node["StartOver"].AsBool;
            }
        }
    }

    /// <summary>
    /// Only Duration is persisted. A struct filled only from JSON has a null EndCallback, so any
    /// completion callback has to be attached again on the side that receives it.
    /// </summary>
    public struct ClearGrayscaleFilterCommand : IJSonSerializable
    {
        public float Duration { get; set; }
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("Duration", new JSONData(Duration));
            return jsonClass.ToString();
        }

        /// <summary>
        /// Duration changes only when its key is present. For example, parsing JSON that lacks
        /// Duration leaves an earlier value such as 0.5 untouched.
        /// </summary>
        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["Duration"] != null)
            {
                Duration = node["Duration"].AsFloat;
            }
        }
    }

    /// <summary>
    /// Carries no persisted data. Serialize returns an empty JSON object, and Deserialize ignores
    /// its argument and leaves EndCallback as it was.
    /// </summary>
    public struct ClearBrokenGlassCommand : IJSonSerializable
    {
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            return new JSONClass().ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// The available conversations travel as one string, written and read back unchanged. Sender is
    /// an interface reference that is never written, so it is only available when the struct value
    /// itself is passed in memory.
    /// </summary>
    public struct FindValidConversationCommand : IJSonSerializable
    {
        public string AvailableConversationList { get; set; }
        public IConversationTrigger Sender { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("AvailableConversationList", new JSONData(AvailableConversationList));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["AvailableConversationList"] != null)
            {
                AvailableConversationList = node["AvailableConversationList"].AsString;
            }
        }
    }

    /// <summary>
    /// All three members are persisted as ints through enum casts. For example, a NextPopupType
    /// whose numeric value is 2 is written as 2 and read back as whichever PopupType member has the
    /// value 2 when the JSON is read.
    /// </summary>
    public struct GameStatusChangeCommand : IJSonSerializable
    {
        public GameStatus NextStatus { get; set; }
        public EventType NextEventType { get; set; }
        public PopupType NextPopupType { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("NextStatus", new JSONData((int)NextStatus));
            jsonClass.Add("NextEventType", new JSONData((int)NextEventType));
            jsonClass.Add("NextPopupType", new JSONData((int)NextPopupType));
            return jsonClass.ToString();
        }

        /// <summary>
        /// Unlike the guarded readers elsewhere in this file, all three keys are read without a
        /// presence check. Each member is therefore always reassigned from its key and never keeps
        /// a prior value.
        /// </summary>
        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            NextStatus = (GameStatus)node["NextStatus"].AsInt;
            NextEventType = (EventType)node["NextEventType"].AsInt;
            NextPopupType = (PopupType)node["NextPopupType"].AsInt;
        }
    }

    /// <summary>
    /// Names only the event type and popup type to go back to; it has no status member. Both
    /// members are persisted as ints.
    /// </summary>
    public struct GameStatusChangeToPrevStatusCommand : IJSonSerializable
    {
        public EventType PrevEventType { get; set; }
        public PopupType PrevPopupType { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("PrevEventType", new JSONData((int)PrevEventType));
            jsonClass.Add("PrevPopupType", new JSONData((int)PrevPopupType));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            PrevEventType = (EventType)node["PrevEventType"].AsInt;
            PrevPopupType = (PopupType)node["PrevPopupType"].AsInt;
        }
    }

    /// <summary>
    /// Persists only Duration. EndCallback is kept in memory only, as in the other filter commands.
    /// </summary>
    public struct SetHazeFilterCommand : IJSonSerializable
    {
        public float Duration { get; set; }
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("Duration", new JSONData(Duration));
            return jsonClass.ToString();
        }

        /// <summary>
        /// A missing Duration key leaves the existing Duration unchanged.
        /// </summary>
        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["Duration"] != null)
            {
                Duration = node["Duration"].AsFloat;
            }
        }
    }

    /// <summary>
    /// Marker event with no members. Its JSON form is an empty object, and Deserialize ignores the
    /// string it is given.
    /// </summary>
    public struct TutorialEndEvent : IJSonSerializable
    {
        public string Serialize()
        {
            return new JSONClass().ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Type and Duration are persisted, but Color and EndCallback are not. A color filter command
    /// rebuilt only from JSON therefore holds the default Color, with all four channels zero, and a
    /// null callback.
    /// </summary>
    public struct SetColorFilterCommand : IJSonSerializable
    {
        public ColorFilterType Type { get; set; }
        public UnityEngine.Color Color { get; set; }
        public float Duration { get; set; }
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("Type", new JSONData((int)Type));
            jsonClass.Add("Duration", new JSONData(Duration));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            // Type is always reassigned from its key, while Duration is guarded. JSON holding only
            // Type therefore keeps the previous Duration.
            Type = (ColorFilterType)node["Type"].AsInt;
            if (node["Duration"] != null)
            {
                Duration = node["Duration"].AsFloat;
            }
        }
    }

    public struct ClearHazeFilterCommand : IJSonSerializable
    {
        public float Duration { get; set; }
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("Duration", new JSONData(Duration));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["Duration"] != null)
            {
                Duration = node["Duration"].AsFloat;
            }
        }
    }

    /// <summary>
    /// Pairs an action type with an Action delegate. Only the type is persisted, so the Action is
    /// null on a struct filled only from JSON.
    /// </summary>
    public struct MainMenuStatusActionInfo : IJSonSerializable
    {
        public MainMenuStatusActionType MainMenuStatusActionType { get; set; }
        public Action Action { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("MainMenuStatusActionType", new JSONData((int)MainMenuStatusActionType));
            return jsonClass.ToString();
        }

        /// <summary>
        /// The action type is read without a presence check, so it is always overwritten.
        /// </summary>
        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            MainMenuStatusActionType = (MainMenuStatusActionType)node["MainMenuStatusActionType"].AsInt;
        }
    }

    public struct TutorialStartEvent : IJSonSerializable
    {
        public string Serialize()
        {
            return new JSONClass().ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// State and ConversationType are persisted as ints. ConversationInfo is not written, so a
    /// receiver that rebuilds this event from JSON gets the default ConversationInfo value.
    /// </summary>
    public struct ConversationEvent : IJSonSerializable
    {
        public ConversationEventState State { get; set; }
        public ConversationType ConversationType { get; set; }
        public ConversationInfo ConversationInfo { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("State", new JSONData((int)State));
            jsonClass.Add("ConversationType", new JSONData((int)ConversationType));
            return jsonClass.ToString();
        }

        /// <summary>
        /// Both enum members are reassigned unconditionally.
        /// </summary>
        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            State = (ConversationEventState)node["State"].AsInt;
            ConversationType = (ConversationType)node["ConversationType"].AsInt;
        }
    }

    /// <summary>
    /// Being a class, Deserialize on it changes the one shared instance seen by every holder of the
    /// reference. Its Serialize and Deserialize are virtual, so a derived type can replace how its
    /// data is written and read. All seven members are written by the base Serialize.
    /// </summary>
    public class EventDetailInfoBase : IJSonSerializable
    {
        public EventType EventType { get; set; }
        public EventProgressType EventProgressType { get; set; }
        public string FullName { get; set; }
        public string MainName { get; set; }
        public int EventNum { get; set; }
        public int EntryNum { get; set; }
        public int EntrySize { get; set; }

        public virtual string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("EventType", new JSONData((int)EventType));
            jsonClass.Add("EventProgressType", new JSONData((int)EventProgressType));
            jsonClass.Add("FullName", new JSONData(FullName));
            jsonClass.Add("MainName", new JSONData(MainName));
            jsonClass.Add("EventNum", new JSONData(EventNum));
            jsonClass.Add("EntryNum", new JSONData(EntryNum));
            jsonClass.Add("EntrySize", new JSONData(EntrySize));
            return jsonClass.ToString();
        }

        /// <summary>
        /// The two enum members are always reassigned, while the string and int members change only
        /// when their key is present. For example, JSON holding just EventType and
        /// EventProgressType updates those two and leaves FullName, MainName, EventNum, EntryNum
        /// and EntrySize at their previous values.
        /// </summary>
        public virtual void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            EventType = (EventType)node["EventType"].AsInt;
            EventProgressType = (EventProgressType)node["EventProgressType"].AsInt;
            if (node["FullName"] != null)
            {
                FullName = node["FullName"].AsString;
            }
            if (node["MainName"] != null)
            {
                MainName = node["MainName"].AsString;
            }
            if (node["EventNum"] != null)
            {
                EventNum = node["EventNum"].AsInt;
            }
            if (node["EntryNum"] != null)
            {
                EntryNum = node["EntryNum"].AsInt;
            }
            if (node["EntrySize"] != null)
            {
                EntrySize = node["EntrySize"].AsInt;
            }
        }
    }

    /// <summary>
    /// Same as SetColorFilterCommand but without a Color member. Type and Duration are persisted,
    /// and EndCallback is not.
    /// </summary>
    public struct ClearColorFilterCommand : IJSonSerializable
    {
        public ColorFilterType Type { get; set; }
        public float Duration { get; set; }
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("Type", new JSONData((int)Type));
            jsonClass.Add("Duration", new JSONData(Duration));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            // As in the set variant, Type is reassigned unconditionally and Duration only when
            // present.
            Type = (ColorFilterType)node["Type"].AsInt;
            if (node["Duration"] != null)
            {
                Duration = node["Duration"].AsFloat;
            }
        }
    }

    /// <summary>
    /// Carries only a callback, so its serialized form is always an empty object.
    /// </summary>
    public struct SetFlashbackFilterCommand : IJSonSerializable
    {
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            return new JSONClass().ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Holds a MainMenuStatusActionInfo, but the virtual Serialize writes an empty object and
    /// Deserialize ignores its input. The held info, including its own persisted action type, is
    /// therefore absent from this command's JSON unless a derived type overrides these methods.
    /// </summary>
    public class AddActionToMainMenuStatusActionCommandBase : IJSonSerializable
    {
        public MainMenuStatusActionInfo MainMenuStatusActionInfo { get; set; }

        public virtual string Serialize()
        {
            return new JSONClass().ToString();
        }

        public virtual void Deserialize(string json)
        {
        }
    }

    public struct ClearUIColorFilterCommand : IJSonSerializable
    {
        public float Duration { get; set; }
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("Duration", new JSONData(Duration));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["Duration"] != null)
            {
                Duration = node["Duration"].AsFloat;
            }
        }
    }

    /// <summary>
    /// Size and Duration are both floats, each written under its own key and read back
    /// independently. JSON carrying only Size therefore leaves Duration unchanged.
    /// </summary>
    public struct SetFOWFilterCommand : IJSonSerializable
    {
        public float Size { get; set; }
        public float Duration { get; set; }
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("Size", new JSONData(Size));
            jsonClass.Add("Duration", new JSONData(Duration));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["Size"] != null)
            {
                Size = node["Size"].AsFloat;
            }
            if (node["Duration"] != null)
            {
                Duration = node["Duration"].AsFloat;
            }
        }
    }

    /// <summary>
    /// Normal-status counterpart of the main-menu command base, with the same empty JSON form. The
    /// NormalStatusActionInfo it holds is not written by these base methods.
    /// </summary>
    public class AddActionToNormalStatusActionCommandBase : IJSonSerializable
    {
        public NormalStatusActionInfo NormalStatusActionInfo { get; set; }

        public virtual string Serialize()
        {
            return new JSONClass().ToString();
        }

        public virtual void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Normal-status counterpart of MainMenuStatusActionInfo. Only the action type is persisted,
    /// and the Action delegate stays in memory.
    /// </summary>
    public struct NormalStatusActionInfo : IJSonSerializable
    {
        public NormalStatusActionType NormalStatusActionType { get; set; }
        public Action Action { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("NormalStatusActionType", new JSONData((int)NormalStatusActionType));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            NormalStatusActionType = (NormalStatusActionType)node["NormalStatusActionType"].AsInt;
        }
    }

    /// <summary>
    /// Persists only Duration, and EndCallback is not written.
    /// </summary>
    public struct ClearFOWFilterCommand : IJSonSerializable
    {
        public float Duration { get; set; }
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("Duration", new JSONData(Duration));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["Duration"] != null)
            {
                Duration = node["Duration"].AsFloat;
            }
        }
    }

    /// <summary>
    /// Carries before and after values for status, event type and popup type, plus ChangeType. All
    /// seven members are persisted as ints.
    /// </summary>
    public struct GameStatusChangedEvent : IJSonSerializable
    {
        public GameStatus PrevStatus { get; set; }
        public GameStatus Status { get; set; }
        public EventType PrevEventType { get; set; }
        public EventType EventType { get; set; }
        public PopupType PrevPopupType { get; set; }
        public PopupType PopupType { get; set; }
        public GameStatusChangeType ChangeType { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("PrevStatus", new JSONData((int)PrevStatus));
            jsonClass.Add("Status", new JSONData((int)Status));
            jsonClass.Add("PrevEventType", new JSONData((int)PrevEventType));
            jsonClass.Add("EventType", new JSONData((int)EventType));
            jsonClass.Add("PrevPopupType", new JSONData((int)PrevPopupType));
            jsonClass.Add("PopupType", new JSONData((int)PopupType));
            jsonClass.Add("ChangeType", new JSONData((int)ChangeType));
            return jsonClass.ToString();
        }

        /// <summary>
        /// Every key is read without a presence check, so all seven members are reassigned on each
        /// call. Each key is looked up independently, so the order of keys in the JSON does not
        /// matter.
        /// </summary>
        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            PrevStatus = (GameStatus)node["PrevStatus"].AsInt;
            Status = (GameStatus)node["Status"].AsInt;
            PrevEventType = (EventType)node["PrevEventType"].AsInt;
            EventType = (EventType)node["EventType"].AsInt;
            PrevPopupType = (PopupType)node["PrevPopupType"].AsInt;
            PopupType = (PopupType)node["PopupType"].AsInt;
            ChangeType = (GameStatusChangeType)node["ChangeType"].AsInt;
        }
    }

    /// <summary>
    /// Name, Type, StartDialogueEntryID and Trigger are persisted. EventDetailInfo is not written,
    /// so the link to event details is only present on in-memory instances. As a class, its virtual
    /// methods let derived types change the JSON form.
    /// </summary>
    public class ConversationInfoBase : IJSonSerializable
    {
        public string Name { get; set; }
        public ConversationType Type { get; set; }
        public int StartDialogueEntryID { get; set; }
        public string Trigger { get; set; }
        public EventDetailInfo EventDetailInfo { get; set; }

        public virtual string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("Name", new JSONData(Name));
            jsonClass.Add("Type", new JSONData((int)Type));
            jsonClass.Add("StartDialogueEntryID", new JSONData(StartDialogueEntryID));
            jsonClass.Add("Trigger", new JSONData(Trigger));
            return jsonClass.ToString();
        }

        public virtual void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["Name"] != null)
            {
                Name = node["Name"].AsString;
            }
            // Type is the only member reassigned unconditionally. Name, StartDialogueEntryID and
            // Trigger keep their prior values when their key is absent.
            Type = (ConversationType)node["Type"].AsInt;
            if (node["StartDialogueEntryID"] != null)
            {
                StartDialogueEntryID = node["StartDialogueEntryID"].AsInt;
            }
            if (node["Trigger"] != null)
            {
                Trigger = node["Trigger"].AsString;
            }
        }
    }

    /// <summary>
    /// The ConversationInfo it carries is not persisted. Its serialized form is an empty object
    /// whatever info it holds.
    /// </summary>
    public struct StartEventCommand : IJSonSerializable
    {
        public ConversationInfo ConversationInfo { get; set; }

        public string Serialize()
        {
            return new JSONClass().ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Callback-only payload whose JSON form is always empty.
    /// </summary>
    public struct ClearFlashbackFilterCommand : IJSonSerializable
    {
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            return new JSONClass().ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// StartOver and LoadingType are persisted, but EventDetailInfo is not. A command rebuilt only
    /// from JSON therefore holds the default EventDetailInfo value.
    /// </summary>
    public struct StartQuestCommand : IJSonSerializable
    {
        public bool StartOver { get; set; }
        public EventDetailInfo EventDetailInfo { get; set; }
        public LoadingType LoadingType { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("StartOver", new JSONData(StartOver));
            jsonClass.Add("LoadingType", new JSONData((int)LoadingType));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["StartOver"] != null)
            {
                StartOver = node["StartOver"].AsBool;
            }
            // LoadingType is read without a presence check, while StartOver is guarded. JSON
            // lacking StartOver keeps the earlier flag but always replaces LoadingType.
            LoadingType = (LoadingType)node["LoadingType"].AsInt;
        }
    }

    public struct ClearBlurMovieFilterCommand : IJSonSerializable
    {
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            return new JSONClass().ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Callback-only payload, like the other clear commands, with an empty JSON form.
    /// </summary>
    public struct ClearSpeiaFilterCommand : IJSonSerializable
    {
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            return new JSONClass().ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Callback-only payload. Serialize returns an empty object and Deserialize does nothing.
    /// </summary>
    public struct SetSepiaFilterCommand : IJSonSerializable
    {
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            return new JSONClass().ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Like StartEventCommand, the ConversationInfo it holds is not written, so the JSON form is
    /// empty.
    /// </summary>
    public struct StartConversationCommand : IJSonSerializable
    {
        public ConversationInfo ConversationInfo { get; set; }

        public string Serialize()
        {
            return new JSONClass().ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Persists only Duration, guarded on read like the other filter durations. EndCallback stays
    /// in memory.
    /// </summary>
    public struct SetGrayscaleFilterCommand : IJSonSerializable
    {
        public float Duration { get; set; }
        public UnityAction EndCallback { get; set; }

        public string Serialize()
        {
            var jsonClass = new JSONClass();
            jsonClass.Add("Duration", new JSONData(Duration));
            return jsonClass.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            if (node["Duration"] != null)
            {
                Duration = node["Duration"].AsFloat;
            }
        }
    }
}

/*
 * Describes one game message, made of its type, a direct-message flag and its text, and
 * round-trips all three through JSON.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public struct GameMessageInfo : uFrame.MVVM.IJSonSerializable
	{
		private GameMessageType _MessageType;
		public GameMessageType MessageType
		{
			get { return _MessageType; }
			set { _MessageType = value; }
		}

		private bool _IsDirectMessage;
		public bool IsDirectMessage
		{
			get { return _IsDirectMessage; }
			set { _IsDirectMessage = value; }
		}
		
		private string _Message;
		public string Message
		{
			get { return _Message; }
			set { _Message = value; }
		}
		public string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			// The enum is stored as its integer value, so reordering GameMessageType members
			// changes how saved data reads back.
			wrapper.Add("MessageType", new JSONData((int)MessageType));
			wrapper.Add("IsDirectMessage", new JSONData(IsDirectMessage));
			wrapper.Add("Message", new JSONData(Message));
			return wrapper.ToString();
		}
		
		public void Deserialize(string json)
		{
			var wrapper = JSON.Parse(json);
			// MessageType is read without a presence check, unlike the two guarded fields below,
			// and the integer is cast to the enum unvalidated.
			MessageType = (GameMessageType)wrapper["MessageType"].AsInt;
			if (wrapper["IsDirectMessage"] != default(JSONNode))
			{
				IsDirectMessage = wrapper["IsDirectMessage"].AsBool;
			}
			if (wrapper["Message"] != default(JSONNode))
			{
				Message = wrapper["Message"].AsString;
			}
		}

	}
}

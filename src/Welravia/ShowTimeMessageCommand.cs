/*
 * A command struct holding one Message string, saved under the key Message.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public struct ShowTimeMessageCommand : uFrame.MVVM.IJSonSerializable
	{
		private string _Message;
		public string Message
		{
			get { return _Message; }
			set { _Message = value; }
		}
		public string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			wrapper.Add("Message", new JSONData(Message));
			return wrapper.ToString();
		}
		
		public void Deserialize(string json)
		{
			var wrapper = JSON.Parse(json);
			// The assignment is skipped when the key is missing, so Message keeps its earlier
			// value.
			if (wrapper["Message"] != default(JSONNode))
			{
				Message = wrapper["Message"].AsString;
			}
		}
	}
}

/*
 * A value type pairing an actor name with a line of dialogue, written to and read from JSON under
 * the keys ActorName and DialogueText.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public struct DialogueElement : uFrame.MVVM.IJSonSerializable
	{
		private string _ActorName;
		public string ActorName
		{
			get { return _ActorName; }
			set { _ActorName = value; }
		}

		private string _DialogueText;
		public string DialogueText
		{
			get { return _DialogueText; }
			set { _DialogueText = value; }
		}
		public string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			wrapper.Add("ActorName", new JSONData(ActorName));
			wrapper.Add("DialogueText", new JSONData(DialogueText));
			return wrapper.ToString();
		}
		
		public void Deserialize(string json)
		{
			var wrapper = JSON.Parse(json);
			// A key absent from the JSON leaves the matching property unchanged; as a struct, only
			// the instance this is called on is updated.
			if (wrapper["ActorName"] != default(JSONNode))
			{
				ActorName = wrapper["ActorName"].AsString;
			}
			if (wrapper["DialogueText"] != default(JSONNode))
			{
				DialogueText = wrapper["DialogueText"].AsString;
			}
		}

		/// <summary>
		/// True only when both strings are non-null and non-empty; for example, an actor name with
		/// empty text gives false.
		/// </summary>
		public bool IsValid()
		{
			if(!string.IsNullOrEmpty(this.ActorName) && !string.IsNullOrEmpty(this.DialogueText))
			{
				return true;
			}
			else
			{
				return false;
			}

		}
	}
}

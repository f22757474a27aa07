/*
 * Carries an illustration ID together with a reference to a SequencerCommandShowIllust. Only the
 * ID is written to and read from JSON.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public class ShowIllustCommandBase : uFrame.MVVM.IJSonSerializable
	{

		private PixelCrushers.DialogueSystem.SequencerCommands.SequencerCommandShowIllust _Command;

		private string _IllustID;
		public PixelCrushers.DialogueSystem.SequencerCommands.SequencerCommandShowIllust Command
		{
			get { return _Command; }
			set { _Command = value; }
		}

		public string IllustID
		{
			get { return _IllustID; }
			set { _IllustID = value; }
		}
		/// <summary>
		/// The Command reference is an object in memory and is left out of the JSON, so after
		/// Deserialize it keeps whatever it held.
		/// </summary>
		public virtual string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			wrapper.Add("IllustID", new JSONData(IllustID));
			return wrapper.ToString();
		}

		public virtual void Deserialize(string json)
		{
			var wrapper = JSON.Parse(json);
			if (wrapper["IllustID"] != default(JSONNode))
			{
				IllustID = wrapper["IllustID"].AsString;
			}
		}

	}
}

/*
 * A serializable base with no state; Serialize returns an empty JSON object, Deserialize does
 * nothing, and both are virtual.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public class EntryDialogueReviewInterfaceBase : uFrame.MVVM.IJSonSerializable
	{
		public virtual string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			return wrapper.ToString();
		}

		public virtual void Deserialize(string json)
		{
		}

	}
}

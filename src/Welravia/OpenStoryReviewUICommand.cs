/*
 * A command struct with no fields; it serializes to an empty JSON object and deserializes nothing.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public struct OpenStoryReviewUICommand : uFrame.MVVM.IJSonSerializable
	{
		public string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			return wrapper.ToString();
		}
		
		public void Deserialize(string json)
		{
		}
	}
}

/*
 * A command struct that holds nothing; Serialize emits an empty JSON object and Deserialize is a
 * no-op.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public struct OpenLanguageUICommand : uFrame.MVVM.IJSonSerializable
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

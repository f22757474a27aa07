/*
 * An event struct carrying a language string, written to JSON under the key Language.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public struct LanguageChangedEvent : uFrame.MVVM.IJSonSerializable
	{

		private string _Language;
		public string Language
		{
			get { return _Language; }
			set { _Language = value; }
		}
		public string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			wrapper.Add("Language", new JSONData(Language));
			return wrapper.ToString();
		}
		
		public void Deserialize(string json)
		{
			var wrapper = JSON.Parse(json);
			// An absent key leaves Language as it was, which is null on a freshly defaulted
			// struct.
			if (wrapper["Language"] != default(JSONNode))
			{
				Language = wrapper["Language"].AsString;
			}
		}

	}
}

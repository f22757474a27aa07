/*
 * A command struct selecting a predefined popup by its PredefinedPopupType, together with a
 * Description string.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public struct ShowPredefinedPopupCommand : uFrame.MVVM.IJSonSerializable
	{
		private PredefinedPopupType _PredefinedPopupType;
		public PredefinedPopupType PredefinedPopupType
		{
			get { return _PredefinedPopupType; }
			set { _PredefinedPopupType = value; }
		}

		private string _Description;
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
		public string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			// The type is stored as its integer value.
			wrapper.Add("PredefinedPopupType", new JSONData((int)PredefinedPopupType));
			wrapper.Add("Description", new JSONData(Description));
			return wrapper.ToString();
		}
		
		public void Deserialize(string json)
		{
			var wrapper = JSON.Parse(json);
			// The type is read unconditionally and cast unvalidated, while Description is assigned
			// only when its key is present.
			PredefinedPopupType = (PredefinedPopupType)wrapper["PredefinedPopupType"].AsInt;
			if (wrapper["Description"] != default(JSONNode))
			{
				Description = wrapper["Description"].AsString;
			}
		}
	}
}

/*
 * A command struct naming the IllustType the gallery opens with.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public struct OpenIllustGalleryUICommand : uFrame.MVVM.IJSonSerializable
	{
		private IllustType _OpenType;
		public IllustType OpenType
		{
			get { return _OpenType; }
			set { _OpenType = value; }
		}
		public string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			// Stored as the enum's integer. Deserialize casts it back without validation and
			// without a presence check.
			wrapper.Add("OpenType", new JSONData((int)OpenType));
			return wrapper.ToString();
		}
		
		public void Deserialize(string json)
		{
			var wrapper = JSON.Parse(json);
			OpenType = (IllustType)wrapper["OpenType"].AsInt;
		}
	}
}

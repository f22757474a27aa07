/*
 * A command struct carrying a GameMessageInfo in memory only; Serialize writes no fields and
 * Deserialize reads none, so MessageInfo does not pass through JSON.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
namespace Welravia
{
	public struct EnqueueGameMessageCommand : uFrame.MVVM.IJSonSerializable
	{
		private GameMessageInfo _MessageInfo;

		public GameMessageInfo MessageInfo
		{
			get { return _MessageInfo; }
			set { _MessageInfo = value; }
		}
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

/*
 * Base command with no payload. It serializes to an empty JSON object, and deserializing reads
 * nothing.
 */
using uFrame.Json;
using uFrame.MVVM;

namespace Welravia
{
    public class SetupLevelSceneCommandBase : IJSonSerializable
    {
        public virtual string Serialize()
        {
            var __json = new JSONClass();

            return __json.ToString();
        }

        public virtual void Deserialize(string json)
        {
        }
    }
}

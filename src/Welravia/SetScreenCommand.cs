/*
 * Two command payloads for screen effects: a color filter with a color and duration, and a
 * broken-glass effect, each carrying a callback for when it ends. Only Duration is written to
 * JSON; Color and the callbacks exist only in memory.
 */
using Welravia;

namespace Welravia
{
    public struct SetUIColorFilterCommand : uFrame.MVVM.IJSonSerializable
    {
        UnityEngine.Color _Color;
        float _Duration;
        UnityEngine.Events.UnityAction _EndCallback;

        public UnityEngine.Color Color
        {
            get { return _Color; }
            set { _Color = value; }
        }
        public float Duration
        {
            get { return _Duration; }
            set { _Duration = value; }
        }
        public UnityEngine.Events.UnityAction EndCallback
        {
            get { return _EndCallback; }
            set { _EndCallback = value; }
        }

        /// <summary>
        /// Produces a JSON object holding only the Duration key.
        /// </summary>
        public string Serialize()
        {
            var data = new uFrame.Json.JSONClass();
            data.Add("Duration", new uFrame.Json.JSONData(Duration));
            return data.ToString();
        }

        public void Deserialize(string json)
        {
            var data = uFrame.Json.JSON.Parse(json);
            // A missing key leaves Duration unchanged.
            if (data["Duration"] != null) Duration = data["Duration"].AsFloat;
        }
    }

    /// <summary>
    /// Holds only an end callback, so its JSON form is an empty object and Deserialize ignores its
    /// input.
    /// </summary>
    public struct SetBrokenGlassCommand : uFrame.MVVM.IJSonSerializable
    {
        UnityEngine.Events.UnityAction _EndCallback;

        public UnityEngine.Events.UnityAction EndCallback
        {
            get { return _EndCallback; }
            set { _EndCallback = value; }
        }

        public string Serialize()
        {
            var data = new uFrame.Json.JSONClass();
            return data.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }
}

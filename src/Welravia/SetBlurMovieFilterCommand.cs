/*
 * Carries a blur filter request made of a duration, a blur amount and an end callback, and
 * converts the two numbers to and from a JSON object. The callback is a delegate and is never
 * written to or read from JSON.
 */
namespace Welravia
{
    using uFrame.Json;
    using uFrame.MVVM;
    using UnityEngine.Events;

    public struct SetBlurMovieFilterCommand : IJSonSerializable
    {
        float _Duration;
        float _Blur;
        UnityEngine.Events.UnityAction _Endcallback;

        public float Duration
        {
            get
            {
                return _Duration;
            }
            set
            {
                _Duration = value;
            }
        }

        public float Blur
        {
            get
            {
                return _Blur;
            }
            set
            {
                _Blur = value;
            }
        }

        public UnityEngine.Events.UnityAction Endcallback
        {
            get
            {
                return _Endcallback;
            }
            set
            {
                _Endcallback = value;
            }
        }

        public string Serialize()
        {
            // Duration 1.5 and Blur 0.3 become an object with keys Duration and Blur holding those
            // numbers.
            var jsonObj = new JSONClass();
            jsonObj.Add("Duration", new JSONData(Duration));
            jsonObj.Add("Blur", new JSONData(Blur));
            return jsonObj.ToString();
        }

        public void Deserialize(string json)
        {
            // Keys missing from the JSON leave their value unchanged, so parsing "{}" keeps the
            // current Duration and Blur.
            var n = JSON.Parse(json);
            if (n["Duration"] != null)
            {
                Duration = n["Duration"].AsFloat;
            }
            if (n["Blur"] != null)
            {
                Blur = n["Blur"].AsFloat;
            }
        }

    }
}

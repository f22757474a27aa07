/*
 * Serialize always yields an empty JSON object and Deserialize ignores its input. EndingView
 * publishes this event just before the transition to the main menu.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    /// <summary>
    /// Message Structure Generated from EndingSceneEndEvent
    /// </summary>
    public partial struct EndingSceneEndEvent : IJSonSerializable
    {
        public string Serialize()
        {
            var jsonObject = new uFrame.Json.JSONClass();

            return jsonObject.ToString();
        }
        public void Deserialize(string json)
        {
        }
    }
}

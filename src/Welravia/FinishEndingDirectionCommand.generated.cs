/*
 * Serialize always returns an empty JSON object and Deserialize ignores its input, so no data
 * survives a round trip. EndingView answers this command by going to the main menu.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    /// <summary>
    /// Command Structure Generated from FinishEndingDirectionCommand
    /// </summary>
    public partial struct FinishEndingDirectionCommand : IJSonSerializable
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

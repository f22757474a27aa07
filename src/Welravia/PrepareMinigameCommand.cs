/*
 * Command that prepares a minigame. It carries a message for after game over plus start and
 * game-over callbacks, and only the message goes through JSON.
 */
using System;
using uFrame.Json;
using uFrame.MVVM;

namespace Welravia
{
    public struct PrepareMinigameCommand : IJSonSerializable
    {
        public string MessageAfterGameOver { get; set; }
        /// <summary>
        /// Serialize writes neither callback, so a command rebuilt by Deserialize has both
        /// callbacks null.
        /// </summary>
        public Action MinigameStartCallback { get; set; }
        public Action MinigameOverCallback { get; set; }

        public string Serialize()
        {
            var json = new JSONClass();
            json.Add("MessageAfterGameOver", new JSONData(MessageAfterGameOver));
            return json.ToString();
        }

        public void Deserialize(string json)
        {
            var node = JSON.Parse(json);
            // A missing key leaves MessageAfterGameOver as it was.
            if (node["MessageAfterGameOver"] != null)
                MessageAfterGameOver = node["MessageAfterGameOver"].AsString;
        }
    }
}

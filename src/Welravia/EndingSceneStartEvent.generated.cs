/*
 * Serialize returns an empty JSON object and Deserialize ignores its input; both are virtual, so
 * subclasses may override them. EndingView publishes the derived EndingSceneStartEvent when the
 * ending sequence begins.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    /// <summary>
    /// Event Class Generated from EndingSceneStartEvent
    /// </summary>
    public partial class EndingSceneStartEventBase : IJSonSerializable
    {
        public EndingSceneStartEventBase()
        {
        }
        public virtual string Serialize()
        {
            var jsonObject = new uFrame.Json.JSONClass();

            return jsonObject.ToString();
        }
        public virtual void Deserialize(string json)
        {
        }
    }
}

using GameDataEditor;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using uFrame.Serialization;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using uFrame.EventSourcing;

namespace Welravia
{
    public class DialogueScriptService : DialogueScriptServiceBase
    {
    }
}

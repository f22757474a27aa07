using GameDataEditor;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using uFrame.Serialization;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Welravia
{
    public class DialogueScriptService : DialogueScriptServiceBase
    {
    }
}

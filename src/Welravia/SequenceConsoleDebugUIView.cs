/*
 * Debug console that plays whatever Dialogue System sequence text is typed into its input field
 * once editing ends.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using UnityEngine.UI;

namespace Welravia
{
    public class SequenceConsoleDebugUIView : SequenceConsoleDebugUIViewBase
    {
        public InputField sequenceInputField;

        public override void Bind ()
        {
            base.Bind();

            sequenceInputField.onEndEdit.AddListener(OnSequenceConsoleEndEdit);
        }

        void OnSequenceConsoleEndEdit (string text)
        {
            Debug.Log("OnInputField : " + text);

            // Every end-edit event plays the text, even when focus leaves an unchanged field.
            DialogueManager.PlaySequence(text);
        }
    }
}

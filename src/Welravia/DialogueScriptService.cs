/*
 * Sequence triggers are GDE records under the SequenceTrigger schema. The subscription in the base
 * class hands each TrySequenceTriggerCommand to this override. Every record is then tested in key
 * order, so one command can start several sequences.
 */
using System.Collections.Generic;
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
        /// <summary>
        /// Runs the sequence of each SequenceTrigger whose Lua condition holds
        /// </summary>
        public override void TrySequenceTriggerCommandHandler(TrySequenceTriggerCommand data)
        {
            base.TrySequenceTriggerCommandHandler(data);
            List<string> keys;
            // If the schema lookup fails, no trigger is tested and the method returns without
            // logging.
            if (!GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.SequenceTrigger, out keys))
            {
                return;
            }

            for (int i = 0; i < keys.Count; i++)
            {
                var gdeSequenceTriggerData = new GDESequenceTriggerData(keys[i]);
                // Conditions are evaluated against the Lua state at command time, and nothing is
                // reset afterwards, so a trigger plays again on every later command while its
                // condition stays true.
                if (Lua.IsTrue(gdeSequenceTriggerData.luaCondition))
                {
                    Debug.Log("sequence : " + gdeSequenceTriggerData.sequence);
                    DialogueManager.PlaySequence(gdeSequenceTriggerData.sequence);
                }
            }
        }
    }
}

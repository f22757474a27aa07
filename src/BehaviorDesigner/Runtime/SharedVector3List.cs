/*
 * Shared variable that wraps a serialized list of Vector3 values. GetValue and SetValue expose the
 * list as object, and an implicit conversion wraps a plain list.
 */
using System.Collections.Generic;

using UnityEngine;

using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedVector3List: SharedVariable
    {
        [UnityEngine.SerializeField] private List<UnityEngine.Vector3> mValue;

        public List<Vector3> Value { get { return mValue; } set { mValue = value; } }

        public override object GetValue() { return mValue; }

        /// <summary>
        /// The cast throws InvalidCastException for anything other than a List&lt;Vector3&gt;; null
        /// passes through.
        /// </summary>
        public override void SetValue(object value) { mValue = (List<Vector3>)value; }

        public override string ToString() { return mValue != null ? mValue.Count + " GameObjects" : "null"; }

        public static implicit operator SharedVector3List(List<Vector3> value) { 
            SharedVector3List variable = new SharedVector3List();
            variable.mValue = value;
            return variable;
        }
    }
}

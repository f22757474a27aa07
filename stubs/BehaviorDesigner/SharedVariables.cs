// Stand-in for Behavior Designer's shared variables (BehaviorDesigner.Runtime): SharedVariable, SharedVariable<T>
// and the Shared* types the game's tasks use. A variable with IsShared and a Name is bound to the tree's variable
// of that name when the tree starts, so tasks and the tree share one value.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name { get; set; }
        public bool IsShared { get; set; }
        public bool IsGlobal { get; set; }
        public bool IsNone { get { return IsShared && string.IsNullOrEmpty(Name); } }
        public abstract object GetValue();
        public abstract void SetValue(object value);
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;
        public T Value { get { return mValue; } set { mValue = value; } }
        public override object GetValue() { return mValue; }
        public override void SetValue(object value)
        {
            if (value is T) mValue = (T)value;
            else if (value == null) mValue = default(T);
            else mValue = (T)System.Convert.ChangeType(value, typeof(T));
        }
        public override string ToString() { return mValue == null ? "(null)" : mValue.ToString(); }
    }

    public class SharedGameObject : SharedVariable<GameObject> { public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { mValue = value }; } }
    public class SharedGameObjectList : SharedVariable<List<GameObject>> { public static implicit operator SharedGameObjectList(List<GameObject> value) { return new SharedGameObjectList { mValue = value }; } }
    public class SharedString : SharedVariable<string> { public static implicit operator SharedString(string value) { return new SharedString { mValue = value }; } }
    public class SharedFloat : SharedVariable<float> { public static implicit operator SharedFloat(float value) { return new SharedFloat { mValue = value }; } }
    public class SharedInt : SharedVariable<int> { public static implicit operator SharedInt(int value) { return new SharedInt { mValue = value }; } }
    public class SharedBool : SharedVariable<bool> { public static implicit operator SharedBool(bool value) { return new SharedBool { mValue = value }; } }
    public class SharedVector3 : SharedVariable<Vector3> { public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { mValue = value }; } }
    public class SharedColor : SharedVariable<Color> { public static implicit operator SharedColor(Color value) { return new SharedColor { mValue = value }; } }
    public class SharedRect : SharedVariable<Rect> { public static implicit operator SharedRect(Rect value) { return new SharedRect { mValue = value }; } }
}

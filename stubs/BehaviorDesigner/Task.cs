// Stand-in for Behavior Designer's task classes (BehaviorDesigner.Runtime.Tasks): Task, Action, Conditional,
// TaskStatus, HasReceivedEvent and the attributes the game puts on its tasks. A task runs inside a Behavior
// (its Owner): OnAwake when the tree is enabled, OnStart when it begins, OnUpdate each frame until it stops
// Running, then OnEnd.
using System;
using System.Collections;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        public Behavior Owner { get; internal set; }
        public string FriendlyName { get; set; }
        public GameObject gameObject { get { return Owner != null ? Owner.gameObject : null; } }
        public Transform transform { get { return Owner != null ? Owner.transform : null; } }

        public Task() { FriendlyName = GetType().Name; }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnEnd() { }
        public virtual void OnPause(bool paused) { }
        public virtual void OnBehaviorRestart() { }
        public virtual void OnBehaviorComplete() { }
        public virtual void OnReset() { }
        public virtual void OnDrawGizmos() { }

        public Coroutine StartCoroutine(IEnumerator routine) { return Owner.StartCoroutine(routine); }
        public void StopCoroutine(IEnumerator routine) { Owner.StopCoroutine(routine); }
        public void StopCoroutine(Coroutine routine) { Owner.StopCoroutine(routine); }
        public void StopAllCoroutines() { Owner.StopAllCoroutines(); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        protected GameObject GetDefaultGameObject(GameObject go) { return go == null ? gameObject : go; }
        protected static T Instantiate<T>(T original) where T : UnityEngine.Object { return UnityEngine.Object.Instantiate(original); }

        internal Task CloneTask() { return (Task)MemberwiseClone(); }
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }

    // Waits (Running) until the owner receives the named event through SendEvent, then succeeds.
    public class HasReceivedEvent : Conditional
    {
        /// <summary>
        /// This stub only notes that the event arrived, while Behavior Designer's HasReceivedEvent
        /// can also store up to three sent arguments in shared variables.
        /// </summary>
        public SharedString eventName = new SharedString();
        bool received;
        string registered;

        public override void OnStart()
        {
            received = false;
            registered = eventName.Value;
            if (!string.IsNullOrEmpty(registered)) Owner.RegisterEvent(registered, OnEvent);
        }
        void OnEvent() { received = true; }
        public override TaskStatus OnUpdate() { return received ? TaskStatus.Success : TaskStatus.Running; }
        public override void OnEnd()
        {
            if (!string.IsNullOrEmpty(registered)) Owner.UnregisterEvent(registered, OnEvent);
            registered = null;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TaskCategoryAttribute : Attribute { public readonly string category; public TaskCategoryAttribute(string category) { this.category = category; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TaskDescriptionAttribute : Attribute { public readonly string description; public TaskDescriptionAttribute(string description) { this.description = description; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TaskIconAttribute : Attribute { public readonly string iconPath; public TaskIconAttribute(string iconPath) { this.iconPath = iconPath; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class RequiredFieldAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequiredComponentAttribute : Attribute { public readonly Type componentType; public RequiredComponentAttribute(Type componentType) { this.componentType = componentType; } }
}

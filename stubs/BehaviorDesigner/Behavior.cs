// Stand-in for Behavior Designer's Behavior, BehaviorTree and ExternalBehavior (BehaviorDesigner.Runtime).
// A tree here is a sequence of root tasks (AddTask / RootTasks are stand-in only), or those of its
// ExternalBehavior (copied per tree). Run from the component's Update: each task gets OnAwake when the tree is enabled
// (again after it ended, not when a paused tree resumes), then in turn OnStart, OnUpdate until it stops Running,
// OnEnd; a Failure ends the tree, the last Success completes it.
// When the tree ends every task gets OnBehaviorComplete and OnBehaviorEnd is raised; restartWhenComplete starts
// it again (OnBehaviorRestart) on the next frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        public delegate void BehaviorHandler(Behavior behavior);
        /// <summary>
        /// Only OnBehaviorEnd exists in this stub, while Behavior Designer's Behavior also raises
        /// OnBehaviorStart and OnBehaviorRestart events.
        /// </summary>
        public event BehaviorHandler OnBehaviorEnd;

        [SerializeField] bool startWhenEnabled = true;
        [SerializeField] bool pauseWhenDisabled;
        [SerializeField] bool restartWhenComplete;
        [SerializeField] bool resetValuesOnRestart;
        [SerializeField] int group;
        [SerializeField] string behaviorName = "Behavior";

        public int Group { get { return group; } set { group = value; } }
        public string BehaviorName { get { return behaviorName; } set { behaviorName = value; } }
        public bool StartWhenEnabled { get { return startWhenEnabled; } set { startWhenEnabled = value; } }
        public bool PauseWhenDisabled { get { return pauseWhenDisabled; } set { pauseWhenDisabled = value; } }
        public bool RestartWhenComplete { get { return restartWhenComplete; } set { restartWhenComplete = value; } }
        public bool ResetValuesOnRestart { get { return resetValuesOnRestart; } set { resetValuesOnRestart = value; } }

        public List<Task> RootTasks = new List<Task>();
        Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();
        Dictionary<string, List<Delegate>> events = new Dictionary<string, List<Delegate>>();

        ExternalBehavior external;
        List<Task> tasks;          // the tasks being run (own RootTasks or copies of the external's)
        bool started, paused, restartPending;
        int index;
        bool taskStarted;
        TaskStatus status = TaskStatus.Inactive;

        public ExternalBehavior ExternalBehavior
        {
            get { return external; }
            set
            {
                bool running = status == TaskStatus.Running;
                if (running) DisableBehavior();
                external = value;
                tasks = null;
                if (value != null)
                    foreach (var pair in value.Variables)
                        if (!variables.ContainsKey(pair.Key)) variables[pair.Key] = CopyVariable(pair.Value);
                if (running) EnableBehavior();
            }
        }

        public void AddTask(Task task) { RootTasks.Add(task); tasks = null; }

        public TaskStatus ExecutionStatus { get { return status; } }

        // A copy made by Instantiate arrives with the original's run state: it starts afresh, with its own variables.
        void Awake()
        {
            tasks = null;
            started = paused = restartPending = taskStarted = false;
            index = 0;
            status = TaskStatus.Inactive;
            var own = new Dictionary<string, SharedVariable>();
            foreach (var pair in variables) own[pair.Key] = CopyVariable(pair.Value);
            variables = own;
            events = new Dictionary<string, List<Delegate>>();
        }

        public void Start()
        {
            started = true;
            if (startWhenEnabled && enabled) EnableBehavior();
        }

        void OnEnable()
        {
            if (paused) { paused = false; status = TaskStatus.Running; PauseTasks(false); }
            else if (started && startWhenEnabled) EnableBehavior();
        }

        void OnDisable()
        {
            if (status != TaskStatus.Running) return;
            if (pauseWhenDisabled) { paused = true; PauseTasks(true); }
            else DisableBehavior();
        }

        void OnDestroy() { if (status == TaskStatus.Running) DisableBehavior(); }

        public void EnableBehavior()
        {
            if (status == TaskStatus.Running) return;
            if (paused) { paused = false; PauseTasks(false); status = TaskStatus.Running; return; }
            PrepareTasks();
            status = TaskStatus.Running;
            index = 0;
            taskStarted = false;
            restartPending = false;
            foreach (var t in tasks) t.OnAwake();
        }

        public void DisableBehavior() { DisableBehavior(false); }

        public void DisableBehavior(bool pause)
        {
            if (status != TaskStatus.Running) { restartPending = false; return; }
            if (pause) { paused = true; PauseTasks(true); return; }
            EndTree(TaskStatus.Inactive);
        }

        void PauseTasks(bool pause) { if (tasks != null) foreach (var t in tasks) t.OnPause(pause); }

        void Update()
        {
            if (restartPending)
            {
                restartPending = false;
                foreach (var t in tasks) t.OnBehaviorRestart();
                if (resetValuesOnRestart) foreach (var t in tasks) t.OnReset();
                status = TaskStatus.Running;
                index = 0;
                taskStarted = false;
            }
            if (status != TaskStatus.Running || paused) return;
            Tick();
        }

        // Runs tasks until one is Running or the tree ends (as Behavior Designer does within one frame).
        void Tick()
        {
            while (status == TaskStatus.Running)
            {
                if (index >= tasks.Count) { EndTree(TaskStatus.Success); return; }
                var task = tasks[index];
                if (!taskStarted) { taskStarted = true; task.OnStart(); if (status != TaskStatus.Running) return; }
                var result = task.OnUpdate();
                if (status != TaskStatus.Running) return;   // the task disabled its own tree
                if (result == TaskStatus.Running) return;
                taskStarted = false;
                task.OnEnd();
                index++;
                if (result == TaskStatus.Failure) { EndTree(TaskStatus.Failure); return; }
            }
        }

        void EndTree(TaskStatus result)
        {
            if (taskStarted && index < tasks.Count) { taskStarted = false; tasks[index].OnEnd(); }
            status = result;
            foreach (var t in tasks) t.OnBehaviorComplete();
            if (OnBehaviorEnd != null) OnBehaviorEnd(this);
            if (result != TaskStatus.Inactive && restartWhenComplete && status == result) restartPending = true;
        }

        void PrepareTasks()
        {
            if (tasks != null) return;
            // an external tree's tasks, or tasks another tree already owns (a copied object), are copied
            tasks = new List<Task>();
            foreach (var t in external != null ? external.RootTasks : RootTasks)
            {
                bool copy = external != null || (t.Owner != null && t.Owner != this);
                var task = copy ? t.CloneTask() : t;
                task.Owner = this;
                BindVariables(task, copy);
                tasks.Add(task);
            }
        }

        // Gives each task field of a SharedVariable type a value: the tree's variable when it is shared by name,
        // a private copy when the task was copied, a blank one when the field is empty.
        void BindVariables(Task task, bool copied)
        {
            for (var type = task.GetType(); type != null && type != typeof(Task); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(SharedVariable).IsAssignableFrom(f.FieldType)) continue;
                    var v = (SharedVariable)f.GetValue(task);
                    SharedVariable bound;
                    if (v != null && v.IsShared && !string.IsNullOrEmpty(v.Name) && variables.TryGetValue(v.Name, out bound) && f.FieldType.IsInstanceOfType(bound))
                        f.SetValue(task, bound);
                    else if (v == null && !f.FieldType.IsAbstract)
                        f.SetValue(task, Activator.CreateInstance(f.FieldType));
                    else if (v != null && copied)
                        f.SetValue(task, CopyVariable(v));
                }
        }

        internal static SharedVariable CopyVariable(SharedVariable v)
        {
            var copy = (SharedVariable)Activator.CreateInstance(v.GetType());
            copy.Name = v.Name;
            copy.IsShared = v.IsShared;
            copy.SetValue(v.GetValue());
            return copy;
        }

        public SharedVariable GetVariable(string name)
        {
            SharedVariable v;
            return variables.TryGetValue(name, out v) ? v : null;
        }

        public void SetVariable(string name, SharedVariable item)
        {
            item.Name = name;
            item.IsShared = true;
            variables[name] = item;
        }

        public void SetVariableValue(string name, object value)
        {
            var v = GetVariable(name);
            if (v != null) { v.SetValue(value); return; }
            v = NewVariableFor(value);
            if (v == null) { Debug.LogError("BehaviorTree: no variable " + name); return; }
            v.SetValue(value);
            SetVariable(name, v);
        }

        static SharedVariable NewVariableFor(object value)
        {
            if (value is GameObject) return new SharedGameObject();
            if (value is string) return new SharedString();
            if (value is float) return new SharedFloat();
            if (value is int) return new SharedInt();
            if (value is bool) return new SharedBool();
            if (value is Vector3) return new SharedVector3();
            if (value is Color) return new SharedColor();
            if (value is Rect) return new SharedRect();
            if (value is List<GameObject>) return new SharedGameObjectList();
            return null;
        }

        public List<SharedVariable> GetAllVariables() { return new List<SharedVariable>(variables.Values); }

        /// <summary>
        /// Only events with no argument or one argument are supported here, while Behavior Designer
        /// also offers RegisterEvent and SendEvent with two and three arguments.
        /// </summary>
        public void RegisterEvent(string name, System.Action handler) { AddHandler(name, handler); }
        public void RegisterEvent<T>(string name, System.Action<T> handler) { AddHandler(name, handler); }
        public void UnregisterEvent(string name, System.Action handler) { RemoveHandler(name, handler); }
        public void UnregisterEvent<T>(string name, System.Action<T> handler) { RemoveHandler(name, handler); }

        void AddHandler(string name, Delegate handler)
        {
            List<Delegate> list;
            if (!events.TryGetValue(name, out list)) events[name] = list = new List<Delegate>();
            list.Add(handler);
        }

        void RemoveHandler(string name, Delegate handler)
        {
            List<Delegate> list;
            if (events.TryGetValue(name, out list)) list.Remove(handler);
        }

        public void SendEvent(string name)
        {
            List<Delegate> list;
            if (!events.TryGetValue(name, out list)) return;
            foreach (var d in list.ToArray()) { var a = d as System.Action; if (a != null) a(); }
        }

        public void SendEvent<T>(string name, T arg)
        {
            List<Delegate> list;
            if (!events.TryGetValue(name, out list)) return;
            foreach (var d in list.ToArray())
            {
                if (d is System.Action<T>) ((System.Action<T>)d)(arg);
                else if (d is System.Action) ((System.Action)d)();
            }
        }
    }

    public class BehaviorTree : Behavior { }

    // A tree kept as an asset: its root tasks and variables, copied into each Behavior that uses it.
    public class ExternalBehavior : ScriptableObject
    {
        public List<Task> RootTasks = new List<Task>();
        public Dictionary<string, SharedVariable> Variables = new Dictionary<string, SharedVariable>();

        public void AddTask(Task task) { RootTasks.Add(task); }
        public void SetVariable(string name, SharedVariable item) { item.Name = name; item.IsShared = true; Variables[name] = item; }
        public SharedVariable GetVariable(string name) { SharedVariable v; return Variables.TryGetValue(name, out v) ? v : null; }
    }
}

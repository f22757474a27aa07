// Stand-in for Firebase Analytics (Firebase.Analytics): logs what the game sends through Debug.Log and keeps the
// logged events in FirebaseAnalytics.LoggedEvents (stand-in only). Nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly string Value;
        /// <summary>
        /// This stub's Parameter takes only string values; Firebase's Parameter also has
        /// constructors for long and double values.
        /// </summary>
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public override string ToString() { return Name + "=" + Value; }
    }

    public static class FirebaseAnalytics
    {
        public sealed class LoggedEvent
        {
            public string Name;
            public Parameter[] Parameters;
        }

        public static readonly List<LoggedEvent> LoggedEvents = new List<LoggedEvent>();
        static FirebaseAnalytics() { Engine.Resetting += () => LoggedEvents.Clear(); }

        public static void LogEvent(string name) { LogEvent(name, new Parameter[0]); }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            parameters = parameters ?? new Parameter[0];
            LoggedEvents.Add(new LoggedEvent { Name = name, Parameters = parameters });
            Debug.Log("[FirebaseAnalytics] " + name + (parameters.Length > 0 ? " " + string.Join(", ", (object[])parameters) : ""));
        }
    }
}

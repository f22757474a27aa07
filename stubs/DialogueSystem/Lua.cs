// Stand-in for PixelCrushers.DialogueSystem.Lua: one MoonSharp script state (the Dialogue System's Lua
// environment) that runs code, evaluates conditions and exposes C# methods registered by the game.
using System;
using System.Reflection;
using MoonSharp.Interpreter;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class Lua
    {
        /// <summary>A value returned from Lua, read the way the Dialogue System's Lua.Result reads it.</summary>
        public struct Result
        {
            public readonly DynValue luaValue;
            public Result(DynValue value) { luaValue = value; }

            public bool IsNull { get { return luaValue == null || luaValue.IsNil(); } }

            public string AsString
            {
                get
                {
                    if (IsNull) return "nil";
                    switch (luaValue.Type)
                    {
                        case DataType.String: return luaValue.String;
                        case DataType.Boolean: return luaValue.Boolean ? "true" : "false";
                        case DataType.Number: return NumberToString(luaValue.Number);
                        default: return luaValue.ToPrintString();
                    }
                }
            }

            public bool AsBool
            {
                get
                {
                    if (IsNull) return false;
                    if (luaValue.Type == DataType.Boolean) return luaValue.Boolean;
                    return luaValue.Type == DataType.String && string.Equals(luaValue.String, "true", StringComparison.OrdinalIgnoreCase);
                }
            }

            public float AsFloat { get { return (float)AsDouble; } }
            public int AsInt { get { return (int)AsDouble; } }

            internal double AsDouble
            {
                get
                {
                    if (IsNull) return 0;
                    if (luaValue.Type == DataType.Number) return luaValue.Number;
                    double d;
                    return luaValue.Type == DataType.String && double.TryParse(luaValue.String, System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
                }
            }

            public override string ToString() { return AsString; }
        }

        public static readonly Result NoResult = new Result(null);

        static Script _environment;

        /// <summary>The script state (created on first use; DialogueLua fills its tables).</summary>
        public static Script Environment
        {
            get
            {
                if (_environment == null) _environment = new Script(CoreModules.Preset_Complete);
                return _environment;
            }
        }

        internal static void ResetEnvironment() { _environment = null; }

        public static string NumberToString(double d)
        {
            return d == Math.Floor(d) && Math.Abs(d) < 1e15 ? ((long)d).ToString(System.Globalization.CultureInfo.InvariantCulture)
                : d.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Runs Lua code and returns its first return value (or NoResult); errors are logged unless allowExceptions.</summary>
        public static Result Run(string luaCode, bool debug = false, bool allowExceptions = false)
        {
            // The debug argument is ignored here and in IsTrue, which passes it on; the Dialogue
            // System's Lua.Run logs the code it runs when debug is true.
            if (string.IsNullOrEmpty(luaCode)) return NoResult;
            try
            {
                var value = Environment.DoString(luaCode);
                return new Result(value.Type == DataType.Tuple ? (value.Tuple.Length > 0 ? value.Tuple[0] : null) : value);
            }
            catch (InterpreterException e)
            {
                if (allowExceptions) throw;
                Debug.LogError("Dialogue System: Lua code '" + luaCode + "' threw exception '" + e.DecoratedMessage + "'");
                return NoResult;
            }
        }

        /// <summary>True if the condition is empty or evaluates true ("return (condition)").</summary>
        public static bool IsTrue(string luaCondition, bool debug = false, bool allowExceptions = false)
        {
            if (string.IsNullOrEmpty(luaCondition) || luaCondition.Trim().Length == 0) return true;
            return Run("return " + luaCondition, debug, allowExceptions).AsBool;
        }

        /// <summary>Registers a C# method as a global Lua function (target null for static methods).</summary>
        public static void RegisterFunction(string functionName, object target, MethodInfo method)
        {
            if (string.IsNullOrEmpty(functionName) || method == null) return;
            var parameters = method.GetParameters();
            Environment.Globals[functionName] = new CallbackFunction((context, args) =>
            {
                try
                {
                    var values = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                        values[i] = FromLua(i < args.Count ? args[i] : DynValue.Nil, parameters[i].ParameterType);
                    var returned = method.Invoke(method.IsStatic ? null : target, values);
                    return method.ReturnType == typeof(void) ? DynValue.Void : ToLua(returned);
                }
                catch (TargetInvocationException e) { throw new ScriptRuntimeException(e.InnerException); }
                catch (Exception e) when (!(e is InterpreterException)) { throw new ScriptRuntimeException(e); }
            }, functionName);
        }

        public static void UnregisterFunction(string functionName)
        {
            if (_environment != null && !string.IsNullOrEmpty(functionName)) _environment.Globals.Remove(functionName);
        }

        /// <summary>A C# value as a Lua value (numbers as doubles, null as nil).</summary>
        public static DynValue ToLua(object value)
        {
            if (value == null) return DynValue.Nil;
            if (value is DynValue) return (DynValue)value;
            if (value is string) return DynValue.NewString((string)value);
            if (value is bool) return DynValue.NewBoolean((bool)value);
            if (value is Enum) return DynValue.NewString(value.ToString());
            if (value is IConvertible && !(value is char)) return DynValue.NewNumber(Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
            return DynValue.NewString(value.ToString());
        }

        /// <summary>A Lua value as a C# parameter of the given type.</summary>
        public static object FromLua(DynValue value, Type type)
        {
            var result = new Result(value);
            if (type == typeof(string)) return result.IsNull ? null : result.AsString;
            if (type == typeof(bool)) return result.AsBool;
            if (type == typeof(double)) return result.AsDouble;
            if (type == typeof(float)) return result.AsFloat;
            if (type == typeof(int)) return result.AsInt;
            if (type == typeof(long)) return (long)result.AsInt;
            if (type.IsEnum) return result.IsNull ? Activator.CreateInstance(type) : Enum.Parse(type, result.AsString);
            if (type == typeof(object)) return value.ToObject();
            return result.IsNull ? null : value.ToObject(type);
        }
    }
}

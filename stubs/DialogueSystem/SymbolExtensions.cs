// Stand-in for PixelCrushers.DialogueSystem.SymbolExtensions: the MethodInfo of the method a lambda calls,
// used to register C# methods with Lua.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace PixelCrushers.DialogueSystem
{
    public static class SymbolExtensions
    {
        public static MethodInfo GetMethodInfo(Expression<Action> expression)
        {
            var call = expression.Body as MethodCallExpression;
            if (call == null) throw new ArgumentException("Expression is not a method call", "expression");
            return call.Method;
        }
    }
}

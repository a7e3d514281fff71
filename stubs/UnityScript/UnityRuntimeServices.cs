// Stand-in for the UnityScript runtime (UnityScript.Lang.UnityRuntimeServices): late-bound member
// reads and method calls, on an object or, where the target is a Type, on its static methods.
using System;
using System.Linq;
using System.Reflection;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static object GetProperty(object target, string name) => RuntimeServices.GetProperty(target, name);

        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).First(m => m.Name == name
                && m.GetParameters().Length == args.Length && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok));
            return method.Invoke(method.IsStatic ? null : target, args);
        }
    }
}

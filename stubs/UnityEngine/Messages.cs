// Part of the UnityEngine stand-in: finding and calling Unity messages by name (most-derived class first,
// private and inherited included), and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo[]> named = new Dictionary<(Type, string), MethodInfo[]>();
        private static readonly Dictionary<(Type, string), MethodInfo> parameterless = new Dictionary<(Type, string), MethodInfo>();

        // Every method of that name, most-derived class first.
        private static MethodInfo[] Named(Type type, string name)
        {
            if (!named.TryGetValue((type, name), out MethodInfo[] methods))
            {
                var found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Declared))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition)
                        {
                            found.Add(m);
                        }
                    }
                }
                methods = found.ToArray();
                named[(type, name)] = methods;
            }
            return methods;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (!parameterless.TryGetValue((type, name), out MethodInfo method))
            {
                method = Array.Find(Named(type, name), m => m.GetParameters().Length == 0);
                parameterless[(type, name)] = method;
            }
            return method;
        }

        internal static MethodInfo FindCoroutine(Type type, string name, bool hasValue)
        {
            MethodInfo[] methods = Named(type, name);
            return Array.Find(methods, m => m.GetParameters().Length == (hasValue ? 1 : 0)) ?? Array.Find(methods, m => m.GetParameters().Length == 0);
        }

        // Calls a lifecycle message if the script has it; exceptions are logged and the frame goes on.
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo method = Find(mb.GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(mb, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static bool Has(MonoBehaviour mb, string name) => Find(mb.GetType(), name) != null;

        // Unity's SendMessage: every script on the object with a method of that name; a parameterless receiver
        // takes a value too; a receiver needing a value it does not get (or cannot take) is skipped with an error.
        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.IsLive)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed)
                    {
                        continue;
                    }
                    MethodInfo[] methods = Named(mb.GetType(), name);
                    if (methods.Length == 0)
                    {
                        continue;
                    }
                    received = true;
                    MethodInfo method = null;
                    if (hasValue)
                    {
                        method = Array.Find(methods, m => m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0].ParameterType, value));
                    }
                    method ??= Array.Find(methods, m => m.GetParameters().Length == 0);
                    if (method == null)
                    {
                        Debug.LogError($"Failed to call function {name} of class {mb.GetType().Name}: " +
                            (hasValue ? $"it does not take a {value?.GetType().Name ?? "null"}" : "calling it with no parameters but the function requires 1."));
                        continue;
                    }
                    object result;
                    try
                    {
                        result = method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { value } : null);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        continue;
                    }
                    if (result is IEnumerator routine && !mb.destroyed && go.IsLive)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {name} has no receiver!");
            }
        }

        private static bool Accepts(Type parameter, object value)
        {
            return value == null ? !parameter.IsValueType : parameter.IsInstanceOfType(value);
        }
    }
}

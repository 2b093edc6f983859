// Stand-in for the Unity engine: finds and calls a script's message methods (Awake, Update, ...) by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class ScriptInfo
    {
        public MethodInfo Start, FixedUpdate, Update, LateUpdate;
    }

    internal static class Lifecycle
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, ScriptInfo> s_Infos = new Dictionary<Type, ScriptInfo>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static ScriptInfo Info(Type t)
        {
            if (s_Infos.TryGetValue(t, out var info)) return info;
            info = new ScriptInfo
            {
                Start = Find(t, "Start"),
                FixedUpdate = Find(t, "FixedUpdate"), Update = Find(t, "Update"), LateUpdate = Find(t, "LateUpdate"),
            };
            s_Infos[t] = info;
            return info;
        }

        static bool IsEngineBase(Type t) => t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(ScriptableObject) || t == typeof(object);

        // A parameterless instance method, public or private, declared by the script or one of its base classes.
        internal static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; !IsEngineBase(t) && m == null; t = t.BaseType)
                m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
            s_Methods[(type, name)] = m;
            return m;
        }

        // A method with no parameter or one parameter that accepts value (SendMessage, StartCoroutine(string)).
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            MethodInfo none = null, one = null;
            for (var t = type; !IsEngineBase(t); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    else if (ps.Length == 1 && one == null && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
                }
            }
            if (value != null) return one ?? none;
            return none ?? one;
        }

        internal static object Call(Object target, string name)
        {
            var m = Find(target.GetType(), name);
            return m == null ? null : Invoke(target, m, Array.Empty<object>());
        }

        internal static object Invoke(Object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
            catch (ArgumentException e) { Debug.LogException(e, target); }
            return null;
        }
    }
}

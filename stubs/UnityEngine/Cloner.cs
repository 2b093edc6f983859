// Stand-in for the Unity engine: Instantiate (copies an object tree and its components' field values, remapping
// references that point inside the copied tree to the clones; [Serializable] values and lists are deep-copied,
// references outside the tree are shared; fields of other kinds keep the clone's own initial value).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_PlainStruct = new Dictionary<Type, bool>();

        internal static object CreateInstance(Type t)
        {
            object o;
            try { o = Activator.CreateInstance(t, true); }
            catch (Exception)
            {
                o = RuntimeHelpers.GetUninitializedObject(t);
                if (o is Object uo) { uo.NewInstanceID(); uo.name = ""; }
                if (o is ScriptableObject so) Engine.s_ScriptableObjects.Add(so);
            }
            return o;
        }

        // As the engine's serializer does for a new script: serialized fields left null get an empty string,
        // array or list, or a new instance of their [Serializable] class (UnityEvents included).
        internal static void InitSerialized(object o, int depth = 0)
        {
            // Nesting stops once depth passes 7 here, while Unity's serializer goes on to its
            // depth limit of 10.
            if (depth > 7) return;
            for (var t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(o) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        v = Activator.CreateInstance(ft);
                        InitSerialized(v, depth + 1);
                    }
                    if (v != null) f.SetValue(o, v);
                }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.m_GameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (srcRoot == null)
            {
                var copy = (Object)CreateInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) { Lifecycle.Call(so, "Awake"); Lifecycle.Call(so, "OnEnable"); }
                return copy;
            }

            var srcAll = new List<GameObject>();
            srcRoot.CollectTree(srcAll);
            GameObject cloneRoot = null;
            var pairs = new List<KeyValuePair<Component, Component>>();
            foreach (var src in srcAll)
            {
                var dst = src == srcRoot ? new GameObject(src.name, true) : new GameObject(src.name);
                if (cloneRoot == null) cloneRoot = dst;
                dst.m_ActiveSelf = src.m_ActiveSelf;
                dst.tag = src.tag;
                dst.layer = src.layer;
                dst.isStatic = src.isStatic;
                map[src] = dst;
                if (src != srcRoot)
                {
                    var dstParent = ((GameObject)map[src.m_Transform.m_Parent.m_GameObject]).m_Transform;
                    dst.m_Transform.m_Parent = dstParent;
                    dstParent.m_Children.Add(dst.m_Transform);
                }
                if (src.m_Transform is RectTransform) Transform.ReplaceWithRect(dst);
                var st = src.m_Transform;
                var dt = dst.m_Transform;
                dt.m_LocalPosition = st.m_LocalPosition;
                dt.m_LocalRotation = st.m_LocalRotation;
                dt.m_LocalScale = st.m_LocalScale;
                map[st] = dt;
                pairs.Add(new KeyValuePair<Component, Component>(st, dt));
                foreach (var c in src.m_Components)
                {
                    if (c is Transform || c.m_Destroyed) continue;
                    var cc = (Component)CreateInstance(c.GetType());
                    cc.m_GameObject = dst;
                    if (c is Behaviour b) ((Behaviour)cc).m_Enabled = b.m_Enabled;
                    dst.m_Components.Add(cc);
                    map[c] = cc;
                    pairs.Add(new KeyValuePair<Component, Component>(c, cc));
                }
            }
            foreach (var kv in pairs) CopyFields(kv.Key, kv.Value, map);

            cloneRoot.name = srcRoot.name + "(Clone)";
            var rt = cloneRoot.m_Transform;
            var srcT = srcRoot.m_Transform;
            if (parent != null && parent.m_Destroyed) parent = null;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            cloneRoot.m_IsAssetRoot = false;
            cloneRoot.m_Scene = Engine.CurrentScene;
            if (position.HasValue)
            {
                rt.rotation = rotation ?? Quaternion.identity;
                rt.position = position.Value;
            }
            else if (parent == null || worldPositionStays)
            {
                rt.rotation = srcT.rotation;
                rt.position = srcT.position;
                if (parent != null)
                {
                    Vector3 ws = srcT.lossyScale, ps = parent.lossyScale;
                    rt.m_LocalScale = new Vector3(ps.x != 0 ? ws.x / ps.x : ws.x, ps.y != 0 ? ws.y / ps.y : ws.y, ps.z != 0 ? ws.z / ps.z : ws.z);
                }
            }
            else
            {
                // Local values are kept; UI rects keep their anchored positions under the new parent.
                foreach (var kv in pairs)
                    if (kv.Key is RectTransform srt && kv.Value is RectTransform drt) drt.anchoredPosition3D = srt.anchoredPosition3D;
            }

            foreach (var kv in pairs) if (kv.Value is MonoBehaviour mb && !mb.m_Registered) { mb.m_Registered = true; Engine.s_Scripts.Add(mb); }
            Engine.SyncTree(cloneRoot);
            return (Object)map[original];
        }

        static bool IsEngineBase(Type t) => t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(ScriptableObject);

        static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsLiteral) list.Add(f);
            fs = list.ToArray();
            s_Fields[type] = fs;
            return fs;
        }

        /// <summary>
        /// Every instance field of a copyable type is copied here, including private ones without
        /// [SerializeField], [NonSerialized] ones and structs that are not [Serializable]. Unity's
        /// Instantiate copies only the fields its serializer keeps, so in Unity those other fields
        /// start at the clone's own initial values.
        /// </summary>
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in FieldsOf(src.GetType()))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && src is Object) continue;
                if (!IsCopyableType(f.FieldType)) continue;
                var value = f.GetValue(src);
                if (TryCopy(value, map, out var copy)) f.SetValue(dst, copy);
            }
        }

        static bool IsCopyableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return true;
            if (t.IsArray) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
            // Fields typed as object, an interface or an abstract class are copied here when their
            // value allows it, as a UnityEngine.Object reference or a [Serializable] instance.
            // Unity's serializer skips such fields unless they carry [SerializeReference].
            if (t == typeof(object) || t.IsInterface || t.IsAbstract) return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string) return true;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is decimal) return true;
            if (value is Object uo)
            {
                if (map.TryGetValue(uo, out var mapped)) copy = mapped;
                return true;
            }
            if (t.IsValueType)
            {
                if (IsPlainStruct(t)) return true;
                copy = RuntimeHelpers.GetUninitializedObject(t);
                foreach (var f in FieldsOf(t))
                {
                    var v = f.GetValue(value);
                    f.SetValue(copy, TryCopy(v, map, out var c) ? c : v);
                }
                return true;
            }
            if (map.TryGetValue(value, out var seen)) { copy = seen; return true; }
            // Delegates held inside [Serializable] values are carried over here, with targets
            // inside the copied tree remapped. Unity does not serialize delegates, so its clones
            // have none.
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (var part in d.GetInvocationList())
                {
                    var p = part;
                    if (part.Target is Object target && map.TryGetValue(target, out var newTarget))
                        p = Delegate.CreateDelegate(part.GetType(), newTarget, part.Method);
                    result = Delegate.Combine(result, p);
                }
                copy = result;
                return true;
            }
            if (value is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[value] = na;
                for (int i = 0; i < arr.Length; i++)
                {
                    var v = arr.GetValue(i);
                    na.SetValue(TryCopy(v, map, out var c) ? c : v, i);
                }
                copy = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)value;
                var nl = (IList)Activator.CreateInstance(t, src.Count);
                map[value] = nl;
                foreach (var v in src) nl.Add(TryCopy(v, map, out var c) ? c : v);
                copy = nl;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray)
            {
                var n = CreateInstance(t);
                // Recording the copy before its fields are filled makes two references to one
                // [Serializable] instance share a single copy, and it also ends cycles. Without
                // [SerializeReference], Unity's serializer gives each reference its own copy.
                map[value] = n;
                CopyFields(value, n, map);
                copy = n;
                return true;
            }
            return false;
        }

        static bool IsPlainStruct(Type t)
        {
            if (s_PlainStruct.TryGetValue(t, out var plain)) return plain;
            s_PlainStruct[t] = true;
            plain = true;
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var ft = f.FieldType;
                if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || ft == typeof(decimal)) continue;
                if (ft.IsValueType && IsPlainStruct(ft)) continue;
                plain = false;
                break;
            }
            s_PlainStruct[t] = plain;
            return plain;
        }
    }
}

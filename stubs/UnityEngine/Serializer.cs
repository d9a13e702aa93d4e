// Stand-in for the Unity engine's serializer (internal): which fields of a script Unity serializes, the
// values they hold in a scene that left them unset (empty arrays and lists, "", new [Serializable] objects,
// and here a blank placeholder for missing art), and the copy Instantiate makes of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static bool IsEngineType(Type t) => t.Assembly == engineAssembly;

        // Game scripts: public or [SerializeField] fields. The stand-ins' own components (this assembly) keep
        // their state in private fields, so all of theirs count, except [NonSerialized] runtime state.
        internal static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsLiteral || (!engine && f.IsInitOnly)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (IsSerializable(f.FieldType)) list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static bool IsPlainSerializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType
            || (t.IsClass && !t.IsAbstract && Attribute.IsDefined(t, typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t));

        // A value, a reference to an engine object, a [Serializable] class, or an array or List of these.
        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsPlainSerializable(t.GetElementType());
            if (IsList(t)) return IsPlainSerializable(t.GetGenericArguments()[0]);
            return IsPlainSerializable(t);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // A missing asset: a concrete engine Object type that is not part of a scene object.
        static bool IsAssetType(Type t) =>
            typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract
            && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject);

        // Values of serialized fields left unset, as a scene load would give them (game scripts only).
        internal static void ApplyDefaults(object target) => ApplyDefaults(target, 0);
        static void ApplyDefaults(object target, int depth)
        {
            Type type = target.GetType();
            if (IsEngineType(type) || depth > 6) return;
            foreach (FieldInfo f in Fields(type))
            {
                if (IsEngineType(f.DeclaringType) || f.GetValue(target) != null) continue;
                Type ft = f.FieldType;
                object value = null;
                if (ft == typeof(string)) value = "";
                else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                else if (IsList(ft)) value = Activator.CreateInstance(ft);
                else if (IsAssetType(ft)) value = Placeholder(ft, f.Name);
                else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(ft);
                    ApplyDefaults(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        static Object Placeholder(Type t, string name)
        {
            try
            {
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException) { return null; }
        }

        // ---- the copy Instantiate makes ----
        // map: originals inside the copied hierarchy -> their copies; other Objects stay shared.
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case string _: return v;
                case Array a:
                {
                    Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return n;
                }
                case IList l when IsList(v.GetType()):
                {
                    var n = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) n.Add(CopyValue(e, map, depth));
                    return n;
                }
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (depth >= 7) return null;
            object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}

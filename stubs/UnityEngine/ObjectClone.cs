// Stands in for Unity's Instantiate: a copy of an object, its children and its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly Engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, bool> Plain = new Dictionary<Type, bool>();
        static readonly HashSet<Type> EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            return Clone(original, parent, source.transform.position, source.transform.rotation, parent != null);
        }

        internal static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation)
        {
            return Clone(original, parent, position, rotation, false);
        }

        static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation, bool keepLocal)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Build(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            Transform t = root.transform;
            if (parent != null)
            {
                t.Attach(parent);
            }
            if (!keepLocal)
            {
                t.position = position;
                t.rotation = rotation;
            }
            root.RefreshTree();
            return (Object)map[original];
        }

        static GameObject Build(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActiveQuietly(source.activeSelf);
            Transform st = source.transform;
            if (st.GetType() != typeof(Transform))
            {
                copy.transform.MoveTo((Transform)Activator.CreateInstance(st.GetType()));
            }
            Transform ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[st] = ct;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType());
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in st.children)
            {
                Build(child.gameObject, map).transform.Attach(ct);
            }
            return copy;
        }

        // Game scripts keep what Unity serializes (public fields); the engine's own pieces keep all their state.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && !EngineBases.Contains(t); t = t.BaseType)
            {
                bool engine = t.Assembly == Engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields marked SerializeField are not copied here, though Unity
                    // serializes them, so they keep their constructor values in the clone.
                    if (engine || (f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)))
                    {
                        f.SetValue(to, Copy(f.GetValue(from), map, engine));
                    }
                }
            }
            if (from is Behaviour b)
            {
                ((Behaviour)to).SetEnabledQuietly(b.enabled);
            }
        }

        static object Copy(object value, Dictionary<object, object> map, bool engine)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    result = Delegate.Combine(result, part.Target is Object target && map.TryGetValue(target, out object mapped)
                        ? Delegate.CreateDelegate(d.GetType(), mapped, part.Method) : part);
                }
                return result;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                if (!HasReferences(type))
                {
                    return value;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyPlain(value, boxed, map, engine);
                return boxed;
            }
            if (map.TryGetValue(value, out object seen))
            {
                return seen;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map, engine), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map, engine));
                }
                return copy;
            }
            // Dictionaries are copied entry by entry here, though Unity does not serialize them
            // and leaves such a field as the constructor set it.
            if (value is IDictionary dict && type.IsGenericType)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry e in dict)
                {
                    copy[Copy(e.Key, map, engine)] = Copy(e.Value, map, engine);
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == Engine)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                // The map keeps shared and cyclic references among serializable objects shared in
                // the clone; Unity serializes such objects by value, so each field gets its own
                // copy.
                map[value] = copy;
                CopyPlain(value, copy, map, engine || type.Assembly == Engine);
                return copy;
            }
            // A reference to a class without Serializable is shared with the original here; Unity
            // does not serialize such a field, so its clone keeps the value the constructor gave
            // it.
            return value;
        }

        static bool HasReferences(Type type)
        {
            lock (Plain)
            {
                if (!Plain.TryGetValue(type, out bool refs))
                {
                    Plain[type] = false;
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        refs |= !f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (!f.FieldType.IsValueType || HasReferences(f.FieldType));
                    }
                    Plain[type] = refs;
                }
                return refs;
            }
        }

        static void CopyPlain(object from, object to, Dictionary<object, object> map, bool engine)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, Copy(f.GetValue(from), map, engine));
                }
            }
        }
    }
}

// Stands in for the Unity engine: the copy that Object.Instantiate makes. As in Unity, a script's
// serialized fields (public or [SerializeField], not [NonSerialized]) are copied, other fields keep
// what the constructor gave them; references to objects inside the copied hierarchy are remapped to
// their copies. The engine's own components copy all their state but [NonSerialized] fields.
#pragma warning disable SYSLIB0050 // IsSerializable / IsNotSerialized read Unity's serialization marks
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static object NewInstance(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        internal static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CreateCopies(src, null, map, pairs);
            foreach (var p in pairs)
            {
                if (p.Key is Transform) ((Transform)p.Value).CopyLocalFrom((Transform)p.Key);
                else CopyFields(p.Key, p.Value, map, 0);
            }
            return root;
        }

        static GameObject CreateCopies(GameObject src, Transform parent, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.m_tag = src.m_tag;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, go.transform));
            if (parent != null) go.transform.AttachTo(parent);
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var copy = (Component)NewInstance(c.GetType());
                go.AttachComponent(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.m_children)
                CreateCopies(child.gameObject, go.transform, map, pairs);
            return go;
        }

        // copies the fields of src into dst (same type): every field the engine declares, the serialized
        // fields of the game's types
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour)) continue;
                if (t == typeof(Behaviour))
                {
                    ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
                    continue;
                }
                bool engine = t.Assembly == EngineAssembly;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || f.IsNotSerialized) continue;
                    if (!engine && !IsSerialized(f)) continue;
                    f.SetValue(dst, Convert(f.GetValue(src), map, engine, depth));
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // Only the element type is checked, so jagged arrays such as int[][] and lists of
            // arrays count as serialized and are copied in this stub, whereas Unity does not
            // serialize nested containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t == typeof(object) || t.IsGenericType) return false;
            if (t.Assembly == EngineAssembly) return true;
            return t.IsSerializable;
        }

        static object Convert(object value, Dictionary<Object, Object> map, bool engine, int depth)
        {
            // A null field stays null in the copy, even a field of a serializable script class;
            // Unity's serializer, without [SerializeReference], gives such a field a new default
            // instance instead.
            if (value == null) return null;
            Object uo = value as Object;
            if ((object)uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate) return value;
            if (depth > 10) return engine ? value : null;
            Array arr = value as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Convert(arr.GetValue(i), map, engine, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value, copy = (IList)NewInstance(t);
                foreach (object item in list) copy.Add(Convert(item, map, engine, depth + 1));
                return copy;
            }
            bool deep = t.IsValueType || t.Assembly == EngineAssembly || (!engine && t.IsSerializable);
            if (!deep) return value;
            if (t.IsValueType && t.Namespace == "UnityEngine" && t.Assembly == EngineAssembly && IsPlainStruct(t)) return value;
            object clone = t.IsValueType ? Activator.CreateInstance(t) : NewInstance(t);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        // Vector3, Color, ...: nothing inside to remap
        static bool IsPlainStruct(Type t)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.FieldType.IsPrimitive) return false;
            return true;
        }
    }
}

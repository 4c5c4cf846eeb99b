// What a scene file would hold for a script: Unity fills a script's serialized fields from the scene.
// The scenes are not written, so each serialized field that is still null gets the blank value Unity
// would give it, and each reference gets a blank object: a child GameObject with that component,
// named and placed by the field's [SetComponent] (or [CheckComponent]) path, arrays sized by its count.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Placeholders
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 8;

        static readonly Assembly GameAssembly = typeof(GameDatas).Assembly;

        public static bool IsGameScript(Type t)
        {
            return t.Assembly == GameAssembly && typeof(MonoBehaviour).IsAssignableFrom(t);
        }

        /// <summary>
        /// Fills the null serialized fields of a game script (and of the game scripts its blank objects
        /// carry).
        /// </summary>
        public static void Fill(Component script)
        {
            Fill(script, 0);
        }

        static void Fill(Component script, int depth)
        {
            for (Type t = script.GetType(); t != null && t.Assembly == GameAssembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (IsSerialized(f)) FillField(script, f, depth);
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return true;
        }

        // the path and count of a [SetComponent] / [CheckComponent] attribute, read from its arguments
        static string PathOf(FieldInfo f, out int count)
        {
            count = 0;
            foreach (CustomAttributeData a in f.GetCustomAttributesData())
            {
                string n = a.AttributeType.Name;
                if (n != "SetComponentAttribute" && n != "CheckComponentAttribute") continue;
                string path = null;
                foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                {
                    if (arg.Value is string && path == null) path = (string)arg.Value;
                    else if (arg.Value is int) count = (int)arg.Value;
                }
                if (path != null) return path;
            }
            return null;
        }

        static string NameOf(FieldInfo f)
        {
            string n = f.Name;
            if (n.StartsWith("m_")) n = n.Substring(2);
            n = n.TrimStart('_');
            return n.Length > 0 ? n : f.Name;
        }

        static void FillField(Component script, FieldInfo f, int depth)
        {
            Type ft = f.FieldType;
            object value = f.GetValue(script);
            int count;
            string path = PathOf(f, out count);

            if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
            {
                // a GameObject field without a path is a target the code sets (a selection, the
                // open panel), not a part of the script's object
                if (ft == typeof(GameObject) && path == null) return;
                if ((UnityEngine.Object)value == null)
                {
                    UnityEngine.Object o = Make(script, ft, path ?? NameOf(f), path == null, depth);
                    if (o != null) f.SetValue(script, o);
                }
                return;
            }
            if (ft.IsArray)
            {
                Type et = ft.GetElementType();
                Array arr = (Array)value;
                if (arr != null && (arr.Length > 0 || count == 0)) return;
                if (!IsSerializableType(et)) return;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(et)) count = 0;
                arr = Array.CreateInstance(et, count);
                for (int i = 0; i < count; i++)
                {
                    arr.SetValue(Make(script, et, string.Format(path, i), false, depth), i);
                }
                f.SetValue(script, arr);
                return;
            }
            if (value != null) return;
            object blank = Blank(ft, 0);
            if (blank != null) f.SetValue(script, blank);
        }

        // the value Unity gives a null serialized field that is not a reference
        static object Blank(Type t, int depth)
        {
            if (t == typeof(string)) return string.Empty;
            if (!IsSerializableType(t) || t.IsValueType || typeof(UnityEngine.Object).IsAssignableFrom(t)) return null;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            object o;
            try
            {
                o = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
            if (depth >= MaxDepth || t.IsGenericType) return o;
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
            {
                foreach (FieldInfo f in b.GetFields(Declared))
                {
                    if (!IsSerialized(f) || f.GetValue(o) != null || f.FieldType.IsValueType) continue;
                    object v = Blank(f.FieldType, depth + 1);
                    if (v != null) f.SetValue(o, v);
                }
            }
            return o;
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t == typeof(object) || t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>
        /// A blank object of type t for a field of script: "this" is the script's own object, a path
        /// is a child (created along the way); a field without a path first takes a component of that
        /// type already on the script's object. Assets (sprites, clips, ...) stay null.
        /// </summary>
        static UnityEngine.Object Make(Component script, Type t, string path, bool own, int depth)
        {
            if (t == typeof(EventSystem)) return EventSystem.current;
            if (t == typeof(GameObject))
            {
                return path == "this" ? script.gameObject : Child(script.transform, path).gameObject;
            }
            if (!typeof(Component).IsAssignableFrom(t)) return null;
            t = Concrete(t);
            if (t == null || depth >= MaxDepth) return null;
            if (own || path == "this")
            {
                Component c = script.GetComponent(t);
                if (c != null && c != script) return c;
                if (path == "this") return Add(script.gameObject, t, depth);
            }
            Transform child = Child(script.transform, path);
            if (typeof(Transform).IsAssignableFrom(t)) return child;
            return child.GetComponent(t) ?? Add(child.gameObject, t, depth);
        }

        static Type Concrete(Type t)
        {
            if (t == typeof(Selectable)) return typeof(Button);
            if (t == typeof(Graphic) || t == typeof(MaskableGraphic)) return typeof(Image);
            if (t.IsAbstract || t.IsInterface) return null;
            return t;
        }

        /// <summary>
        /// Adds a component as a blank object of that kind would carry it: a selectable shows an
        /// Image, a button has its "Text" label, an input field shows its text in its "Text", a game
        /// script gets its own fields filled.
        /// </summary>
        public static Component Add(GameObject go, Type t, int depth = 0)
        {
            if (typeof(Selectable).IsAssignableFrom(t) && go.GetComponent<Graphic>() == null)
            {
                go.AddComponent<Image>();
            }
            Component c = go.AddComponent(t);
            if (c == null) return go.GetComponent(t);
            if (c is Button && go.transform.Find("Text") == null)
            {
                Child(go.transform, "Text").gameObject.AddComponent<Text>();
            }
            if (c is InputField) ((InputField)c).textComponent = Child(go.transform, "Text").gameObject.AddComponent<Text>();
            if (typeof(ControlBase).IsAssignableFrom(t) && go.GetComponent<GraphicRaycaster>() == null)
            {
                go.AddComponent<GraphicRaycaster>();
            }
            if (IsGameScript(t)) Fill(c, depth + 1);
            return c;
        }

        /// <summary>
        /// The child at path ("a/b/c") under parent, made where missing; "./Name" is an object beside
        /// parent (found under the same root, else made beside it).
        /// </summary>
        public static Transform Child(Transform parent, string path)
        {
            if (path.StartsWith("./"))
            {
                string name = path.Substring(2);
                Transform found = Find(parent.root, name);
                if (found != null) return found;
                return Child(parent.parent ?? parent, name);
            }
            Transform t = parent;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                for (int i = 0; i < t.childCount; i++)
                {
                    if (t.GetChild(i).name == part)
                    {
                        next = t.GetChild(i);
                        break;
                    }
                }
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }

        static Transform Find(Transform t, string name)
        {
            if (t.name == name) return t;
            for (int i = 0; i < t.childCount; i++)
            {
                Transform r = Find(t.GetChild(i), name);
                if (r != null) return r;
            }
            return null;
        }
    }
}

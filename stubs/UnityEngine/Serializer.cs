// Engine stand-in: written from the game's calls, not the engine's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The serializer's part, for scenes built in code: AddComponent fills the null serialized
    /// fields as loading saved data would, and Instantiate copies a hierarchy through the
    /// serialized values, pointing references inside it at the copy.
    /// </summary>
    internal static class Serializer
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Assembly framework = typeof(object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        const int maxDepth = 10;

        /// <summary>
        /// The fields saved for a type. The game's: public or [SerializeField], not [NonSerialized],
        /// static or readonly, of a type the engine saves. The stand-in's own types: every field
        /// but [NonSerialized] ones (their state is the engine's native data).
        /// </summary>
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool saved = t.Assembly == engine
                        || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && CanSave(f.FieldType);
                    if (saved && !f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fieldCache[type] = fields.ToArray();
        }

        /// <summary>The bases whose fields are the engine's bookkeeping, not saved data.</summary>
        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        static bool CanSave(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && CanSaveItem(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return CanSaveItem(t.GetGenericArguments()[0]);
            }
            return CanSaveItem(t);
        }

        static bool CanSaveItem(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray
                   && (t.Assembly == engine || IsGameSerializable(t));
        }

        /// <summary>A [Serializable] class or struct of the game's own.</summary>
        static bool IsGameSerializable(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != engine && t.Assembly != framework
                && !t.IsPrimitive && !t.IsEnum && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        // ---- filling ----

        /// <summary>
        /// Gives the null saved fields of the game's types what loading would: "" for strings,
        /// empty arrays and lists, new UnityEvents and [Serializable] class instances, filled in turn.
        /// </summary>
        internal static void Fill(object target, int depth = 0)
        {
            if (depth > maxDepth)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == engine)
                {
                    continue;
                }
                object value = f.GetValue(target) ?? NewValue(f.FieldType);
                if (value == null)
                {
                    continue;
                }
                if (IsGameSerializable(f.FieldType))
                {
                    Fill(value, depth + 1);
                }
                f.SetValue(target, value);
            }
        }

        static object NewValue(Type t)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            return Creatable(t) ? Activator.CreateInstance(t, true) : null;
        }

        static bool Creatable(Type t)
        {
            return !t.IsValueType && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        // ---- Instantiate ----

        /// <summary>
        /// Copies the hierarchy of a GameObject (or of a component's object) outside every scene,
        /// copies every component's saved fields, places the copy and only then lets it into the
        /// current scene, where it gets its messages. Returns the copy of what was given.
        /// </summary>
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(source, map, pairs);
            foreach (var pair in pairs)
            {
                foreach (FieldInfo f in Fields(pair.Key.GetType()))
                {
                    f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
                }
                if (pair.Key is Behaviour b)
                {
                    ((Behaviour)pair.Value).enabled = b.enabled;
                }
            }
            clone.name = source.name + "(Clone)";

            clone.transform.localPosition = position;
            clone.transform.localRotation = rotation;
            clone.transform.localScale = source.transform.lossyScale;
            clone.MoveToScene(SceneManager.sceneForNewObjects);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, (SceneData)null) { tag = source.tag };
            go.SetActive(source.activeSelf);
            Transform from = source.transform;
            Transform to = (Transform)go.AddComponent(from.GetType());
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = c == from ? to : (Component)Activator.CreateInstance(c.GetType(), true);
                if (copy != to)
                {
                    go.Attach(copy);
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (GameObject child in source.children)
            {
                GameObject childCopy = CloneTree(child, map, pairs);
                childCopy.parentObject = go;
                go.children.Add(childCopy);
            }
            return go;
        }

        /// <summary>
        /// A saved value's copy: objects inside the copied hierarchy map to their copies (others stay
        /// shared), arrays, lists and saved classes are copied deeply, plain values as they are.
        /// </summary>
        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate || t.IsValueType && t.Assembly == engine)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            if (t.Assembly == framework)
            {
                return value;
            }
            object result = Creatable(t) ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in Fields(t))
            {
                f.SetValue(result, Copy(f.GetValue(value), map));
            }
            return result;
        }
    }
}

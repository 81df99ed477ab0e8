// Engine stand-in: written from the game's calls, not the engine's source.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Base of everything the engine owns. A destroyed object compares equal to null and is false.</summary>
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsDead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool deadA = IsDead(a), deadB = IsDead(b);
            return deadA || deadB ? deadA && deadB : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsDead(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        // ---- creation ----

        /// <summary>A copy at the original's world position, rotation and scale, at the root of the current scene.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = original is GameObject go ? go.transform : (original as Component)?.transform;
            return t == null ? (T)Serializer.Clone(original, Vector3.zero, Quaternion.identity) : Instantiate(original, t.position, t.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Serializer.Clone(original, position, rotation);
        }

        /// <summary>Copy of an object that is neither a GameObject nor a Component (materials, assets).</summary>
        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        // ---- destruction ----

        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();

        /// <summary>Destroys the object at the end of the frame (or the first frame end after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyNow();
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component of " + obj.name + " is not permitted; destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>Runs the Destroy calls that are due, including those made by OnDestroy handlers meanwhile.</summary>
        internal static void FlushDestroyed()
        {
            for (int i = 0; i < pendingDestroy.Count; i++)
            {
                var entry = pendingDestroy[i];
                if (entry.Value <= Time.time)
                {
                    pendingDestroy.RemoveAt(i--);
                    DestroyImmediate(entry.Key);
                }
            }
        }

        /// <summary>
        /// Whether a due Destroy of the component or its object waits for the frame's end: as in
        /// the engine, such a behaviour (e.g. one that destroys itself in Awake) gets no Start.
        /// </summary>
        internal static bool DestroyDue(Component c)
        {
            foreach (var entry in pendingDestroy)
            {
                if (entry.Value <= Time.time && (ReferenceEquals(entry.Key, c) || ReferenceEquals(entry.Key, c.gameObject)))
                {
                    return true;
                }
            }
            return false;
        }

        internal static void ForgetPending()
        {
            pendingDestroy.Clear();
        }

        /// <summary>Moves a root object into the scene that survives Single scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (!go)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.MoveToScene(SceneManager.dontDestroyScene);
        }

        // ---- finding ----

        public static T FindObjectOfType<T>() where T : Object
        {
            var found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Components of the type on active GameObjects of loaded scenes, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (Component c in Component.all)
            {
                if (c is T found && c.gameObject.IsInLoadedScene && c.gameObject.activeInHierarchy)
                {
                    result.Add(found);
                }
            }
            return result.ToArray();
        }
    }
}

// Engine stand-in: written from the game's calls, not the engine's source.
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

        static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                pendingDestroy.Add(obj);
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

        /// <summary>Runs the Destroy calls made, including those made by OnDestroy handlers meanwhile.</summary>
        internal static void FlushDestroyed()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyImmediate(obj);
            }
        }

        /// <summary>
        /// Whether a Destroy of the component or its object waits for the frame's end: as in
        /// the engine, such a behaviour (e.g. one that destroys itself in Awake) gets no Start.
        /// </summary>
        internal static bool DestroyDue(Component c)
        {
            return pendingDestroy.Exists(o => ReferenceEquals(o, c) || ReferenceEquals(o, c.gameObject));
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
            foreach (T found in Live<T>())
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(Live<T>()).ToArray();
        }

        /// <summary>Components of the type on active GameObjects of loaded scenes, in creation order (read before the list changes).</summary>
        internal static IEnumerable<T> Live<T>() where T : Object
        {
            foreach (Component c in Component.all)
            {
                if (c is T found && c.gameObject.IsInLoadedScene && c.gameObject.activeInHierarchy)
                {
                    yield return found;
                }
            }
        }
    }
}

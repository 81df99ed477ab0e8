// Engine stand-in: written from the game's calls, not the engine's source.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// A node of the scene hierarchy: holds its components (the first is always its Transform),
    /// its parent and children, and the scene it belongs to (null for a prefab).
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parentObject;
        internal SceneData sceneData;
        internal bool dying;
        bool active = true;
        Transform tr;

        public GameObject(string name) : this(name, SceneManager.sceneForNewObjects)
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        /// <summary>Creates an object in the given scene (null: a prefab, which gets no messages).</summary>
        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            sceneData = scene;
            scene?.roots.Add(this);
        }

        public Transform transform
        {
            get { return tr; }
        }

        /// <summary>"Untagged" unless set; Camera.main looks for "MainCamera".</summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tagName)
        {
            return tag == tagName;
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (parentObject == null || parentObject.activeInHierarchy); }
        }

        internal bool IsInLoadedScene
        {
            get { return sceneData != null && sceneData.isLoaded && !destroyed; }
        }

        /// <summary>Whether its behaviours get messages: active, not being destroyed, in a loaded scene whose builder has finished.</summary>
        internal bool IsLive
        {
            get { return IsInLoadedScene && !sceneData.building && !dying && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                RefreshTree();
            }
        }

        /// <summary>Brings every behaviour of this subtree up to date with its state (Awake, OnEnable, OnDisable).</summary>
        internal void RefreshTree()
        {
            RefreshOwn();
            foreach (GameObject child in children.ToArray())
            {
                if (child.parentObject == this)
                {
                    child.RefreshTree();
                }
            }
        }

        void RefreshOwn()
        {
            foreach (Component c in components.ToArray())
            {
                (c as Behaviour)?.Refresh();
            }
        }

        /// <summary>Moves this root object and its subtree into a scene (null: out of every scene), then refreshes it.</summary>
        internal void MoveToScene(SceneData scene)
        {
            sceneData?.roots.Remove(this);
            scene?.roots.Add(this);
            SetSceneOfTree(scene);
            RefreshTree();
        }

        internal void SetSceneOfTree(SceneData scene)
        {
            sceneData = scene;
            foreach (GameObject child in children)
            {
                child.SetSceneOfTree(scene);
            }
        }

        // ---- components ----

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Component.all.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the components it requires first, fills its serialized fields, then sends Awake/OnEnable if live.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type == tr.GetType() ? tr : SwapTransform(type);
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!require.m_Type0.IsAbstract && GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Serializer.Fill(c);
            (c as Behaviour)?.Refresh();
            return c;
        }

        /// <summary>Replaces the plain Transform by a subclass (RectTransform), keeping its local values and place.</summary>
        internal Transform SwapTransform(Type type)
        {
            var old = tr;
            tr = (Transform)Activator.CreateInstance(type, true);
            tr.owner = this;
            tr.localPosition = old.localPosition;
            tr.localRotation = old.localRotation;
            tr.localScale = old.localScale;
            components[components.IndexOf(old)] = tr;
            Component.all[Component.all.IndexOf(old)] = tr;
            old.destroyed = true;
            return tr;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b)
            {
                b.Shutdown();
            }
            components.Remove(c);
            Component.all.Remove(c);
            c.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            Collect(result, false, true);
            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(result, true, includeInactive);
            return result.ToArray();
        }

        /// <summary>Depth first: this object's components, then (when asked) its children's; inactive objects only when included.</summary>
        void Collect<T>(List<T> into, bool recurse, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    into.Add(found);
                }
            }
            if (recurse)
            {
                foreach (GameObject child in children)
                {
                    child.Collect(into, true, includeInactive);
                }
            }
        }

        // ---- destruction ----

        /// <summary>OnDisable for the live behaviours of the subtree, then OnDestroy for the awoken ones, then gone.</summary>
        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            var tree = new List<GameObject>();
            Flatten(tree);
            foreach (GameObject go in tree)
            {
                go.dying = true;
            }
            foreach (GameObject go in tree)
            {
                go.RefreshOwn();
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    (c as Behaviour)?.Shutdown();
                }
            }
            if (parentObject != null)
            {
                parentObject.children.Remove(this);
                parentObject = null;
            }
            sceneData?.roots.Remove(this);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components)
                {
                    Component.all.Remove(c);
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
        }

        internal void Flatten(List<GameObject> into)
        {
            into.Add(this);
            foreach (GameObject child in children)
            {
                child.Flatten(into);
            }
        }
    }
}

// Engine stand-in: written from the game's calls, not the engine's source.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A part of a GameObject. Every component not destroyed is listed in creation order, for the frame loop and Find.</summary>
    public class Component : Object
    {
        internal static readonly List<Component> all = new List<Component>();
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public bool CompareTag(string tagName)
        {
            return owner.CompareTag(tagName);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
    }

    /// <summary>
    /// A component that can be enabled. It receives the engine's messages (Awake, OnEnable, Start,
    /// Update...) by reflection, as MonoBehaviours do.
    /// </summary>
    public class Behaviour : Component
    {
        bool enabledFlag = true;
        internal bool awoken, started, isLive, gone;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag != value)
                {
                    enabledFlag = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Sends what the object's state calls for: Awake the first time it is live, then OnEnable
        /// or OnDisable when "enabled and live" changes. Coroutines stop when the object goes inactive
        /// (not when the behaviour is disabled).
        /// </summary>
        internal void Refresh()
        {
            if (gone)
            {
                return;
            }
            bool live = gameObject.IsLive;
            if (live && !awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
                live = !gone && gameObject.IsLive;
            }
            if (!gameObject.activeInHierarchy || gameObject.dying)
            {
                (this as MonoBehaviour)?.StopAllCoroutines();
            }
            bool on = live && enabledFlag;
            if (on != isLive && !gone)
            {
                isLive = on;
                Messages.Send(this, on ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>The end of the behaviour: OnDisable if it was live, its coroutines and invokes stopped, OnDestroy if it woke.</summary>
        internal void Shutdown()
        {
            if (gone)
            {
                return;
            }
            gone = true;
            if (isLive)
            {
                isLive = false;
                Messages.Send(this, "OnDisable");
            }
            if (this is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                MonoBehaviour.invocations.RemoveAll(i => i.target == mb);
            }
            if (awoken)
            {
                Messages.Send(this, "OnDestroy");
            }
        }
    }
}

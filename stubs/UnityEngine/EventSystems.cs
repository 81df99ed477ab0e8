// Engine stand-in: written from the game's calls, not the engine's source.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public interface IEventSystemHandler { }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public class BaseEventData
    {
    }

    /// <summary>
    /// The UI's selection and pointer queries. The most recently enabled one is current.
    /// Selecting sends OnSelect to the new object's ISelectHandler behaviours.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        GameObject selected;
        bool selecting;

        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[0] : null;
            }
        }

        protected virtual void OnEnable()
        {
            systems.Remove(this);
            systems.Insert(0, this);
        }

        protected virtual void OnDisable()
        {
            systems.Remove(this);
        }

        public void SetSelectedGameObject(GameObject selection)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + selection + " while already selecting an object.");
                return;
            }
            if (selection == selected)
            {
                return;
            }
            selecting = true;
            var pointer = new BaseEventData();
            try
            {
                selected = selection;
                // Only OnSelect is sent here, whereas Unity's EventSystem first sends OnDeselect
                // to the previously selected object; this stub never sends OnDeselect.
                foreach (var handler in Handlers<ISelectHandler>(selected))
                {
                    handler.OnSelect(pointer);
                }
            }
            finally
            {
                selecting = false;
            }
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            if (go != null && go.activeInHierarchy)
            {
                foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                {
                    if (behaviour is T handler && behaviour.enabled)
                    {
                        list.Add(handler);
                    }
                }
            }
            return list;
        }

        /// <summary>Whether the mouse (negative ids) or the touch with this finger id is over a UI graphic.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 point;
            if (pointerId < 0)
            {
                point = Input.mousePosition;
            }
            else
            {
                int i = 0;
                while (i < Input.touchCount && Input.GetTouch(i).fingerId != pointerId)
                {
                    i++;
                }
                if (i == Input.touchCount)
                {
                    return false;
                }
                point = Input.GetTouch(i).position;
            }
            return GraphicAt(point) != null;
        }

        /// <summary>An active graphic with raycastTarget, under a canvas, whose rect holds the screen point.</summary>
        internal static Graphic GraphicAt(Vector2 screenPoint)
        {
            foreach (var graphic in FindObjectsOfType<Graphic>())
            {
                if (!graphic.IsActive() || !graphic.raycastTarget || graphic.rectTransform == null)
                {
                    continue;
                }
                var canvas = graphic.canvas;
                if (canvas == null || !canvas.enabled)
                {
                    continue;
                }
                // A null camera tests the point as for a screen-space overlay canvas whatever the
                // canvas's render mode, and the first match wins; Unity's GraphicRaycaster uses
                // the canvas's camera and sorts hits by depth.
                if (RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, screenPoint, null))
                {
                    return graphic;
                }
            }
            return null;
        }
    }
}

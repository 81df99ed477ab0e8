// Engine stand-in: written from the game's calls, not the engine's source.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    /// <summary>
    /// Position, rotation and scale relative to the parent. Only the local values are stored; world
    /// values are composed through the parent chain. The hierarchy itself lives on the GameObjects,
    /// so a RectTransform can take this one's place without relinking anything.
    /// </summary>
    public class Transform : Component
    {
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        protected internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return parent == null ? localPos : parent.TransformPoint(localPos); }
            set { localPos = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRot : parent.rotation * localRot; }
            set { localRot = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        /// <summary>The world scale, ignoring the skew a rotated parent can add.</summary>
        public Vector3 lossyScale
        {
            get { return parent == null ? localScl : Vector3.Scale(parent.lossyScale, localScl); }
        }

        // ---- space conversions ----

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
            return parent == null ? p : parent.TransformPoint(p);
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return TransformPoint(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parent == null ? point : parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRot) * (p - localPos), localScl);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        static Vector3 Divide(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        // ---- movement ----

        /// <summary>Moves along the own axes (Self) or the world's; scale does not stretch the step.</summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        /// <summary>Turns by angle degrees about an axis of its own.</summary>
        public void Rotate(Vector3 axis, float angle)
        {
            localRot = localRot * Quaternion.AngleAxis(angle, axis);
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return gameObject.parentObject == null ? null : gameObject.parentObject.transform; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return gameObject.children.Count; }
        }

        public Transform GetChild(int index)
        {
            return gameObject.children[index].transform;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// Moves under a new parent (or to the root of its scene) as the last child. With
        /// worldPositionStays the world position, rotation and scale are kept, else the local ones.
        /// The subtree joins the parent's scene and gets the messages its new state calls for.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            GameObject go = gameObject, newParent = p == null ? null : p.gameObject;
            if (newParent == go.parentObject)
            {
                return;
            }
            for (GameObject up = newParent; up != null; up = up.parentObject)
            {
                if (up == go)
                {
                    Debug.LogError("Cannot make " + go.name + " a child of itself or of its own descendant.");
                    return;
                }
            }
            Vector3 worldPos = position, worldScale = lossyScale;
            Quaternion worldRot = rotation;
            // a rect keeps its place from its anchors, not its local position
            RectTransform rect = worldPositionStays ? null : this as RectTransform;
            Vector2 anchored = rect != null ? rect.anchoredPosition : Vector2.zero;

            if (go.parentObject != null)
            {
                go.parentObject.children.Remove(go);
            }
            else
            {
                go.sceneData?.roots.Remove(go);
            }
            go.parentObject = newParent;
            if (newParent != null)
            {
                newParent.children.Add(go);
                go.SetSceneOfTree(newParent.sceneData);
            }
            else
            {
                go.sceneData?.roots.Add(go);
            }

            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                localScl = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
            else if (rect != null)
            {
                rect.anchoredPosition = anchored;
            }
            go.RefreshTree();
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.FindChild(part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        Transform FindChild(string childName)
        {
            foreach (GameObject child in gameObject.children)
            {
                if (child.name == childName)
                {
                    return child.transform;
                }
            }
            return null;
        }

        /// <summary>Moves to the end of its parent's children (or of its scene's roots).</summary>
        public void SetAsLastSibling()
        {
            GameObject go = gameObject;
            List<GameObject> siblings = go.parentObject != null ? go.parentObject.children : go.sceneData?.roots;
            if (siblings != null && siblings.Remove(go))
            {
                siblings.Add(go);
            }
        }
    }
}

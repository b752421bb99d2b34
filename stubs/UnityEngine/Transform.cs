// A plain stand-in for the game engine's Transform and RectTransform: a parent/child hierarchy with
// local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPos);
            return Divide(v, localScl);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform parent { get => parentT; set => SetParent(value); }

        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children)
                    if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Divide(scale, p.lossyScale);
            }
            bool now = gameObject.activeInHierarchy;
            if (was == now || root.gameObject.prefab) return;
            if (now) Engine.Activate(gameObject);
            else Engine.Deactivate(gameObject);
        }

        public void Rotate(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle, axis);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>
        /// In this stub anchoredPosition is just the x and y of localPosition, and rect is always
        /// centred with sizeDelta as its size; in Unity both also depend on the anchors and the
        /// pivot, which this stub does not have.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}

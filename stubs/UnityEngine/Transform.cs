// Stands in for UnityEngine.Transform: the parent/child tree with local and world position, scale and rotation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        internal Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        internal Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Mul(_parent.lossyScale, localScale); }
        }

        // World position is the parent's position plus the local position scaled by the parent's scale.
        public Vector3 position
        {
            // Unlike Unity, the parent's rotation is not applied to the local position, so turning
            // a parent does not swing its children around it.
            get { return _parent == null ? localPosition : _parent.position + Mul(_parent.lossyScale, localPosition); }
            set { localPosition = _parent == null ? value : Div(value - _parent.position, _parent.lossyScale); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Inverse(_parent.rotation) * value; }
        }

        static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent)
            {
                return;
            }
            Vector3 pos = position;
            Vector3 scale = lossyScale;
            Quaternion rot = rotation;
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            _parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = parent == null ? scale : Div(scale, parent.lossyScale);
            }
            gameObject.RefreshTree();
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        /// <summary>
        /// A root always reports index 0 here and SetSiblingIndex does nothing for it, while Unity
        /// orders root objects within the scene.
        /// </summary>
        public int GetSiblingIndex()
        {
            return _parent == null ? 0 : _parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (_parent != null)
            {
                _parent.children.Remove(this);
                _parent.children.Insert(System.Math.Min(System.Math.Max(index, 0), _parent.children.Count), this);
            }
        }

        public void Translate(Vector3 translation)
        {
            // Moves along world axes, whereas Unity's one-argument Translate moves along the
            // object's own rotated axes.
            position += translation;
        }

        internal void Attach(Transform parent)
        {
            _parent = parent;
            parent.children.Add(this);
        }

        internal void Detach()
        {
            if (_parent != null)
            {
                _parent.children.Remove(this);
                _parent = null;
            }
        }

        internal void MoveTo(Transform other)
        {
            other.gameObject = gameObject;
            other.awoken = true;
            other.localPosition = localPosition;
            other.localScale = localScale;
            other.localRotation = localRotation;
            other._parent = _parent;
            if (_parent != null)
            {
                _parent.children[_parent.children.IndexOf(this)] = other;
            }
            foreach (Transform child in children)
            {
                child._parent = other;
                other.children.Add(child);
            }
            gameObject.components[0] = other;
        }
    }
}

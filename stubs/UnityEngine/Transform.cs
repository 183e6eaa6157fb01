// Stands in for UnityEngine.Transform and RectTransform: a tree of objects with local position,
// rotation and scale; world values are computed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }
        public int childCount => children.Count;

        /// <summary>On a placeholder, a missing child is made blank.</summary>
        public Transform GetChild(int index)
        {
            while (go.blank && index >= children.Count) Prefabs.Child(this, "Child" + children.Count);
            // An index past the end on a non-placeholder throws the List's
            // ArgumentOutOfRangeException in this stub, where Unity throws a UnityException.
            return children[index];
        }

        /// <summary>A direct child by name, or a path "A/B"; on a placeholder, a missing child is made blank.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                var next = t.children.Find(c => c.name == part);
                if (next is null && t.go.blank) next = Prefabs.Child(t, part);
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => _parent is null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent is null ? m_LocalRotation : _parent.rotation * m_LocalRotation;
            set => m_LocalRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// lossyScale, TransformPoint and InverseTransformPoint are internal in this stub but
        /// public in Unity.
        /// </summary>
        internal Vector3 lossyScale => _parent is null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale);

        internal Vector3 TransformPoint(Vector3 p)
        {
            var local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return _parent is null ? local : _parent.TransformPoint(local);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent is not null) p = _parent.InverseTransformPoint(p);
            return Vector3.Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
        public void Translate(float x, float y, float z) => position += TransformDirection(new Vector3(x, y, z));

        public void SetAsFirstSibling() => Move(0);
        public void SetAsLastSibling() => Move(-1);
        void Move(int index)
        {
            if (_parent is null)
            {
                if (go.asset) return;
                PlayerLoop.roots.Remove(go);
                PlayerLoop.roots.Insert(index < 0 ? PlayerLoop.roots.Count : index, go);
                return;
            }
            _parent.children.Remove(this);
            _parent.children.Insert(index < 0 ? _parent.children.Count : index, this);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (_parent is not null) _parent.children.Remove(this);
            else if (!go.asset) PlayerLoop.roots.Remove(go);
            _parent = parent;
            if (parent is not null) parent.children.Add(this);
            else if (!go.asset) PlayerLoop.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_LocalScale = parent is null ? ws : Vector3.Divide(ws, parent.lossyScale);
            }
            PlayerLoop.SyncTree(go);
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_OffsetMin, m_SizeDelta = new Vector2(100, 100);
        /// <summary>Mirrors localPosition x, y (anchors at the parent's centre).</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        /// <summary>
        /// In Unity offsetMin is derived from anchoredPosition, sizeDelta and pivot, and setting it
        /// changes those; here it is a separate field that moves nothing else.
        /// </summary>
        public Vector2 offsetMin { get => m_OffsetMin; set => m_OffsetMin = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    }
}

// Stand-in for Unity's Transform: a parent, ordered children and local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent => parent_;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent_ == null ? 0 : parent_.children.IndexOf(this);
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        // Host part (Unity's own call): put this object under a parent, keeping its local values.
        public void SetParent(Transform newParent, bool worldPositionStays = false)
        {
            // The default of false differs from Unity, whose SetParent(parent) keeps the world
            // position. Even with true, only the position is kept here, not the world rotation or
            // scale.
            Vector3 world = position;
            parent_?.children.Remove(this);
            parent_ = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.TransformPoint(localPosition);
            set => localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent_ == null ? localRotation : parent_.rotation * localRotation;
            set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent_ == null ? inParent : parent_.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parent_ == null ? p : parent_.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // Moves in the object's own space, as Unity's default Space.Self.
        public void Translate(Vector3 translation) => position = position + rotation * translation;
    }
}

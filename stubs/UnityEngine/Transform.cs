// Stand-in of the Unity engine's Transform hierarchy, written from the calls that src/, the example and the
// tests make. Real positions, rotations and scales; setting a parent keeps the world pose, as in Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localSc = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        void SetParent(Transform newParent)
        {
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            List<MonoBehaviour> leaving = wasActive ? Engine.BehavioursIn(gameObject) : null;

            Link(newParent);
            position = worldPos;
            rotation = worldRot;
            Vector3 parentScale = newParent is null ? Vector3.one : newParent.lossyScale;
            localSc = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);

            bool isActive = gameObject.activeInHierarchy;
            if (wasActive && !isActive) Engine.Deactivate(leaving);
            if (!wasActive && isActive) Engine.Activate(gameObject);
        }

        /// Links this transform under newParent without keeping the world pose (used when cloning).
        internal void Link(Transform newParent)
        {
            if (!(parentTransform is null)) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (!(newParent is null)) newParent.children.Add(this);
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
            get { return localSc; }
            set { localSc = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        /// <summary>
        /// Multiplies the scales per axis and ignores rotation, unlike Unity, whose lossy scale is
        /// read from the full matrix and so differs when a rotated child sits under a non-uniformly
        /// scaled parent.
        /// </summary>
        public Vector3 lossyScale => parentTransform is null ? localSc : Vector3.Scale(parentTransform.lossyScale, localSc);

        public Vector3 position
        {
            get { return parentTransform is null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>
        /// Applies the combined scale before all rotations, so it agrees with Unity's matrix chain
        /// only where a non-uniformly scaled parent has children with no local rotation.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);

        public void Rotate(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle, axis);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// The transform of a UI element; here every object's transform is one.
    public class RectTransform : Transform
    {
    }
}

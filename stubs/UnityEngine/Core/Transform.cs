// Engine stand-in: UnityEngine.Transform, the hierarchy and the local/world placement of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        public Transform parent { get { return null; } set { } }
        public Transform root { get { return null; } }
        public int childCount { get { return 0; } }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; }
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 eulerAngles { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 lossyScale { get { return Vector3.one; } }
        public Vector3 forward { get { return Vector3.forward; } set { } }
        public Vector3 right { get { return Vector3.right; } set { } }
        public Vector3 up { get { return Vector3.up; } set { } }

        public void SetParent(Transform parent) { }
        public void SetParent(Transform parent, bool worldPositionStays) { }
        public Transform GetChild(int index) { return null; }
        public Transform Find(string name) { return null; }
        public Transform FindChild(string name) { return null; }
        public bool IsChildOf(Transform parent) { return false; }
        public void DetachChildren() { }
        public int GetSiblingIndex() { return 0; }
        public void SetSiblingIndex(int index) { }
        public void SetAsFirstSibling() { }
        public void SetAsLastSibling() { }
        public Vector3 TransformPoint(Vector3 position) { return position; }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 position) { return position; }
        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
        public Vector3 TransformDirection(Vector3 direction) { return direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return direction; }
        public Vector3 TransformVector(Vector3 vector) { return vector; }
        public Vector3 InverseTransformVector(Vector3 vector) { return vector; }
        public void Translate(Vector3 translation) { }
        public void Translate(Vector3 translation, Space relativeTo) { }
        public void Translate(float x, float y, float z) { }
        public void Translate(float x, float y, float z, Space relativeTo) { }
        public void Rotate(Vector3 eulers) { }
        public void Rotate(Vector3 eulers, Space relativeTo) { }
        public void Rotate(float x, float y, float z) { }
        public void Rotate(float x, float y, float z, Space relativeTo) { }
        public void Rotate(Vector3 axis, float angle) { }
        public void Rotate(Vector3 axis, float angle, Space relativeTo) { }
        public void RotateAround(Vector3 point, Vector3 axis, float angle) { }
        public void LookAt(Transform target) { }
        public void LookAt(Vector3 worldPosition) { }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) { }
        public IEnumerator GetEnumerator() { yield break; }
    }

    public enum Space { World = 0, Self = 1 }
}

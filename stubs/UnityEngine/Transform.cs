// Stand-in for the game engine's Transform (UnityEngine): parent/child tree with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Walks a copy of the children, so reparenting inside a foreach visits them all; Unity
        /// walks the live list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform FindChild(string name)
        {
            // Only a direct child's exact name matches here; Unity also follows a path with '/'.
            return children.Find(c => c.name == name);
        }

        /// <summary>
        /// Multiplies scales axis by axis and ignores rotation, unlike Unity when a parent is both
        /// rotated and unevenly scaled.
        /// </summary>
        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
            set { localPosition = parentT == null ? value : Vector3.Scale(Inv(parentT.lossyScale), Quaternion.Inverse(parentT.rotation) * (value - parentT.position)); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Inv(lossyScale))
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(rotation), Vector3.one)
                    * Matrix4x4.TRS(-position, Quaternion.identity, Vector3.one);
            }
        }

        static Vector3 Inv(Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (ReferenceEquals(p, parentT))
                return;
            Engine.ChangeActive(gameObject, () =>
            {
                parentT?.children.Remove(this);
                parentT = p;
                p?.children.Add(this);
            });
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Vector3.Scale(scale, Inv(p.lossyScale));
            }
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }
    }
}

// Stand-in for the game engine's Matrix4x4 (UnityEngine): affine 4x4 matrix, enough for MultiplyPoint.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        /// <summary>
        /// Only the top three rows are stored, so the bottom row counts as 0, 0, 0, 1; Unity keeps
        /// all sixteen entries.
        /// </summary>
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23;

        public static Matrix4x4 TRS(Vector3 t, Quaternion q, Vector3 s)
        {
            Vector3 c0 = q * new Vector3(s.x, 0, 0), c1 = q * new Vector3(0, s.y, 0), c2 = q * new Vector3(0, 0, s.z);
            return new Matrix4x4
            {
                m00 = c0.x, m01 = c1.x, m02 = c2.x, m03 = t.x,
                m10 = c0.y, m11 = c1.y, m12 = c2.y, m13 = t.y,
                m20 = c0.z, m21 = c1.z, m22 = c2.z, m23 = t.z
            };
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03,
                m10 * p.x + m11 * p.y + m12 * p.z + m13,
                m20 * p.x + m21 * p.y + m22 * p.z + m23);
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Vector3 c0 = a.MultiplyPoint(new Vector3(b.m00, b.m10, b.m20)) - a.MultiplyPoint(Vector3.zero);
            Vector3 c1 = a.MultiplyPoint(new Vector3(b.m01, b.m11, b.m21)) - a.MultiplyPoint(Vector3.zero);
            Vector3 c2 = a.MultiplyPoint(new Vector3(b.m02, b.m12, b.m22)) - a.MultiplyPoint(Vector3.zero);
            Vector3 t = a.MultiplyPoint(new Vector3(b.m03, b.m13, b.m23));
            return new Matrix4x4
            {
                m00 = c0.x, m01 = c1.x, m02 = c2.x, m03 = t.x,
                m10 = c0.y, m11 = c1.y, m12 = c2.y, m13 = t.y,
                m20 = c0.z, m21 = c1.z, m22 = c2.z, m23 = t.z
            };
        }
    }
}

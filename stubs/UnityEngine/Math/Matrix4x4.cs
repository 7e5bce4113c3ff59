// Engine stand-in: UnityEngine.Matrix4x4, a 4x4 transformation matrix (row mRC, column-vector convention as in Unity).
namespace UnityEngine
{
    public partial struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        /// <summary>
        /// Indices outside 0 to 3 still land on some element (row 0, column 5 gives m11; anything
        /// past 14 gives m33) instead of throwing IndexOutOfRangeException as Unity does, and there
        /// is no setter, unlike Unity's.
        /// </summary>
        public float this[int row, int column]
        {
            get
            {
                switch (row * 4 + column)
                {
                    case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
                    case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
                    case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
                    case 12: return m30; case 13: return m31; case 14: return m32; default: return m33;
                }
            }
        }

        // Translation, rotation and scale: a point p goes to pos + q * Scale(s, p).
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 x = q * new Vector3(s.x, 0f, 0f), y = q * new Vector3(0f, s.y, 0f), z = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4
            {
                m00 = x.x, m01 = y.x, m02 = z.x, m03 = pos.x,
                m10 = x.y, m11 = y.y, m12 = z.y, m13 = pos.y,
                m20 = x.z, m21 = y.z, m22 = z.z, m23 = pos.z,
                m33 = 1f
            };
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var r = new Matrix4x4();
            var set = new float[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    set[i * 4 + j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
            r.m00 = set[0]; r.m01 = set[1]; r.m02 = set[2]; r.m03 = set[3];
            r.m10 = set[4]; r.m11 = set[5]; r.m12 = set[6]; r.m13 = set[7];
            r.m20 = set[8]; r.m21 = set[9]; r.m22 = set[10]; r.m23 = set[11];
            r.m30 = set[12]; r.m31 = set[13]; r.m32 = set[14]; r.m33 = set[15];
            return r;
        }
    }
}

// Stand-in for Unity's Quaternion (UnityEngine): rotations, with Euler angles in degrees in Unity's Z, X, Y order.
using System;
using System.Globalization;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Unity applies z first, then x, then y: q = qy * qx * qz.
        public static Quaternion Euler(float x, float y, float z)
        {
            double halfRadians = Math.PI / 360.0;
            Quaternion qx = new Quaternion((float)Math.Sin(x * halfRadians), 0f, 0f, (float)Math.Cos(x * halfRadians));
            Quaternion qy = new Quaternion(0f, (float)Math.Sin(y * halfRadians), 0f, (float)Math.Cos(y * halfRadians));
            Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(z * halfRadians), (float)Math.Cos(z * halfRadians));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        [JsonIgnore]
        public Vector3 eulerAngles
        {
            get
            {
                // Read from the rotation matrix R = Ry * Rx * Rz: m12 = -sin x, m02 and m22 = sin y and cos y times cos x.
                double m02 = 2.0 * (x * z + w * y), m22 = 1.0 - 2.0 * (x * x + y * y), m12 = 2.0 * (y * z - w * x);
                double cosX = Math.Sqrt(m02 * m02 + m22 * m22);
                double ax = Math.Atan2(-m12, cosX), ay, az;
                if (cosX > 1e-6)
                {
                    ay = Math.Atan2(m02, m22);
                    az = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
                }
                else
                {
                    // Gimbal lock: only y - z (or y + z) is known, so z is taken as 0.
                    double sinX = m12 < 0 ? 1.0 : -1.0;
                    ay = Math.Atan2(sinX * 2.0 * (x * y - w * z), 1.0 - 2.0 * (y * y + z * z));
                    az = 0.0;
                }
                return new Vector3(ToDegrees360(ax), ToDegrees360(ay), ToDegrees360(az));
            }
            set
            {
                this = Euler(value);
            }
        }

        private static float ToDegrees360(double radians)
        {
            float degrees = (float)(radians * 180.0 / Math.PI);
            if (degrees <= 0f)
            {
                degrees += 360f;
            }
            return degrees >= 360f ? degrees - 360f : degrees;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            float s = n > 0f ? 1f / n : 1f;
            return new Quaternion(-q.x * s, -q.y * s, -q.z * s, q.w * s);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Rotates the point: v + 2w(q x v) + 2 q x (q x v), as Unity's matrix form does.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
        }
    }
}

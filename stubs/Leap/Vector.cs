// A stand-in for the Leap Motion SDK and device: the vector and basis types.
using System;

namespace Leap
{
    /// <summary>
    /// A position in millimetres, a velocity in millimetres a second, or a unit direction.
    /// </summary>
    public struct Vector
    {
        public float x;
        public float y;
        public float z;

        public Vector(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// The angle in radians between the vector and the -z axis, seen along the x axis.
        /// </summary>
        public float Pitch
        {
            get { return (float)Math.Atan2(y, -z); }
        }

        /// <summary>
        /// The angle in radians between the vector and the -y axis, seen along the z axis.
        /// </summary>
        public float Roll
        {
            get { return (float)Math.Atan2(x, -y); }
        }

        /// <summary>
        /// The angle in radians between the vector and the -z axis, seen along the y axis.
        /// </summary>
        public float Yaw
        {
            get { return (float)Math.Atan2(x, -z); }
        }

        public float Magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public Vector Normalized
        {
            get { return Magnitude == 0 ? this : this * (1 / Magnitude); }
        }

        public static Vector operator +(Vector a, Vector b)
        {
            return new Vector(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector operator -(Vector a, Vector b)
        {
            return new Vector(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector operator *(Vector a, float scale)
        {
            return new Vector(a.x * scale, a.y * scale, a.z * scale);
        }
    }

    /// <summary>
    /// An orientation given by its three axis vectors.
    /// </summary>
    public struct Matrix
    {
        public Vector xBasis;
        public Vector yBasis;
        public Vector zBasis;

        public Matrix(Vector xBasis, Vector yBasis, Vector zBasis)
        {
            this.xBasis = xBasis;
            this.yBasis = yBasis;
            this.zBasis = zBasis;
        }
    }
}

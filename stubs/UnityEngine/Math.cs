// Stand-in for Unity's UnityEngine.Vector2, Vector3, Rect and RectOffset (only what the game uses).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get
            {
                return new Vector2(0, 0);
            }
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", this.x, this.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get
            {
                return new Vector3(0, 0, 0);
            }
        }

        public static Vector3 one
        {
            get
            {
                return new Vector3(1, 1, 1);
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", this.x, this.y, this.z);
        }
    }

    /// <summary>
    /// Only the size is modelled.
    /// </summary>
    public struct Rect
    {
        /// <summary>
        /// Only a size; Unity's Rect also holds a position, set through public constructors that
        /// take x, y, width and height or a position and a size.
        /// </summary>
        internal Rect(Vector2 size)
        {
            this.size = size;
        }

        /// <summary>
        /// Get-only in this stub, unlike Unity, where Rect.size can also be set.
        /// </summary>
        public Vector2 size { get; }
    }

    /// <summary>
    /// Padding of a layout group.
    /// </summary>
    [Serializable]
    public class RectOffset
    {
        public int left { get; set; }

        public int right { get; set; }
    }
}

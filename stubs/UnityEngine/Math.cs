// Stand-in for the Unity engine (not Unity itself): vectors, rotations, colours and the maths helpers the scripts call.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);

        public float magnitude => (float)System.Math.Sqrt(x * x + y * y);

        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }

    // Rotations kept as Euler angles in degrees, which is all a 2D game turns.
    public struct Quaternion
    {
        /// <summary>
        /// The default value is a zero turn, so new Quaternion() acts as identity here, unlike
        /// Unity, where a default quaternion is all zeros and no valid rotation.
        /// </summary>
        Vector3 euler;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(x, y, z) };

        public Vector3 eulerAngles => new Vector3(Mathf.Repeat(euler.x, 360), Mathf.Repeat(euler.y, 360), Mathf.Repeat(euler.z, 360));

        /// <summary>
        /// Negating each angle undoes a turn about a single axis only, while Unity's inverse undoes
        /// any rotation.
        /// </summary>
        public static Quaternion Inverse(Quaternion rotation) => new Quaternion { euler = rotation.euler * -1 };

        // Turns add their angles.
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { euler = a.euler + b.euler };

        // Turns a vector by the z angle, the only one a 2D game turns about.
        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            float a = rotation.euler.z * Mathf.Deg2Rad;
            return new Vector3(v.x * Mathf.Cos(a) - v.y * Mathf.Sin(a), v.x * Mathf.Sin(a) + v.y * Mathf.Cos(a), v.z);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Rad2Deg = (float)(180 / System.Math.PI);
        public const float Deg2Rad = (float)(System.Math.PI / 180);

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float Clamp01(float value) => Clamp(value, 0, 1);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Repeat(float t, float length) => t - (float)System.Math.Floor(t / length) * length;

        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);

        public static float Cos(float f) => (float)System.Math.Cos(f);

        public static float Sin(float f) => (float)System.Math.Sin(f);

        public static int RoundToInt(float f) => (int)System.Math.Round(f, System.MidpointRounding.ToEven);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // Both ends included.
        public static float Range(float min, float max) => min + random.Next(0x1000001) / (float)0x1000000 * (max - min);

        // The top is excluded.
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);

        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static Color operator *(Color x, float d) => new Color(x.r * d, x.g * d, x.b * d, x.a * d);

        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

        static byte Byte(float f) => (byte)System.Math.Round(Mathf.Clamp01(f) * 255);

        public static Color32 Lerp(Color32 x, Color32 y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color32((byte)(x.r + (y.r - x.r) * t), (byte)(x.g + (y.g - x.g) * t), (byte)(x.b + (y.b - x.b) * t), (byte)(x.a + (y.a - x.a) * t));
        }

        public override string ToString() => string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}

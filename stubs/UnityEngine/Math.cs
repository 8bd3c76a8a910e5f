// Stand-in for the Unity engine: vectors, quaternions, colours and Mathf.
#pragma warning disable 660, 661
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public partial struct Vector2
    {
        public float x, y;
        public Vector2(float _x, float _y) { x = _x; y = _y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public float sqrMagnitude => x * x + y * y;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public static float Distance(Vector2 _a, Vector2 _b) => (_a - _b).magnitude;
        public static Vector2 Lerp(Vector2 _a, Vector2 _b, float _t) => _a + (_b - _a) * Mathf.Clamp01(_t);
        public static Vector2 operator +(Vector2 _a, Vector2 _b) => new Vector2(_a.x + _b.x, _a.y + _b.y);
        public static Vector2 operator -(Vector2 _a, Vector2 _b) => new Vector2(_a.x - _b.x, _a.y - _b.y);
        public static Vector2 operator *(Vector2 _a, float _d) => new Vector2(_a.x * _d, _a.y * _d);
        public static implicit operator Vector2(Vector3 _v) => new Vector2(_v.x, _v.y);
        public static implicit operator Vector3(Vector2 _v) => new Vector3(_v.x, _v.y, 0);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    [Serializable]
    public partial struct Vector3
    {
        public float x, y, z;
        public Vector3(float _x, float _y, float _z = 0) { x = _x; y = _y; z = _z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 MoveTowards(Vector3 _from, Vector3 _to, float _maxDelta)
        {
            var d = _to - _from;
            return d.magnitude <= _maxDelta || d.magnitude == 0 ? _to : _from + d / d.magnitude * _maxDelta;
        }
        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        public static Vector3 operator /(Vector3 _a, float _d) => new Vector3(_a.x / _d, _a.y / _d, _a.z / _d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    [Serializable]
    public partial struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion _q) => new Quaternion(-_q.x, -_q.y, -_q.z, _q.w);
        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(float _x, float _y, float _z) => Axis(0, 1, 0, _y) * Axis(1, 0, 0, _x) * Axis(0, 0, 1, _z);
        static Quaternion Axis(float _x, float _y, float _z, float _deg)
        {
            float s = Mathf.Sin(_deg * Mathf.Deg2Rad / 2);
            return new Quaternion(_x * s, _y * s, _z * s, Mathf.Cos(_deg * Mathf.Deg2Rad / 2));
        }

        public Vector3 eulerAngles
        {
            get
            {
                float sx = -2 * (y * z - w * x);
                if (Math.Abs(sx) > 0.99999f)
                    return new Vector3(Deg(Math.Sign(sx) * Math.PI / 2), Deg(Math.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z))), 0);
                return new Vector3(Deg(Math.Asin(sx)), Deg(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                    Deg(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
            }
        }
        static float Deg(double _rad) => (float)((_rad * 180 / Math.PI + 360) % 360);

        public static Quaternion operator *(Quaternion _a, Quaternion _b) => new Quaternion(
            _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
            _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
            _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
            _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
    }

    [Serializable]
    public partial struct Color
    {
        public float r, g, b, a;
        public Color(float _r, float _g, float _b, float _a = 1) { r = _r; g = _g; b = _b; a = _a; }
        public static Color white => new Color(1, 1, 1);
    }

    public static partial class Mathf
    {
        public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
        public static float Abs(float _f) => Math.Abs(_f);
        public static float Min(float _a, float _b) => Math.Min(_a, _b);
        public static float Max(float _a, float _b) => Math.Max(_a, _b);
        public static float Clamp(float _v, float _min, float _max) => _v < _min ? _min : _v > _max ? _max : _v;
        public static float Clamp01(float _v) => Clamp(_v, 0, 1);
        public static float Lerp(float _a, float _b, float _t) => _a + (_b - _a) * Clamp01(_t);
        public static float Sin(float _f) => (float)Math.Sin(_f);
        public static float Cos(float _f) => (float)Math.Cos(_f);
        public static float Atan2(float _y, float _x) => (float)Math.Atan2(_y, _x);
        public static int RoundToInt(float _f) => (int)Math.Round(_f);
    }
}

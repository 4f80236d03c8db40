// A plain stand-in for the Unity engine (see README.md): its vectors, rotations and colours.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public static readonly Vector3 zero = new Vector3(0, 0, 0);
    public static readonly Vector3 forward = new Vector3(0, 0, 1);

    public Vector3(float x, float y, float z = 0)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public void Normalize()
    {
        float length = magnitude;
        this = length > 1e-5f ? this * (1 / length) : zero;
    }

    public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
    {
        float length = vector.magnitude;
        return length > maxLength ? vector * (maxLength / length) : vector;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    //degrees about z, then x, then y, as Unity applies them
    public static Quaternion Euler(float x, float y, float z) => About(y, new Vector3(0, 1, 0)) * About(x, new Vector3(1, 0, 0)) * About(z, new Vector3(0, 0, 1));

    static Quaternion About(float degrees, Vector3 axis)
    {
        double half = degrees * Math.PI / 360;
        Vector3 v = axis * (float)Math.Sin(half);
        return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    //v + 2w(u × v) + 2u × (u × v), u the quaternion's vector part
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        Vector3 t = Cross(u, v) * 2;
        return v + t * q.w + Cross(u, t);
    }

    static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color Lerp(Color a, Color b, float t)
    {
        t = Mathf.Clamp(t, 0, 1);
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

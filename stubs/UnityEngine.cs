// A stand-in for the Unity engine: the math the plugin and the game's stand-in use, objects with their
// components, and a frame loop that the host drives through Time.deltaTime and SendMessage("Update").
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static Vector2 zero => new(0f, 0f);
    public readonly float sqrMagnitude => x * x + y * y;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

/// <summary>
/// Euler angles are in degrees and turn about Z, then X, then Y, as the engine's do.
/// </summary>
public struct Quaternion(float x, float y, float z, float w)
{
    public float x = x, y = y, z = z, w = w;
    public static Quaternion identity => new(0f, 0f, 0f, 1f);

    public static Quaternion Euler(float x, float y, float z)
    {
        (float sx, float cx) = MathF.SinCos(x * Mathf.Deg2Rad / 2f);
        (float sy, float cy) = MathF.SinCos(y * Mathf.Deg2Rad / 2f);
        (float sz, float cz) = MathF.SinCos(z * Mathf.Deg2Rad / 2f);
        return new Quaternion(0f, sy, 0f, cy) * new Quaternion(sx, 0f, 0f, cx) * new Quaternion(0f, 0f, sz, cz);
    }

    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    // Each angle is read off the rotation matrix and given in [0, 360).
    public readonly Vector3 eulerAngles => new(
        Positive(MathF.Asin(Math.Clamp(-2f * (y * z - w * x), -1f, 1f))),
        Positive(MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y))),
        Positive(MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));

    static float Positive(float radians) => (radians * Mathf.Rad2Deg + 360f) % 360f;
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
    public static float Min(float a, float b) => MathF.Min(a, b);
    public static float Max(float a, float b) => MathF.Max(a, b);
    public static float Abs(float f) => MathF.Abs(f);
    public static float Exp(float f) => MathF.Exp(f);
    public static float Clamp(float f, float min, float max) => Math.Clamp(f, min, max);

    /// <summary>
    /// The shortest turn from current to target, in (-180, 180].
    /// </summary>
    public static float DeltaAngle(float current, float target)
    {
        float d = ((target - current) % 360f + 360f) % 360f;
        return d > 180f ? d - 360f : d;
    }
}

public static class Time
{
    public static float deltaTime;
}

public enum HideFlags { HideAndDontSave }

public class Transform
{
    public Quaternion rotation = Quaternion.identity;
    public Vector3 eulerAngles => rotation.eulerAngles;
}

public class GameObject(string name)
{
    public string name = name;
    public HideFlags hideFlags;
    public readonly Transform transform = new();
    readonly List<Component> components = [];

    /// <summary>
    /// As in the engine, the new component's Awake runs before this returns.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T c = new() { gameObject = this };
        components.Add(c);
        Call(c, "Awake");
        return c;
    }

    public T GetComponent<T>() => components.Find(c => c is T) is T c ? c : default;

    /// <summary>
    /// Calls the named method on every component that has one; the host sends "Update" once a frame.
    /// </summary>
    public void SendMessage(string method) => components.ForEach(c => Call(c, method));

    static void Call(Component c, string method)
        => c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
}

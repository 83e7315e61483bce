// A plain stand-in for the Unity engine, which is not rebuilt: the members that src/ calls, and AddComponent for the
// host. Nothing is drawn: sprites, canvases and sounds are plain data.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    public string name;

    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

    /// <summary>
    /// Removes the object from the scene list at once, unlike Unity, which destroys it only after
    /// the current frame's update loop.
    /// </summary>
    public static void Destroy(GameObject target) => GameObject.scene.Remove(target);

    /// <summary>
    /// Copies each component shallowly and ignores rotation and parent, unlike Unity, which copies
    /// the whole hierarchy and parents the copy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
    {
        GameObject copy = new GameObject(original.name) { transform = { position = position } };
        foreach (Component component in original.components)
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return copy;
    }
}

public class GameObject : Object
{
    public static List<GameObject> scene = new();
    public List<Component> components = new();
    public Transform transform = new();
    public bool activeSelf = true;
    public bool kept;

    public GameObject(string name)
    {
        this.name = name;
        scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() where T : Component => components.Find(component => component is T) as T;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Transform
{
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;
}

public class MonoBehaviour : Component
{
}

public class Camera : Component
{
    // 60 pixels a unit; pixel (400, 300) is the camera's position.
    public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3((position.x - 400) / 60 + transform.position.x, (position.y - 300) / 60 + transform.position.y);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class ConstantForce2D : Component
{
    public Vector2 force;
}

public class Collider2D : Component
{
}

public class EdgeCollider2D : Collider2D
{
    /// <summary>
    /// The points are ignored here; in Unity they set the collider's edges.
    /// </summary>
    public void SetPoints(List<Vector2> points)
    {
    }
}

public class Collision2D
{
    public Collider2D collider;
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public Color color;
}

public class LineRenderer : Component
{
    Vector3[] positions = [];

    public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }

    public void SetPosition(int index, Vector3 position) => positions[index] = position;

    public Vector3 GetPosition(int index) => positions[index];
}

public class Canvas : Component
{
    public bool enabled = true;
}

public class AudioSource : Component
{
    public void Play() => Console.WriteLine("play " + gameObject.name);
}

public record struct Color(float r, float g, float b);

public struct Quaternion
{
    public static Quaternion identity;
}

public record struct Vector2(float x, float y)
{
    public static Vector2 zero;

    public float magnitude => MathF.Sqrt(x * x + y * y);

    /// <summary>
    /// A zero vector gives NaN here, unlike Unity, which gives a zero vector.
    /// </summary>
    public Vector2 normalized => this * (1 / magnitude);

    public static float Distance(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y).magnitude;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public record struct Vector3(float x, float y, float z = 0)
{
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public static class Mathf
{
    public const float PI = MathF.PI;

    // As in the engine, t is clamped to [0, 1].
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);

    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

    public static float Abs(float f) => Math.Abs(f);

    public static float Cos(float f) => MathF.Cos(f);

    public static float Sin(float f) => MathF.Sin(f);
}

public static class Random
{
    static System.Random random = new();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Resources
{
    public static Dictionary<string, Object> files = new();

    /// <summary>
    /// A missing path throws here, unlike Unity, which returns null.
    /// </summary>
    public static Object Load(string path) => files[path];
}

public static class Input
{
    public static Vector3 mousePosition;
    // The one button down this frame, or null.
    public static string buttonDown;

    public static bool GetButtonDown(string buttonName) => buttonName == buttonDown;
}

public static class Time
{
    public static float realtimeSinceStartup;
}

public static class Application
{
    public static bool quitting;

    public static void Quit() => quitting = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

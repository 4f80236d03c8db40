// A plain stand-in for the Unity engine (see README.md): only the members that src/ and the host's side call,
// doing what Unity does for them, plainly. No renderer, sound or physics: the host's side sends their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    //a destroyed object equals null, as in Unity
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    //the object goes at the end of the frame
    public static void Destroy(Object obj) => PlayerLoop.doomed.Add(obj);

    //a copy of the object, with copies of its components and their fields, put into the scene
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
        copy.components.Clear();
        foreach (Component component in original.components)
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform = copy.GetComponent<Transform>();
        copy.transform.position = position;
        copy.transform.localRotation = rotation;
        return copy;
    }

    public static T[] FindObjectsOfType<T>() where T : Component => GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public bool activeSelf { get; internal set; } = true;
    public Transform transform { get; internal set; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    //an object kept out of the scene, for Instantiate to copy
    public static GameObject CreatePrefab(string name)
    {
        var prefab = new GameObject(name);
        all.Remove(prefab);
        return prefab;
    }

    public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeSelf && g.name == name);

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    //sends OnEnable or OnDisable; a deactivated object's coroutines stop
    public void SetActive(bool value)
    {
        if (activeSelf == value)
        {
            return;
        }
        activeSelf = value;
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
        {
            if (value)
            {
                behaviour.awake = true;
                behaviour.Call("OnEnable");
            }
            else if (behaviour.awake)
            {
                behaviour.Call("OnDisable");
                PlayerLoop.routines.RemoveAll(r => r.owner == behaviour);
            }
        }
    }

    //calls the method of that name on the object's behaviours, with the value if it takes one
    public void SendMessage(string methodName, object value = null)
    {
        if (activeSelf)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    internal void Teardown()
    {
        SetActive(false);
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.awake))
        {
            behaviour.Call("OnDestroy");
        }
        all.Remove(this);
        destroyed = true;
        components.ForEach(c => c.destroyed = true);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public new string name => gameObject.name;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awake;
    internal bool started;

    //runs the routine to its first yield now, and on from the player loop
    public void StartCoroutine(IEnumerator routine)
    {
        var running = new PlayerLoop.Routine { owner = this, steps = routine };
        PlayerLoop.routines.Add(running);
        running.Step();
    }

    internal void Call(string methodName, object value = null)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

    public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

    public Vector3 TransformVector(Vector3 vector) => localRotation * new Vector3(vector.x * localScale.x, vector.y * localScale.y, vector.z * localScale.z);
}

public class WaitForSeconds
{
    public readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

//Unity's player loop, run by the host's side
public static class PlayerLoop
{
    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public int frame;
        public float time;

        //runs to the next yield: null waits a frame, WaitForSeconds its seconds of game time
        public void Step()
        {
            if (!steps.MoveNext())
            {
                routines.Remove(this);
                return;
            }
            frame = Time.frameCount;
            time = steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    internal static readonly List<Routine> routines = new List<Routine>();
    internal static readonly List<Object> doomed = new List<Object>();

    //OnEnable and Start for new behaviours, Update, coroutines, then what was destroyed goes and one-frame input clears
    public static void Frame()
    {
        Time.frameCount++;
        Time.time += Time.deltaTime;
        List<MonoBehaviour> behaviours = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awake && b.gameObject.activeSelf))
        {
            behaviour.awake = true;
            behaviour.Call("OnEnable");
        }
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.gameObject.activeSelf))
        {
            behaviour.started = true;
            behaviour.Call("Start");
        }
        foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.gameObject.activeSelf))
        {
            behaviour.Call("Update");
        }
        foreach (Routine routine in routines.Where(r => r.frame < Time.frameCount && r.time <= Time.time).ToList())
        {
            if (routines.Contains(routine))
            {
                routine.Step();
            }
        }
        while (doomed.Count > 0)
        {
            Object obj = doomed[0];
            doomed.RemoveAt(0);
            if (obj is GameObject gameObject && !obj.destroyed)
            {
                gameObject.Teardown();
            }
            obj.destroyed = true;
        }
        Input.keysDown.Clear();
        Input.mouseDown = false;
    }

    //frames for the given seconds of game time, at least one, or until Application.Quit
    public static void Run(float seconds)
    {
        Application.quitRequested = false;
        float end = Time.time + seconds;
        do
        {
            Frame();
        }
        while (Time.time < end && !Application.quitRequested);
    }
}

public static class Time
{
    public static float time;
    public static float deltaTime = 1f / 64;     //so that game time adds up exactly
    internal static int frameCount;
}

//set by the host's side; keysDown and mouseDown last one frame
public static class Input
{
    public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    internal static bool mouseDown;
    public static Vector3 mousePosition;
    static GameObject pressed;

    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

    public static bool GetKey(KeyCode key) => keysHeld.Contains(key) || keysDown.Contains(key);

    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

    //the left button goes down over the target (or nothing), which gets OnMouseDown only while its collider is enabled
    public static void PressMouse(GameObject target)
    {
        mouseDown = true;
        pressed = target?.GetComponent<Collider>()?.enabled == true ? target : null;
        pressed?.SendMessage("OnMouseDown");
    }

    public static void ReleaseMouse()
    {
        pressed?.SendMessage("OnMouseUp");
        pressed = null;
    }
}

public static class Application
{
    public static bool quitRequested;

    public static void Quit() => quitRequested = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    //max included
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * random.Next(0x1000001) / 0x1000000;

    //max excluded
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);

    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
}

public static class Screen
{
    public static int width = 1920;
    public static int height = 1080;
}

public static class Cursor
{
    public static CursorLockMode lockState;
}

public enum CursorLockMode { None, Locked }

public enum KeyCode { Return, Escape, Space, R, T }

public enum ForceMode { Impulse }

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public static readonly Vector3 zero = new Vector3(0, 0, 0);

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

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

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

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

    public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color Lerp(Color a, Color b, float t)
    {
        t = Mathf.Clamp(t, 0, 1);
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

public class AudioClip : Object
{
}

public class Sprite : Object
{
}

public class Material : Object
{
    public Color color = new Color(1, 1, 1);
}

//no sound device: what it played, and how loud, is kept in played
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool mute;
    public bool isPlaying { get; private set; }
    public readonly List<(AudioClip clip, float volume)> played = new List<(AudioClip, float)>();

    public void Play()
    {
        isPlaying = true;
        played.Add((clip, 1));
    }

    public void Stop() => isPlaying = false;

    public void PlayOneShot(AudioClip clip, float volumeScale = 1)
    {
        played.Add((clip, volumeScale));
    }
}

//no animation clips: the state played is kept, and the host's side sends the clips' events
public class Animator : Behaviour
{
    public string state;

    public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
}

public class Renderer : Behaviour
{
    Material own;

    //the renderer's own material, made on first use
    public Material material => own ??= new Material();
}

public class SpriteRenderer : Renderer
{
    public Color color = new Color(1, 1, 1);
    public Sprite sprite;
}

public class Collider : Behaviour
{
    public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
}

public class BoxCollider2D : Collider
{
}

//moves by the motion it is given, a flat floor at y 0 standing for the ground
public class CharacterController : Collider
{
    public void Move(Vector3 motion)
    {
        Vector3 position = transform.position + motion;
        transform.position = new Vector3(position.x, Math.Max(position.y, 0), position.z);
    }
}

//no solver: an impulse adds force / mass (1) to the velocity, and nothing moves the body by it
public class Rigidbody : Component
{
    public Vector3 velocity;

    public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => velocity += force;
}

public class Rigidbody2D : Component
{
    public float drag;
}

//what the host's side sends with a collision or a controller's hit
public class Collision
{
    public GameObject gameObject;
}

public class Collision2D
{
    public GameObject gameObject;
}

public class ControllerColliderHit
{
    public Collider collider;
    public GameObject gameObject => collider.gameObject;
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;

    public static Camera main => GameObject.all.FirstOrDefault(g => g.tag == "MainCamera")?.GetComponent<Camera>();

    //orthographic: the screen spans twice orthographicSize in height, centred on the camera
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float height = orthographicSize;
        float width = height * Screen.width / Screen.height;
        Vector3 centre = transform.position;
        return new Vector3(centre.x + (position.x / Screen.width * 2 - 1) * width, centre.y + (position.y / Screen.height * 2 - 1) * height, centre.z + position.z);
    }
}

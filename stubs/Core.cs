// A plain stand-in for the Unity engine (see README.md): objects, components, messages, coroutines and
// the player loop, with only the members that src/ and the host's side call.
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

    public static T[] FindObjectsOfType<T>() where T : Component
    {
        return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
    }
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

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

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

//the host's side of Unity's player loop, run on the active scene
public static class PlayerLoop
{
    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public int frame;
        public float time;

        //runs to the next yield: null waits for the next frame, WaitForSeconds for its seconds of game time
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

    //one frame: OnEnable and Start for new behaviours, Update, coroutines, what was destroyed, then the one-frame input cleared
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
    public static float deltaTime = 1f / 64;     //a power of two, so game time adds up exactly
    public static int frameCount;
}

//set by the host's side; keysDown and mouseDown last one frame
public static class Input
{
    public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static bool mouseDown;
    public static Vector3 mousePosition;
    static GameObject pressed;

    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

    public static bool GetKey(KeyCode key) => keysHeld.Contains(key) || keysDown.Contains(key);

    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

    //the left button goes down over the target, or over nothing: the target gets OnMouseDown only while its collider is enabled
    public static void PressMouse(GameObject target)
    {
        mouseDown = true;
        bool hit = target != null && (target.GetComponent<Collider>()?.enabled == true || target.GetComponent<BoxCollider2D>()?.enabled == true);
        pressed = hit ? target : null;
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
    public HeaderAttribute(string header)
    {
    }
}

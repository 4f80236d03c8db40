// A plain stand-in for the Unity engine (see README.md): its components, with no renderer, sound device or
// physics solver behind them. What those would send, the host's side sends as messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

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

public class BoxCollider2D : Behaviour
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

//no solver: an impulse changes the velocity, and nothing moves the body by it
public class Rigidbody : Component
{
    public float mass = 1;
    public Vector3 velocity;

    public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => velocity += force * (1 / mass);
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

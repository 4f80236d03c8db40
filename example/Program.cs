/*
 * Plays each scene in turn as a player would, and prints what it observes at each step. Load tears
 * down the current scene, builds the named one and runs one frame. Keys, axes and mouse presses
 * are then set on Input, and frames are run so the behaviours read them. Physics, trigger and
 * animation callbacks are delivered by SendMessage. Scenes.Register must run before the first
 * Load, because LoadScene looks up each builder by name. Input, game time and EventSystem.current
 * are shared statics, so every step starts from whatever the earlier frames left behind.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

//plays each scene as a player would, sending what physics and the animator would
public static class Program
{
    public static void Main()
    {
        // Without this, the first LoadScene indexes an empty builders dictionary and throws
        // KeyNotFoundException.
        Scenes.Register();

        Load("Gallery");
        // Kept so that, after R, a fresh Find can be compared with it: a torn-down object equals
        // null under the engine's ==, so the comparison is true only when Find returns a
        // different, live player.
        GameObject player = GameObject.Find("Player");
        Show("cursor " + Cursor.lockState + ", ambience playing " + Get<AudioSource>("Ambience").isPlaying);
        // At 1/64 s per frame, 0.25 s is exactly 16 frames, each reading the axis as 0.5625; Hold
        // sets it back to 0 afterwards.
        Hold("Mouse X", 0.5625f, 0.25f);
        // One second is 64 frames of the Vertical axis at 1.
        Hold("Vertical", 1, 1);
        Show("turned, walked 1 s: at " + player.transform.position + " facing " + Facing(player.transform));
        Hold("Mouse Y", 1, 0.25f);
        Show("looked up: camera facing " + Facing(player.GetComponent<Player>().fpsCamera));
        Press(KeyCode.T);
        Show("T: back at " + player.transform.position);
        GameObject screen = GameObject.Find("Video Screen");
        // Enter and then exit are sent with the player's collider as the argument, and four
        // seconds (256 frames) run after each before the title colour and the mute flag are read.
        foreach (string message in new[] { "OnTriggerEnter", "OnTriggerExit" })
        {
            screen.SendMessage(message, player.GetComponent<Collider>());
            PlayerLoop.Run(4);
            Show(message + ": video title " + screen.GetComponent<ShowVideoTitle>().videoTitle.color + ", muted " + screen.GetComponent<VideoPlayer>().GetDirectAudioMute(0));
        }
        ClickToRotate projector = Get<ClickToRotate>("Projector");
        // The press lands over the projector, whose Body collider makes it eligible for
        // OnMouseDown. The first frame sees the button go down at (100, 100), and the second sees
        // the mouse at (500, 300). mouseDown clears after the first frame, but the pressed object
        // stays until ReleaseMouse sends OnMouseUp.
        Input.mousePosition = new Vector3(100, 100);
        Input.PressMouse(projector.gameObject);
        PlayerLoop.Frame();
        Input.mousePosition = new Vector3(500, 300);
        PlayerLoop.Frame();
        Input.ReleaseMouse();
        Show("dragged the projector: facing " + Facing(projector.transform) + ", played " + Played(projector.projectorOn) + " then " + Played(projector.projectorOff));
        // Each Click presses and releases over the plinth and then runs one frame, four times
        // against the three objects Scenes gives it.
        for (int i = 0; i < 4; i++)
        {
            Click(GameObject.Find("Plinth"));
            Show("clicked the plinth: " + Get<SelectObject>("Plinth").currentObject.name);
        }
        Press(KeyCode.R);
        Show("R: new player " + (GameObject.Find("Player") != player));
        // keysHeld, unlike keysDown, survives the end of each frame, so GetKey sees Escape in
        // every one. Run stops early once Application.Quit sets quitRequested.
        Input.keysHeld.Add(KeyCode.Escape);
        PlayerLoop.Run(10);
        // Cleared so later scenes don't start with Escape held.
        Input.keysHeld.Clear();
        // Run resets quitRequested only on entry, so this still reflects the run just made.
        Show("Escape held: quit " + Application.quitRequested);

        Load("BallPit");
        player = GameObject.Find("Player");
        GameObject ball = GameObject.Find("Ball 1");
        // First pass: the player hits Ball 1, and Ball 1 hits Ball 2 (the ternary keeps the ball
        // from colliding with itself). Second pass: the player hits the wall, and so does Ball 1.
        foreach (string other in new[] { "Ball 1", "Wall" })
        {
            player.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = Get<Collider>(other) });
            ball.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find(other == "Wall" ? other : "Ball 2") });
        }
        // Rigidbody.AddForceAtPosition adds each force straight to velocity and nothing moves the
        // ball, so the velocity printed is the sum of the pushes.
        Show("player hit Ball 1 and the wall: ball velocity " + ball.GetComponent<Rigidbody>().velocity + ", played " + Played(player.GetComponent<AudioSource>()) + "; Ball 1 hit Ball 2 and the wall: played " + Played(ball.GetComponent<AudioSource>()));
        PitCollision goal = Get<PitCollision>("Pit");
        // Ball 1 to Ball 10 match the names BallPit gives; each ball's Body collider is the
        // argument.
        for (int i = 1; i <= 10; i++)
        {
            Send("Pit", "OnTriggerExit", Get<Collider>("Ball " + i));
        }
        Show("ten balls left the pit: success " + goal.messageSuccess.activeSelf);
        // Six seconds is 384 frames.
        PlayerLoop.Run(6);
        // The player's CharacterController is a Collider subclass, so GetComponent<Collider> finds
        // it.
        Send("Pit", "OnTriggerExit", player.GetComponent<Collider>());
        Show("6 s later: success " + goal.messageSuccess.activeSelf + "; player left: warning " + goal.messageWarning.activeSelf);
        Send("Out Of Bounds", "OnTriggerEnter", ball.GetComponent<Collider>());
        Show("now at " + ball.transform.position);

        Load("Shapes");
        ChangeSpawner change = Get<ChangeSpawner>("Spawner Control");
        for (int i = 0; i < 2; i++)
        {
            // 2.5 s is 160 frames. Single throws unless exactly one spawner is active.
            PlayerLoop.Run(2.5f);
            Show("active spawner " + change.spawners.Single(s => s.activeSelf).name + ", background " + Get<SpriteRenderer>("Background").sprite.name + ", music muted " + string.Join("/", change.spawners.Select(s => s.GetComponent<AudioSource>().mute)));
            // A null target still sets mouseDown for the frame, so Update sees GetMouseButtonDown,
            // but no object receives OnMouseDown. Each Click runs its own frame, so the two clicks
            // land 1/64 s apart.
            Click(null);
            Click(null);
            Show("clicked twice: ban icon " + change.iconBan.gameObject.activeSelf);
        }
        // Only objects in the scene list are searched, and prefabs are kept out of it, so this
        // returns spawned clones, not the prefabs.
        RandomiseObject[] shapes = UnityEngine.Object.FindObjectsOfType<RandomiseObject>();
        foreach (RandomiseObject shape in shapes)
        {
            Show(shape.name + " at " + shape.transform.position + " scale " + shape.transform.localScale + " drag " + shape.GetComponent<Rigidbody2D>().drag + " colour " + shape.GetComponent<Renderer>().material.color);
        }
        // Captured now because the shape may be gone later. It equals null afterwards only if
        // something passed it to Destroy, since tearing down an object marks just its components
        // as destroyed.
        Material material = shapes[0].GetComponent<Renderer>().material;
        shapes[0].gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = GameObject.Find("Ground") });
        PlayerLoop.Run(1);
        Show("a shape landed, 1 s later: colour " + material.color);
        PlayerLoop.Run(1);
        // Throws IndexOutOfRange if no shape had spawned.
        Show("2 s later: gone " + (shapes[0] == null && material == null));

        Load("Ripples");
        GameObject dot = GameObject.Find("Dot");
        GameObject ripples = GameObject.Find("Ripples");
        for (int i = 0; i < 2; i++)
        {
            // The dot's BoxCollider2D is a Collider, so the click delivers OnMouseDown while it
            // stays enabled.
            Click(dot);
            Show("clicked the dot: ripples at " + ripples.transform.position + ", animation " + ripples.GetComponent<Animator>().state + ", played " + Played(ripples.GetComponent<AudioSource>()) + ", dot shown " + dot.GetComponent<Renderer>().enabled);
            PlayerLoop.Run(3);
        }
        // Animator keeps only a state name, so the clip event that ends the animation is sent by
        // hand to the ripples' behaviours.
        ripples.SendMessage("CallChangePosition");
        PlayerLoop.Run(3);
        Show("animation ended, 3 s later: dot " + dot.GetComponent<Renderer>().enabled + " at " + dot.transform.position);

        Load("Memory");
        InitialiseNotes game = Get<InitialiseNotes>("Memory Game");
        Show("notes " + game.notes[0].GetComponent<SpriteRenderer>().color + ", buttons on " + game.notes[0].GetComponent<Button>().interactable);
        Press(KeyCode.Space);
        foreach (GameObject note in game.notes)
        {
            Show("Space: " + note.name + " lit " + note.GetComponent<SpriteRenderer>().color + ", played " + Played(note.GetComponent<AudioSource>()));
            // 1.5 s (96 frames) between reads of successive notes.
            PlayerLoop.Run(1.5f);
        }
        Press(KeyCode.Return);
        Press(KeyCode.Return);
        Show("Enter twice: buttons on " + game.notes[0].GetComponent<Button>().interactable);
        PlayerLoop.Run(2);
        Press(KeyCode.R);
        // Button.Click does nothing unless the note is interactable and active; otherwise it
        // selects the note before calling the handler. EventSystem.current outlives scene loads,
        // so the null check depends on every click made so far.
        game.notes[3].GetComponent<Button>().Click();
        Show("clicked G: selection cleared " + (EventSystem.current.currentSelectedGameObject == null));

        Load("Playback");
        TrackNotes tracker = Get<TrackNotes>("Note Tracker");
        PlayerLoop.Run(6);
        Show("instructions after 6 s: " + tracker.instructions.color);
        // With the names C D E G A, indices 2 0 4 4 1 3 click E C A A D G.
        foreach (int i in new[] { 2, 0, 4, 4, 1, 3 })
        {
            tracker.notes[i].GetComponent<Button>().Click();
        }
        // wait holds the seconds elapsed when each line prints: 0, 1.5, 2.5 … 6.5, seven lines
        // over 7.5 s of play. The first gap is 1.5 s and each later gap is 1 s.
        for (float wait = 0; wait < 7; wait = wait == 0 ? 1.5f : wait + 1)
        {
            // played.Count counts both Play and PlayOneShot calls on each note's source.
            Show((wait == 0 ? "clicked E C A A D G" : "playing back") + ": plays " + string.Join(" ", tracker.notes.Select(n => n.name + "×" + n.GetComponent<AudioSource>().played.Count)) + ", buttons on " + tracker.notes[3].GetComponent<Button>().interactable);
            PlayerLoop.Run(wait == 0 ? 1.5f : 1);
        }
    }

    //the host's side: load a scene and run its first frame, hold an axis, press a key, click
    public static void Load(string scene)
    {
        // LoadScene tears down every object in the scene list before building. The single frame
        // then runs OnEnable and Start, so fields set there are in place before anything is read.
        Console.WriteLine("== " + scene);
        SceneManager.LoadScene(scene);
        PlayerLoop.Frame();
    }

    public static void Hold(string axis, float value, float seconds)
    {
        // GetAxis returns 0 for an axis never set, so resetting to 0 matches the untouched state.
        Input.axes[axis] = value;
        PlayerLoop.Run(seconds);
        Input.axes[axis] = 0;
    }

    public static void Press(KeyCode key)
    {
        // Frame clears keysDown when it ends, so GetKeyDown and GetKey see the key in this one
        // frame only.
        Input.keysDown.Add(key);
        PlayerLoop.Frame();
    }

    public static void Click(GameObject target)
    {
        // Press and release both happen before the frame, so OnMouseDown and OnMouseUp are sent at
        // once, and Update sees only the mouse-down flag.
        Input.PressMouse(target);
        Input.ReleaseMouse();
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Throws NullReferenceException when no active object has the name; a missing component gives
    /// default.
    /// </summary>
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static void Send(string target, string message, object value = null) => GameObject.Find(target).SendMessage(message, value);

    static void Show(string state) => Console.WriteLine("   " + state);

    /// <summary>
    /// Applies local scale, then local rotation, to (0, 0, 1). For example, after Rotate(0, 90, 0)
    /// the result is (1.00, 0.00, 0.00).
    /// </summary>
    static string Facing(Transform transform) => transform.TransformVector(new Vector3(0, 0, 1)).ToString();

    /// <summary>
    /// A volume of 1 is left out, so a source that played "a" and then "b" at 0.5 reads "a + b at
    /// 0.5".
    /// </summary>
    static string Played(AudioSource source) => string.Join(" + ", source.played.Select(p => p.clip.name + (p.volume == 1 ? "" : " at " + p.volume)));
}

/*
 * Builds every scene from nothing in code, each builder registered under its own method name so
 * SceneManager.LoadScene can call it by scene name. Builders create objects, add components and
 * set the fields those components read. All of this happens before the first frame runs their
 * OnEnable and Start. Small helpers make the pieces several scenes share: the first-person player
 * and its reload keys, collider bodies, named audio clips, shape spawners around a prefab, and
 * clickable notes. Memory and Playback take their note names and colours from the same two tables,
 * matched by index.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

//each scene's objects, components and inspector fields, built in code
public static class Scenes
{
    /// <summary>
    /// Matched by index with noteColors, so note 2 is E with (1, 1, 0); the shapes also reuse
    /// noteColors.
    /// </summary>
    static readonly string[] noteNames = { "C", "D", "E", "G", "A" };
    static readonly Color[] noteColors = { new Color(1, 0, 0), new Color(1, 0.5f, 0), new Color(1, 1, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
    static readonly Color grey = new Color(0.5f, 0.5f, 0.5f);

    public static void Register()
    {
        foreach (Action build in new Action[] { Gallery, BallPit, Shapes, Ripples, Memory, Playback })
        {
            // The key is the method name, so a scene name passed to Load must match a builder's
            // name exactly. Registering again replaces the entry.
            SceneManager.builders[build.Method.Name] = build;
        }
    }

    public static void Gallery()
    {
        FirstPerson();
        GameObject screen = Body("Video Screen");
        // Track 0 starts muted; GetDirectAudioMute returns false for a track never set.
        screen.AddComponent<VideoPlayer>().SetDirectAudioMute(0, true);
        screen.AddComponent<MuteVideo>();
        ShowVideoTitle title = screen.AddComponent<ShowVideoTitle>();
        title.videoTitle = new GameObject("Video Title").AddComponent<TextMeshPro>();
        title.visibleColor = new Color(1, 1, 1);
        title.hiddenColor = new Color(1, 1, 1, 0);

        GameObject projector = Body("Projector");
        ClickToRotate rotate = projector.AddComponent<ClickToRotate>();
        // The projector carries two sources, and GetComponent<AudioSource> finds only the first,
        // so the rotator holds both directly.
        rotate.projectorOn = Sound(projector, "projector on");
        rotate.projectorOff = Sound(projector, "projector off");

        var ambience = new GameObject("Ambience");
        Sound(ambience, "gallery ambience");
        ambience.AddComponent<PlayAudioOnStart>();

        GameObject plinth = Body("Plinth");
        SelectObject select = plinth.AddComponent<SelectObject>();
        // Only the Statue stays active and is set as current, so the one object showing matches
        // currentObject. Deactivating before the first frame sends no OnDisable, because nothing
        // is awake yet.
        select.objectList = new[] { new GameObject("Vase"), new GameObject("Bust"), new GameObject("Statue") };
        select.objectList[0].SetActive(false);
        select.objectList[1].SetActive(false);
        select.currentObject = select.objectList[2];
    }

    public static void BallPit()
    {
        GameObject player = FirstPerson();
        PlayerBallPush push = player.AddComponent<PlayerBallPush>();
        push.forceMagnitude = 5;
        push.ballAudioSource = player.AddComponent<AudioSource>();
        // The clip sits on the pusher, not on the source, so it is played by reference rather than
        // as source.clip.
        push.ballHitClip = new AudioClip { name = "ball push" };

        for (int i = 1; i <= 10; i++)
        {
            GameObject ball = Body("Ball " + i);
            ball.tag = "Ball";
            // x = i - 5 lines the balls up from x -4 (Ball 1) to x 5 (Ball 10), at y 1 and z 5.
            ball.transform.position = new Vector3(i - 5, 1, 5);
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<AudioSource>();
            BallAudioManager sounds = ball.AddComponent<BallAudioManager>();
            sounds.ballHitAudio = new AudioClip { name = "ball on ball" };
            sounds.wallHitAudio = new AudioClip { name = "ball on wall" };
        }
        Body("Wall").tag = "Wall";

        PitCollision goal = Body("Pit").AddComponent<PitCollision>();
        // Both messages are created active, as every new GameObject is.
        goal.messageSuccess = new GameObject("Success Message");
        goal.messageWarning = new GameObject("Warning Message");

        Body("Out Of Bounds").AddComponent<ResetBall>();
    }

    public static void Shapes()
    {
        SpriteRenderer background = new GameObject("Background").AddComponent<SpriteRenderer>();
        background.sprite = new Sprite { name = "plain" };
        // The tag identifies the ground object a shape lands on.
        new GameObject("Ground") { tag = "Ground" }.AddComponent<BoxCollider2D>();

        ChangeSpawner change = new GameObject("Spawner Control").AddComponent<ChangeSpawner>();
        change.iconBan = new GameObject("Ban Icon").AddComponent<TextMeshProUGUI>();
        change.clickDelay = 2;
        // Circles may change colour and keep symmetric sizes; Rectangles keep one colour and may
        // be asymmetric. Both spawners share the background.
        change.spawners = new[] { Spawner("Circles", true, false, background), Spawner("Rectangles", false, true, background) };
    }

    public static void Ripples()
    {
        // Camera.main finds its camera by the MainCamera tag, so without the tag it returns null.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        var ripples = new GameObject("Ripples");
        var dot = new GameObject("Dot");
        dot.AddComponent<SpriteRenderer>();
        dot.AddComponent<BoxCollider2D>();
        // The dot's collider makes it clickable. The animator, tones and audio source live on the
        // Ripples object, which grow reaches through these fields.
        GrowRipples grow = dot.AddComponent<GrowRipples>();
        grow.anim = ripples.AddComponent<Animator>();
        grow.ripplesPosition = ripples.transform;
        grow.tones = new[] { "A", "C", "E" }.Select(n => new AudioClip { name = "tone " + n }).ToArray();
        grow.toneSource = ripples.AddComponent<AudioSource>();
        // This back-reference lets a message sent to the ripples reach the dot's script.
        ripples.AddComponent<AnimationManager>().growRipplesScript = grow;
    }

    public static void Memory()
    {
        InitialiseNotes game = new GameObject("Memory Game").AddComponent<InitialiseNotes>();
        // Each note's handler is PickNote bound to this game, so every button reports to the same
        // instance.
        game.notes = noteNames.Select(n => Note(n, game.PickNote)).ToArray();
        game.colors = noteColors;
        game.inactiveColor = grey;
    }

    public static void Playback()
    {
        TrackNotes game = new GameObject("Note Tracker").AddComponent<TrackNotes>();
        game.notes = noteNames.Select(n => Note(n, game.NoteClicked)).ToArray();
        game.noteColors = noteColors;
        game.inactiveColor = grey;
        game.instructions = new GameObject("Instructions").AddComponent<TextMeshProUGUI>();
    }

    //the player, its camera, and the keys to restart (R) or reset (T)
    static GameObject FirstPerson()
    {
        // CharacterController.Move keeps y at 0 or above, so starting at y 1 leaves room to fall
        // onto the floor.
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>();
        player.AddComponent<Player>().fpsCamera = new GameObject("FPS Camera").transform;
        // R and T reach the player through this field; resetPositonKey keeps the component's own
        // spelling.
        ReloadScene reload = new GameObject("Scene Control").AddComponent<ReloadScene>();
        reload.player = player;
        reload.restartKey = KeyCode.R;
        reload.resetPositonKey = KeyCode.T;
        return player;
    }

    //an object with a collider
    static GameObject Body(string name)
    {
        var body = new GameObject(name);
        // A plain enabled Collider is enough for PressMouse to deliver OnMouseDown and for
        // Get<Collider> to find it.
        body.AddComponent<Collider>();
        return body;
    }

    static AudioSource Sound(GameObject owner, string clip)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip };
        return source;
    }

    //a spawner with its music, its gradient and its shape, a prefab
    static GameObject Spawner(string name, bool canChangeColor, bool isAsymmetrical, SpriteRenderer background)
    {
        // TrimEnd gives "Circle" and "Rectangle". CreatePrefab keeps the prefab out of the scene
        // list, so it gets no frames and is not found by Find. Each copy it spawns is named like
        // "Circle(Clone)".
        GameObject shape = GameObject.CreatePrefab(name.TrimEnd('s'));
        shape.AddComponent<SpriteRenderer>();
        shape.AddComponent<Rigidbody2D>();
        shape.AddComponent<BoxCollider2D>();
        RandomiseObject look = shape.AddComponent<RandomiseObject>();
        // Drag is drawn between 0.5 and 2; Random.Range includes both ends.
        look.dragMin = 0.5f;
        look.dragMax = 2;
        look.canChangeColor = canChangeColor;
        look.objectColors = noteColors;
        shape.AddComponent<FadeObject>().fadeSpeed = 0.5f;

        var spawner = new GameObject(name);
        ObjectSpawner spawn = spawner.AddComponent<ObjectSpawner>();
        spawn.objectToSpawn = shape;
        spawn.spawnTime = 1;
        spawn.sizeMin = 0.5f;
        spawn.sizeMax = 1.5f;
        spawn.isAsymmetrical = isAsymmetrical;
        spawn.positionMin = -8;
        spawn.positionMax = 8;
        spawn.backgroundObject = background;
        // Named after the spawner, such as "Circles gradient", so the background's sprite name
        // shows which spawner set it.
        spawn.backgroundGradient = new Sprite { name = name + " gradient" };
        // One music source per spawner; Shapes prints its mute flag for each spawner.
        spawn.audioSources = new[] { Sound(spawner, name + " music") };
        return spawner;
    }

    //a note: its sprite, its sound and its button
    static GameObject Note(string name, Action onClick)
    {
        var note = new GameObject(name);
        note.AddComponent<SpriteRenderer>();
        Sound(note, "note " + name);
        // The assignment replaces any earlier handler, so each note calls exactly the one it is
        // given.
        note.AddComponent<Button>().onClick = onClick;
        return note;
    }
}

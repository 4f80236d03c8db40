using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

//loads each scene and plays it through the player loop, sending what the player, physics and the animator would
public static class Program
{
    public static void Main()
    {
        Scenes.Register();

        Load("Gallery");
        GameObject player = GameObject.Find("Player");
        Show("cursor " + Cursor.lockState + ", ambience played: " + Played(GameObject.Find("Ambience")));
        Hold("Vertical", 1, 1);
        Show("walked 1 s: player at " + player.transform.position);
        Hold("Mouse X", 0.5625f, 0.25f);
        Hold("Vertical", 1, 0.5f);
        Show("turned, walked 0.5 s: player at " + player.transform.position + " facing " + Facing(player.transform));
        Hold("Mouse Y", 1, 0.25f);
        Show("looked up: camera facing " + Facing(player.GetComponent<Player>().fpsCamera) + " (pitch stops at 55°)");
        Press(KeyCode.T);
        Show("T: player back at " + player.transform.position);

        GameObject screen = GameObject.Find("Video Screen");
        VideoPlayer video = screen.GetComponent<VideoPlayer>();
        foreach (string message in new[] { "OnTriggerEnter", "OnTriggerExit" })
        {
            screen.SendMessage(message, player.GetComponent<Collider>());
            PlayerLoop.Run(4);
            Show(message + " on the video screen: title " + screen.GetComponent<ShowVideoTitle>().videoTitle.color + ", sound muted " + video.GetDirectAudioMute(0));
        }

        GameObject projector = GameObject.Find("Projector");
        Input.mousePosition = new Vector3(100, 100);
        Input.PressMouse(projector);
        PlayerLoop.Frame();
        Input.mousePosition = new Vector3(500, 300);
        PlayerLoop.Frame();
        Input.ReleaseMouse();
        Show("dragged the projector by (400, 200): facing " + Facing(projector.transform) + ", played " + Played(projector));

        GameObject plinth = GameObject.Find("Plinth");
        for (int i = 0; i < 4; i++)
        {
            Click(plinth);
            Show("clicked the plinth: showing " + plinth.GetComponent<SelectObject>().currentObject.name);
        }

        Press(KeyCode.R);
        Show("R: new player " + (GameObject.Find("Player") != player) + " at " + GameObject.Find("Player").transform.position);
        Input.keysHeld.Add(KeyCode.Escape);
        PlayerLoop.Run(10);
        Input.keysHeld.Clear();
        Show("Escape held: quit " + Application.quitRequested);

        Load("BallPit");
        player = GameObject.Find("Player");
        GameObject ball = GameObject.Find("Ball 1");
        GameObject wall = GameObject.Find("Wall");
        player.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = ball.GetComponent<Collider>() });
        player.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = wall.GetComponent<Collider>() });
        Show("player hit Ball 1 and the wall: ball velocity " + ball.GetComponent<Rigidbody>().velocity + ", played " + Played(player));
        foreach (GameObject other in new[] { GameObject.Find("Ball 2"), wall, player })
        {
            ball.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
        }
        Show("Ball 1 hit Ball 2, the wall and the player: played " + Played(ball));
        GameObject pit = GameObject.Find("Pit");
        PitCollision goal = pit.GetComponent<PitCollision>();
        for (int i = 1; i <= 10; i++)
        {
            pit.SendMessage("OnTriggerExit", GameObject.Find("Ball " + i).GetComponent<Collider>());
        }
        Show("ten balls left the pit: success shown " + goal.messageSuccess.activeSelf);
        PlayerLoop.Run(6);
        pit.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Show("6 s later: success shown " + goal.messageSuccess.activeSelf + "; player left the pit: warning shown " + goal.messageWarning.activeSelf);
        GameObject bounds = GameObject.Find("Out Of Bounds");
        bounds.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        bounds.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Show("Ball 1 and the player went out of bounds: ball at " + ball.transform.position + ", player at " + player.transform.position);

        Load("Shapes");
        ChangeSpawner change = GameObject.Find("Spawner Control").GetComponent<ChangeSpawner>();
        for (int i = 0; i < 2; i++)
        {
            PlayerLoop.Run(2.5f);
            Show("active spawner " + change.spawners.Single(s => s.activeSelf).name + ", background " + GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite.name + ", music muted " + string.Join("/", change.spawners.Select(s => s.GetComponent<AudioSource>().mute)));
            Click(null);
            Show("clicked: ban icon shown " + change.iconBan.gameObject.activeSelf);
            Click(null);
        }
        foreach (RandomiseObject shape in UnityEngine.Object.FindObjectsOfType<RandomiseObject>())
        {
            Show(shape.name + " at " + shape.transform.position + " scale " + shape.transform.localScale + " drag " + shape.GetComponent<Rigidbody2D>().drag.ToString("F2") + " colour " + shape.GetComponent<Renderer>().material.color);
        }
        GameObject landed = UnityEngine.Object.FindObjectsOfType<FadeObject>()[0].gameObject;
        Material material = landed.GetComponent<Renderer>().material;
        landed.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = GameObject.Find("Ground") });
        PlayerLoop.Run(1);
        Show("the first shape touched the ground, 1 s later: colour " + material.color);
        PlayerLoop.Run(1.1f);
        Show("2.1 s later: shape gone " + (landed == null) + ", material gone " + (material == null));

        Load("Ripples");
        GameObject dot = GameObject.Find("Dot");
        GameObject ripples = GameObject.Find("Ripples");
        for (int i = 0; i < 2; i++)
        {
            Click(dot);
            Show("clicked the dot: ripples at " + ripples.transform.position + ", animation " + ripples.GetComponent<Animator>().state + ", played " + Played(ripples) + ", dot shown " + dot.GetComponent<Renderer>().enabled);
            PlayerLoop.Run(3);
            Show("3 s later: dot shown " + dot.GetComponent<Renderer>().enabled + ", clickable " + dot.GetComponent<BoxCollider2D>().enabled);
        }
        ripples.SendMessage("CallChangePosition");
        PlayerLoop.Run(3);
        Show("animation ended, 3 s later: dot at " + dot.transform.position + ", shown " + dot.GetComponent<Renderer>().enabled);

        Load("Memory");
        InitialiseNotes game = GameObject.Find("Memory Game").GetComponent<InitialiseNotes>();
        Show("notes " + game.notes[0].GetComponent<SpriteRenderer>().color + ", buttons on " + game.notes[0].GetComponent<Button>().interactable);
        Press(KeyCode.Space);
        foreach (GameObject note in game.notes)
        {
            Show("Space: lit " + string.Join(" ", game.notes.Where(n => !n.GetComponent<SpriteRenderer>().color.Equals(game.inactiveColor)).Select(n => n.name)) + ", played " + Played(note));
            PlayerLoop.Run(1.5f);
        }
        Press(KeyCode.Return);
        Press(KeyCode.Return);
        Show("Enter twice: buttons on " + game.notes[0].GetComponent<Button>().interactable);
        PlayerLoop.Run(2);
        Press(KeyCode.R);
        game.notes[3].GetComponent<Button>().Click();
        Show("clicked G: selection cleared " + (EventSystem.current.currentSelectedGameObject == null));

        Load("Playback");
        TrackNotes tracker = GameObject.Find("Note Tracker").GetComponent<TrackNotes>();
        PlayerLoop.Run(6);
        Show("instructions after 6 s: " + tracker.instructions.color);
        foreach (int i in new[] { 2, 0, 4, 4, 1, 3 })
        {
            tracker.notes[i].GetComponent<Button>().Click();
        }
        for (float wait = 0; wait < 7; wait = wait == 0 ? 1.5f : wait + 1)
        {
            Show((wait == 0 ? "clicked E C A A D, then G with the buttons off" : "playing back") + ": plays " + string.Join(" ", tracker.notes.Select(n => n.name + "×" + n.GetComponent<AudioSource>().played.Count)) + ", buttons on " + tracker.notes[3].GetComponent<Button>().interactable);
            PlayerLoop.Run(wait == 0 ? 1.5f : 1);
        }
    }

    //what the host's side does: load a scene and run its first frame, hold an axis, press a key, click
    public static void Load(string scene)
    {
        Console.WriteLine("== " + scene);
        SceneManager.LoadScene(scene);
        PlayerLoop.Frame();
    }

    public static void Hold(string axis, float value, float seconds)
    {
        Input.axes[axis] = value;
        PlayerLoop.Run(seconds);
        Input.axes[axis] = 0;
    }

    public static void Press(KeyCode key)
    {
        Input.keysDown.Add(key);
        PlayerLoop.Frame();
    }

    public static void Click(GameObject target)
    {
        Input.PressMouse(target);
        Input.ReleaseMouse();
        PlayerLoop.Frame();
    }

    static void Show(string state) => Console.WriteLine("   " + state);

    static string Facing(Transform transform) => (transform.localRotation * Vector3.forward).ToString();

    static string Played(GameObject owner) => string.Join(" + ", owner.GetComponents<AudioSource>().SelectMany(s => s.played).Select(p => p.clip.name + (p.volume == 1 ? "" : " at " + p.volume)));
}

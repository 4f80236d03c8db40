using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//each job of shared/JOBS.md, driven in the example's scenes
public class JobTests
{
    /// <summary>
    /// Debug.Log writes through Console.WriteLine, so once the constructor redirects the console
    /// every logged line collects here for Lines to count.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each fact, so this runs before each one; axes and held keys
    /// must be cleared here because, unlike keysDown, no frame clears them.
    /// </summary>
    public JobTests()
    {
        Scenes.Register();
        Input.axes.Clear();
        Input.keysHeld.Clear();
        Cursor.lockState = CursorLockMode.None;
        Console.SetOut(log);
    }

    /// <summary>
    /// Only active objects that are in the scene are found, so a prefab or a deactivated object
    /// gives null.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Counts both Play and PlayOneShot entries; an owner with no AudioSource throws rather than
    /// giving zero.
    /// </summary>
    static int Plays(GameObject owner) => owner.GetComponent<AudioSource>().played.Count;

    /// <summary>
    /// FindObjectsOfType skips inactive objects, and Component.name is its GameObject's name, so
    /// clones named with "(Clone)" still match their prefab's prefix.
    /// </summary>
    static RandomiseObject[] Shapes(string name) => UnityEngine.Object.FindObjectsOfType<RandomiseObject>().Where(s => s.name.StartsWith(name)).ToArray();

    /// <summary>
    /// TrimEnd drops a trailing carriage return from WriteLine's newline; a line logged twice
    /// counts 2.
    /// </summary>
    int Lines(string line) => log.ToString().Split('\n').Count(l => l.TrimEnd() == line);

    [Fact]
    public void PlayerWalksWhereItFacesAtItsSpeedAndLooks()
    {
        Load("Gallery");
        Transform player = Find("Player").transform;
        // The constructor set the lock state to None, so Locked here can only come from the
        // scene's startup.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Hold("Mouse X", 0.5625f, 0.25f);
        Input.axes["Horizontal"] = 1;
        Hold("Vertical", 1, 1);
        // ToString rounds to two decimals, so float drift over the frames doesn't break the
        // comparison; 7.07 is 10 divided by the square root of 2, a distance of 10 at 45 degrees.
        Assert.Equal("(7.07, 0.00, -7.07)", player.position.ToString());
        Hold("Mouse Y", -1, 1);
        // Struct equality compares the four floats exactly.
        Assert.Equal(Quaternion.Euler(55, 0, 0), player.GetComponent<Player>().fpsCamera.localRotation);
        Input.keysHeld.Add(KeyCode.Escape);
        // Run clears quitRequested first and then stops after the frame in which Quit is called,
        // leaving the flag set for the assert.
        PlayerLoop.Run(1);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ResetPutsThePlayerBackAndRestartBuildsTheSceneAnew()
    {
        Load("Gallery");
        GameObject player = Find("Player");
        Hold("Vertical", 1, 1);
        Press(KeyCode.T);
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
        Assert.True(player.GetComponent<CharacterController>().enabled);
        player.SetActive(false);
        // A key in keysDown lasts only one frame, and Run(0) still runs exactly one frame because
        // its loop tests after the frame; with the player inactive, its behaviours get no Update
        // in that frame.
        Input.keysDown.Add(KeyCode.Escape);
        PlayerLoop.Run(0);
        Assert.True(Application.quitRequested);
        Press(KeyCode.R);
        // The old reference equals null only after Teardown marked it destroyed, while Find
        // returns a different, newly built Player.
        Assert.True(player == null && Find("Player") != null);
    }

    [Fact]
    public void PlayerPushesOnlyBallsAlongTheFlatDirectionWithASoundUnlessOneIsPlaying()
    {
        Load("BallPit");
        Find("Ball 1").transform.position = new Vector3(3, 5, 4);
        foreach (string hit in new[] { "Wall", "Ball 1" })
        {
            Send("Player", "OnControllerColliderHit", new ControllerColliderHit { collider = Get<Collider>(hit) });
        }
        Assert.Equal("(3.00, 0.00, 4.00)", Get<Rigidbody>("Ball 1").velocity.ToString());
        // Exactly one sound shows that the wall hit played nothing.
        Assert.Equal("ball push", Assert.Single(Get<AudioSource>("Player").played).clip.name);
        // Play adds its own entry and sets isPlaying, so a count of 2 means the push during
        // playback added no one-shot.
        Get<AudioSource>("Player").Play();
        Send("Player", "OnControllerColliderHit", new ControllerColliderHit { collider = Get<Collider>("Ball 1") });
        Assert.Equal(2, Plays(Find("Player")));
    }

    [Fact]
    public void BallCollisionsPlayTheirSoundsAtTheirVolumes()
    {
        Load("BallPit");
        foreach (string other in new[] { "Ball 2", "Wall", "Player" })
        {
            Send("Ball 1", "OnCollisionEnter", new Collision { gameObject = Find(other) });
        }
        // The player collision adds no entry; the order follows the order the messages were sent
        // in.
        Assert.Equal(new[] { ("ball on ball", 0.6f), ("ball on wall", 0.3f) }, Get<AudioSource>("Ball 1").played.Select(p => (p.clip.name, p.volume)));
    }

    [Fact]
    public void TheTenthBallOutOfThePitShowsSuccessForSixSecondsAndThePlayerAWarning()
    {
        Load("BallPit");
        PitCollision goal = Get<PitCollision>("Pit");
        Assert.False(goal.messageSuccess.activeSelf || goal.messageWarning.activeSelf);
        for (int i = 1; i <= 10; i++)
        {
            // Checked before each exit, so success is still hidden after nine exits.
            Assert.False(goal.messageSuccess.activeSelf);
            Send("Pit", "OnTriggerExit", Get<Collider>("Ball " + i));
        }
        // With 1/64-second frames the six-second boundary falls between these two runs.
        PlayerLoop.Run(5.9f);
        Assert.True(goal.messageSuccess.activeSelf);
        PlayerLoop.Run(0.1f);
        Assert.False(goal.messageSuccess.activeSelf);
        Send("Pit", "OnTriggerExit", Get<Collider>("Player"));
        Assert.True(goal.messageWarning.activeSelf);
    }

    [Fact]
    public void ABallOutOfBoundsGoesBackAboveThePitAndNothingElseMoves()
    {
        Load("BallPit");
        Vector3 start = Find("Player").transform.position;
        Send("Out Of Bounds", "OnTriggerEnter", Get<Collider>("Ball 3"));
        Send("Out Of Bounds", "OnTriggerEnter", Get<Collider>("Player"));
        // (0, 10, 0) is above the pit; the player's position is unchanged, and the single log line
        // shows that only the ball was handled.
        Assert.Equal(new Vector3(0, 10, 0), Find("Ball 3").transform.position);
        Assert.Equal(start, Find("Player").transform.position);
        Assert.Equal(1, Lines("Ball 3 went out of bounds"));
    }

    [Fact]
    public void TheActiveSpawnerDropsShapesEverySecondWithinItsRanges()
    {
        Load("Shapes");
        int atOnce = Shapes("Circle").Length;
        Assert.True(atOnce > 0 && Get<SpriteRenderer>("Background").sprite.name == "Circles gradient" && !Get<AudioSource>("Circles").mute);
        PlayerLoop.Run(3);
        // 3 seconds are 192 frames, one new circle each second.
        Assert.Equal(atOnce + 3, Shapes("Circle").Length);
        Assert.Contains(Shapes("Circle"), c => c.transform.localScale.x != 1);
        // x within ±8, y exactly 10, z within ±0.5, and one scale between 0.5 and 1.5 for all
        // three axes.
        Assert.All(Shapes("Circle").Select(c => c.transform), t => Assert.True(Math.Abs(t.position.x) <= 8 && t.position.y == 10 && Math.Abs(t.position.z) <= 0.5f
            && Math.Abs(t.localScale.x - 1) <= 0.5f && t.localScale.y == t.localScale.x && t.localScale.z == t.localScale.x));
    }

    [Fact]
    public void EachShapeGetsADragInRangeAndOnlyColourChangersAColourFromTheirList()
    {
        Load("Shapes");
        // One frame runs OnEnable and Start on the spawned shapes; a material nobody touched is
        // created white on first read.
        PlayerLoop.Frame();
        Assert.All(Shapes(""), s =>
        {
            Color color = s.GetComponent<Renderer>().material.color;
            Assert.True(s.canChangeColor ? s.objectColors.Contains(color) : color.Equals(new Color(1, 1, 1)));
            Assert.InRange(s.GetComponent<Rigidbody2D>().drag, 0.5f, 2);
        });
    }

    [Fact]
    public void AShapeOnTheGroundFadesOutAndGoesWithItsMaterial()
    {
        Load("Shapes");
        PlayerLoop.Frame();
        GameObject landed = Shapes("")[0].gameObject;
        GameObject other = Shapes("")[1].gameObject;
        // Held before destruction: Frame marks any doomed object as destroyed, not only
        // GameObjects, so this reference later compares equal to null.
        Material material = landed.GetComponent<Renderer>().material;
        landed.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Find("Ground") });
        other.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Find("Background") });
        PlayerLoop.Run(1);
        // Halfway through a two-second fade, alpha is 0.5.
        Assert.Equal(0.5f, material.color.a);
        PlayerLoop.Run(1);
        Assert.True(landed == null && material == null);
        // Touching the background, not the ground, leaves the other shape opaque.
        Assert.Equal(1, other.GetComponent<Renderer>().material.color.a);
    }

    [Fact]
    public void AClickAfterTheDelayStopsAndMutesTheSpawnerAndStartsTheNext()
    {
        Load("Shapes");
        ChangeSpawner change = Get<ChangeSpawner>("Spawner Control");
        Func<bool[]> active = () => change.spawners.Select(s => s.activeSelf).ToArray();
        Assert.Equal(new[] { true, false }, active());
        Assert.True(change.iconBan.gameObject.activeSelf);
        PlayerLoop.Run(2);
        Assert.False(change.iconBan.gameObject.activeSelf);
        Click(null);
        // The circle count is taken after the click; being unchanged two seconds later shows the
        // stopped spawner dropped nothing more.
        int circles = Shapes("Circle").Length;
        Assert.True(change.iconBan.gameObject.activeSelf);
        Click(null);
        PlayerLoop.Run(2);
        Assert.Equal(new[] { false, true }, active());
        Assert.True(circles == Shapes("Circle").Length && change.spawners[0].GetComponent<AudioSource>().mute);
        Assert.Equal("Rectangles gradient", Get<SpriteRenderer>("Background").sprite.name);
        // Unlike circles, rectangles get different x and y scales.
        Assert.Contains(Shapes("Rectangle"), r => r.transform.localScale.y != r.transform.localScale.x);
        Click(null);
        Assert.Equal(new[] { true, false }, active());
    }

    [Fact]
    public void TheShownDotStartsRipplesWhereItIsAndTheAnimationEndMovesIt()
    {
        Load("Ripples");
        GameObject dot = Find("Dot");
        // Moved away first, so the later equality proves the ripples were moved to the dot.
        Find("Ripples").transform.position = new Vector3(9, 9);
        Click(dot);
        // The dot starts hidden, and clicking it then does nothing.
        Assert.True(Get<Animator>("Ripples").state == null && !dot.GetComponent<Renderer>().enabled);
        PlayerLoop.Run(3);
        Click(dot);
        Assert.Equal(dot.transform.position, Find("Ripples").transform.position);
        Assert.False(dot.GetComponent<Renderer>().enabled || dot.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("ripples", Get<Animator>("Ripples").state);
        Assert.True(Get<AudioSource>("Ripples").isPlaying && dot.GetComponent<GrowRipples>().tones.Contains(Get<AudioSource>("Ripples").clip));
        Send("Ripples", "CallChangePosition");
        // The new position stays within ±8.9 in x and ±5 in y.
        Assert.True(Math.Abs(dot.transform.position.x) <= 8.9f && Math.Abs(dot.transform.position.y) <= 5 && dot.transform.position.x != 0);
        PlayerLoop.Run(2.9f);
        Assert.False(dot.GetComponent<Renderer>().enabled);
        // The dot reappears between 2.9 and 3 seconds after CallChangePosition.
        PlayerLoop.Run(0.1f);
        Assert.True(dot.GetComponent<Renderer>().enabled && dot.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void SpaceLightsEveryNoteInTurnAndEnterStartsTheMemoryGameOnceForRToReplay()
    {
        Load("Memory");
        InitialiseNotes game = Get<InitialiseNotes>("Memory Game");
        Assert.DoesNotContain(game.notes, n => n.GetComponent<Button>().interactable || !n.GetComponent<SpriteRenderer>().color.Equals(game.inactiveColor));
        Press(KeyCode.Space);
        for (int i = 0; i < game.notes.Length; i++)
        {
            // Each note lights in its own colour and plays once, then returns to the inactive
            // colour within 1.5 seconds.
            Assert.True(game.colors[i].Equals(game.notes[i].GetComponent<SpriteRenderer>().color) && Plays(game.notes[i]) == 1);
            PlayerLoop.Run(1.5f);
            Assert.Equal(game.inactiveColor, game.notes[i].GetComponent<SpriteRenderer>().color);
        }
        Press(KeyCode.Return);
        Press(KeyCode.Return);
        // Return pressed twice yet logged once: the game starts only once.
        Assert.Equal(1, Lines("current count to memorise => 1"));
        Assert.True(game.notes.All(n => n.GetComponent<Button>().interactable) && game.notes.Sum(Plays) == 6);
        PlayerLoop.Run(2);
        Press(KeyCode.R);
        Assert.Equal(2, Lines("note played => " + game.notes.Single(n => Plays(n) == 3).name));
        game.notes[3].GetComponent<Button>().Click();
        // The product is 1 only if both lines appear exactly once.
        Assert.Equal(1, Lines("index of note in notes[]: 3") * Lines("you just clicked: G"));
        // Button.Click selects the note, so a null selection shows the click handler cleared it.
        Assert.Null(EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void ClickedNotesPlayAndFlashAndTheLastReplaysThemInOrderWithTheButtonsOff()
    {
        Load("Playback");
        TrackNotes tracker = Get<TrackNotes>("Note Tracker");
        GameObject[] notes = tracker.notes;
        int[] order = { 2, 0, 4, 1, 3 };
        foreach (int i in order.Append(0))
        {
            notes[i].GetComponent<Button>().Click();
        }
        // After five clicks the buttons are off, so the sixth click on note 0 fails the
        // interactable check and plays nothing.
        Assert.DoesNotContain(notes, n => n.GetComponent<Button>().interactable || Plays(n) != 1);
        PlayerLoop.Run(1.5f);
        Color lit = notes[1].GetComponent<SpriteRenderer>().color;
        // A summed error under 0.01 allows for the colour fade still in progress.
        Assert.True(Math.Abs(lit.r - 1) + Math.Abs(lit.g - 0.5f) + Math.Abs(lit.b) < 0.01f && tracker.instructions.color.a == 1);
        for (int k = 0; k < order.Length; k++)
        {
            // After k+1 seconds the first k+1 notes in order have played twice; for example, at k
            // 0 only note 2 has 2.
            Assert.Equal(order.Select((n, j) => j <= k ? 2 : 1), order.Select(n => Plays(notes[n])));
            PlayerLoop.Run(1);
        }
        Assert.True(notes.All(n => n.GetComponent<Button>().interactable) && tracker.instructions.color.a < 0.05f);
        order.ToList().ForEach(i => notes[i].GetComponent<Button>().Click());
        // A second run through all five turns the buttons off again.
        Assert.False(notes[0].GetComponent<Button>().interactable);
    }

    [Fact]
    public void DraggingTheProjectorTurnsItWhileItsMotorRuns()
    {
        Load("Gallery");
        ClickToRotate rotate = Get<ClickToRotate>("Projector");
        Input.mousePosition = new Vector3(100, 100);
        Input.PressMouse(Find("Projector"));
        PlayerLoop.Frame();
        Assert.True(rotate.projectorOn.isPlaying);
        Input.mousePosition = new Vector3(500, 300);
        PlayerLoop.Frame();
        PlayerLoop.Frame();
        Input.ReleaseMouse();
        // Moving after the release must not turn it; only the two frames of the drag count.
        Input.mousePosition = new Vector3(900, 900);
        PlayerLoop.Frame();
        Assert.Equal(Quaternion.Euler(0, 30, 0), rotate.transform.localRotation);
        Assert.False(rotate.projectorOn.isPlaying);
        Assert.Equal("projector off", Assert.Single(rotate.projectorOff.played).clip.name);
    }

    [Fact]
    public void TheVideoTitleFadesInInsideTheTriggerAndOutOutsideIt()
    {
        Load("Gallery");
        ShowVideoTitle title = Get<ShowVideoTitle>("Video Screen");
        Assert.Equal(title.hiddenColor, title.videoTitle.color);
        Send("Video Screen", "OnTriggerEnter", Get<Collider>("Player"));
        PlayerLoop.Run(4);
        Assert.True(title.videoTitle.color.a > 0.99f);
        Send("Video Screen", "OnTriggerExit", Get<Collider>("Player"));
        PlayerLoop.Run(4);
        Assert.True(title.videoTitle.color.a < 0.01f);
    }

    [Fact]
    public void TheVideoIsHeardOnlyInsideTheTrigger()
    {
        Load("Gallery");
        // Call passes null only when the method takes a parameter.
        Send("Video Screen", "OnTriggerEnter");
        // An unset track also reads false, so the true after the exit is what shows the mute was
        // set.
        Assert.False(Get<VideoPlayer>("Video Screen").GetDirectAudioMute(0));
        Send("Video Screen", "OnTriggerExit");
        Assert.True(Get<VideoPlayer>("Video Screen").GetDirectAudioMute(0));
    }

    [Fact]
    public void EachClickOnThePlinthShowsTheNextObjectFromTheFirstAndWraps()
    {
        Load("Gallery");
        GameObject[] objects = Get<SelectObject>("Plinth").objectList;
        foreach (int i in new[] { 0, 1, 2, 0 })
        {
            Click(Find("Plinth"));
            // Exactly one object is active at a time, and the fourth click wraps back to the
            // first.
            Assert.Equal(objects[i], Assert.Single(objects, o => o.activeSelf));
        }
    }

    [Fact]
    public void TheAmbiencePlaysWhenTheGalleryStarts()
    {
        Load("Gallery");
        Assert.True(Get<AudioSource>("Ambience").isPlaying);
    }
}

/*
 * Builds one stage's objects in code and plays a run through them on the stub engine, printing
 * each observation to the console. Stage.Build creates the track with its tile, ring and
 * end-planet prefabs under an inactive holder, plus the player, sounds, camera, goal, touch button
 * and stage select. Main then drives them in a fixed order: frames and trigger messages until an
 * end planet shows, a touch press and release, the chosen sounds, the goal, enough frames for the
 * timers, and last a stage choice and a return. Step and Lay share the local clock and the set of
 * tiles already printed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>The objects one stage scene holds, built in code with the values the scene would give them.</summary>
public class Stage
{
    public TileManager track;
    public Collider player;
    public SoundManager sound;
    public TureCamera camera;
    public StageClear goal;
    public TouchManager touch;
    public StageSelect select;

    /// <summary>
    /// maxTile goes to the TileManager, and entries sets how many inactive stage entries
    /// StageSelect gets; Main passes Max(3, stageScore + 1), so a stageScore of 0 gives 3 entries
    /// and 5 gives 6.
    /// </summary>
    public static Stage Build(int maxTile, int entries)
    {
        var stage = new Stage();
        // Prefabs are assets, not scene objects: an inactive holder keeps them from running.
        var prefabs = new GameObject("Prefabs") { activeSelf = false };
        stage.track = new GameObject("TileManager") { tag = "TileManager" }.AddComponent<TileManager>();
        stage.track.TilePrefabs = new[] { Tile(prefabs, "ShortTile", 10), Tile(prefabs, "LongTile", 20) };
        // Ring and EndPlanet keep their tags under the inactive holder, but FindGameObjectWithTag
        // returns only live objects, so Main's loop finds an EndPlanet only once one stands in an
        // active hierarchy.
        stage.track.ring = Child(prefabs, "Ring", "Ring");
        stage.track.EndPlanet = Child(prefabs, "EndPlanet", "EndPlanet");
        stage.track.MaxTile = maxTile;
        stage.player = new GameObject("Player") { tag = "Player" }.AddComponent<Collider>();
        var sound = new GameObject("SoundManager") { tag = "SoundManager" };
        sound.AddComponent<AudioSource>();
        stage.sound = sound.AddComponent<SoundManager>();
        // Every public AudioClip field of SoundManager gets a clip named after that field, so the
        // names printed from the AudioSource show which field was played.
        foreach (var clip in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            clip.SetValue(stage.sound, new AudioClip { name = clip.Name });
        stage.camera = new GameObject("Camera").AddComponent<TureCamera>();
        stage.goal = new GameObject("Goal").AddComponent<StageClear>();
        stage.goal.UI = new GameObject("ClearUI") { activeSelf = false };
        stage.touch = new GameObject("TouchButton").AddComponent<TouchManager>();
        stage.select = new GameObject("StageSelect").AddComponent<StageSelect>();
        stage.select.scenes = Enumerable.Range(0, entries).Select(i => new GameObject("Stage" + i) { activeSelf = false }).ToArray();
        return stage;
    }

    /// <summary>
    /// The End child sits at (0, 0, length), 10 for ShortTile and 20 for LongTile, and the tests
    /// expect the next tile to start there; the Trigger child carries the TileCollider.
    /// </summary>
    static GameObject Tile(GameObject prefabs, string name, float length)
    {
        var tile = Child(prefabs, name);
        Child(tile, "End").transform.localPosition = new Vector3(0, 0, length);
        Child(tile, "Trigger").AddComponent<TileCollider>();
        return tile;
    }

    static GameObject Child(GameObject parent, string name, string tag = null)
    {
        var child = new GameObject(name) { tag = tag };
        child.transform.SetParent(parent.transform);
        return child;
    }
}

/// <summary>Does the engine's part for one stage: runs frames and sends the events, printing what happens.</summary>
public static class Program
{
    /// <summary>
    /// The arguments are maxTile (12 if absent), the starting stageScore (0 if absent) and then the
    /// sound names to play; int.Parse throws on a non-number, and with no third argument the
    /// default list of eight names is used.
    /// </summary>
    public static void Main(string[] args)
    {
        int maxTile = args.Length > 0 ? int.Parse(args[0]) : 12;
        GameManager.stageScore = args.Length > 1 ? int.Parse(args[1]) : 0;
        var sounds = args.Length > 2 ? args.Skip(2) : "Music1 Run Coin Fall Beep Music2 Music3 Jump".Split(' ');
        var stage = Stage.Build(maxTile, System.Math.Max(3, GameManager.stageScore + 1));
        // Holds the tiles already printed, so Lay reports each tile only once however often it
        // runs.
        var laid = new System.Collections.Generic.HashSet<Transform>();
        float time = 0;
        // Step runs one 0.5 s frame and advances its own clock with it, because Engine.time is
        // internal to the stub.
        void Step()
        {
            Engine.Step(0.5f);
            Say($"frame at {time += 0.5f} s: camera shown {stage.camera.gameObject.activeSelf}");
        }
        void Lay()
        {
            foreach (Transform tile in stage.track.transform)
                if (laid.Add(tile))
                    Say($"tile {tile.gameObject.name} at {tile.position}");
        }

        Step();
        Lay();
        // Each pass runs a frame and fires OnTriggerEnter on the first tile that still has a
        // Trigger child; the tests show that a tile loses its Trigger once the player has entered
        // it, so the player moves forward one tile per pass until a live EndPlanet can be found.
        while (GameObject.FindGameObjectWithTag("EndPlanet") == null)
        {
            Step();
            var trigger = stage.track.transform.Cast<Transform>().Select(t => t.Find("Trigger")).First(t => t != null);
            Say($"player enters the trigger of the tile at {trigger.parent.position}");
            trigger.gameObject.SendMessage("OnTriggerEnter", stage.player);
            Lay();
        }
        // Prints none when no live Ring is found.
        Say($"ring at {GameObject.FindGameObjectWithTag("Ring")?.transform.position.ToString() ?? "none"}");
        Say($"readyEnding {stage.track.readyEnding}, end planet at {GameObject.FindGameObjectWithTag("EndPlanet").transform.position}");

        ((IPointerDownHandler)stage.touch).OnPointerDown(new PointerEventData());
        Say($"touch down: isPressed {stage.touch.isPressed}");
        ((IPointerUpHandler)stage.touch).OnPointerUp(new PointerEventData());
        Say($"touch up: isPressed {stage.touch.isPressed}");

        // In the stub, PlayOneShot adds to the playing list and Stop clears it, so each line shows
        // every clip still counted as playing after that call.
        foreach (var name in sounds)
        {
            stage.sound.PlaySound(name);
            Say($"PlaySound {name}: playing {string.Join(", ", stage.sound.GetComponent<AudioSource>().playing.Select(c => c.name))}");
        }

        // The tests expect the clear UI to show one second after the player reaches the goal, so
        // the two 0.5 s frames below should turn it on.
        stage.goal.gameObject.SendMessage("OnTriggerEnter", stage.player);
        Say($"player reaches the goal: clear UI shown {stage.goal.UI.activeSelf}");
        Step();
        Step();
        Say($"one second later: clear UI shown {stage.goal.UI.activeSelf}");
        // Runs frames until at least 4 s have passed, the point at which the tests expect the
        // camera to be shown.
        while (time < 4)
            Step();

        // Lists the stage entries that are still active; the tests show a stageScore of 1 leaving
        // the first two entries active.
        Say($"stageScore {GameManager.stageScore} unlocks {string.Join(", ", stage.select.scenes.Where(s => s.activeSelf).Select(s => s.name))}");
        stage.select.ChooseStage(GameManager.stageScore + 2);
        // The stub's LoadScene destroys every root object not marked by DontDestroyOnLoad and then
        // sets the build index.
        Say($"ChooseStage({GameManager.stageScore + 2}): build index {SceneManager.GetActiveScene().buildIndex}");
        stage.select.Back();
        // The tests expect the SoundManager to survive scene loads, so this should print True.
        Say($"Back(): build index {SceneManager.GetActiveScene().buildIndex}, SoundManager still there: {GameObject.FindGameObjectWithTag("SoundManager") != null}");
    }

    static void Say(string line) { System.Console.WriteLine(line); }
}

using System.Linq;
using UnityEngine;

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

    public static Stage Build(int maxTile, int entries)
    {
        var stage = new Stage();
        // Prefabs are assets, not scene objects: an inactive holder keeps them from running.
        var prefabs = new GameObject("Prefabs") { activeSelf = false };
        stage.track = new GameObject("TileManager") { tag = "TileManager" }.AddComponent<TileManager>();
        stage.track.TilePrefabs = new[] { Tile(prefabs, "ShortTile", 10), Tile(prefabs, "LongTile", 20) };
        stage.track.ring = Child(prefabs, "Ring", "Ring");
        stage.track.EndPlanet = Child(prefabs, "EndPlanet", "EndPlanet");
        stage.track.MaxTile = maxTile;
        stage.player = new GameObject("Player") { tag = "Player" }.AddComponent<Collider>();
        var sound = new GameObject("SoundManager") { tag = "SoundManager" };
        sound.AddComponent<AudioSource>();
        stage.sound = sound.AddComponent<SoundManager>();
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

public static class Program { public static void Main() { } }

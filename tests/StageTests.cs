/*
 * xUnit tests that build a fresh stage before every test and check it frame by frame against the
 * stub engine. The stub keeps its objects, clock and pending invokes in static state, and
 * stageScore is static as well, so the tests run one at a time. The constructor clears what
 * earlier tests left behind: LoadScene(0) drops root objects that are not kept, and the
 * SoundManager kept across loads is destroyed by hand. Rock is a collider that is not the player,
 * used to show that triggers ignore other objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StageTests
{
    readonly Stage stage;
    readonly Collider rock;

    public StageTests()
    {
        SceneManager.LoadScene(0);
        // Without this, the tag lookup in the sound test could return an earlier test's
        // SoundManager.
        Object.Destroy(GameObject.FindGameObjectWithTag("SoundManager"));
        stage = Stage.Build(11, 3);
        rock = new GameObject("Rock").AddComponent<Collider>();
    }

    List<Transform> Tiles() { return stage.track.transform.Cast<Transform>().ToList(); }

    void Enter(Transform tile, Collider other) { tile.Find("Trigger").gameObject.SendMessage("OnTriggerEnter", other); }

    [Fact]
    public void TrackLaysSevenChainedTilesWithoutRepeatingARandomPick()
    {
        Engine.Step(0.5f);
        var tiles = Tiles();
        // With maxTile 11, one frame lays seven tiles, the first two of them short.
        Assert.Equal(7, tiles.Count);
        Assert.Equal(new[] { "ShortTile", "ShortTile" }, tiles.Take(2).Select(t => t.gameObject.name));
        for (int i = 1; i < 7; i++)
        {
            // Each tile starts where the previous tile's End sits, and from the fourth tile on no
            // tile repeats the name of the one before it.
            Assert.Equal(tiles[i - 1].Find("End").position, tiles[i].position);
            Assert.True(i < 3 || tiles[i - 1].gameObject.name != tiles[i].gameObject.name);
        }
    }

    [Fact]
    public void PlayerTriggerSpawnsTilesUntilTheEndPlanet()
    {
        Engine.Step(0.5f);
        Engine.Step(0.5f);
        var tiles = Tiles();
        Enter(tiles[0], rock);
        Assert.Equal(7, Tiles().Count);
        Enter(tiles[0], stage.player);
        // A tile's Trigger is gone once the player has entered it, and the new eighth tile starts
        // at the seventh tile's End.
        Assert.Null(tiles[0].Find("Trigger"));
        Assert.Equal(tiles[6].Find("End").position, Tiles()[7].position);

        Enter(tiles[1], stage.player);
        Enter(tiles[2], stage.player);
        Engine.Step(0.5f);
        Assert.DoesNotContain(tiles[0], Tiles());
        // Three entries bring the count to ten, and the frame removes the first tile, leaving
        // nine.
        Assert.Equal(9, Tiles().Count);

        Enter(tiles[3], stage.player);
        Engine.Step(0.5f);
        Assert.True(stage.track.readyEnding);
        Enter(tiles[4], stage.player);
        var end = Tiles().Last().Find("End").position;
        // The end planet sits 4 left, 5 up and 12 ahead of the last tile's End, and later entries
        // add no tiles.
        Assert.Equal(end + new Vector3(-4, 5, 12), GameObject.FindGameObjectWithTag("EndPlanet").transform.position);
        Enter(tiles[5], stage.player);
        Assert.Equal(9, Tiles().Count);
    }

    [Fact]
    public void GoalShowsTheClearScreenOneSecondAfterThePlayer()
    {
        stage.goal.gameObject.SendMessage("OnTriggerEnter", rock);
        // Engine.time carries on from earlier steps, but only the delay after the player's entry
        // counts: 0.75 s is too soon, and 1 s shows the UI.
        Engine.Step(2f);
        Assert.False(stage.goal.UI.activeSelf);
        stage.goal.gameObject.SendMessage("OnTriggerEnter", stage.player);
        Engine.Step(0.75f);
        Assert.False(stage.goal.UI.activeSelf);
        Engine.Step(0.25f);
        Assert.True(stage.goal.UI.activeSelf);
    }

    [Fact]
    public void StageSelectUnlocksClearedStagesAndLoadsScenes()
    {
        GameManager.stageScore = 1;
        Engine.Step(0.5f);
        // A stageScore of 1 leaves entries 0 and 1 active; ChooseStage(3) then loads build index
        // 3, and Back loads index 1.
        Assert.Equal(new[] { true, true, false }, stage.select.scenes.Select(s => s.activeSelf));
        stage.select.ChooseStage(3);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        stage.select.Back();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SoundManagerPlaysNamedClipsOneMusicAtATimeAndSurvivesLoads()
    {
        Engine.Step(0.5f);
        var playing = stage.sound.GetComponent<AudioSource>().playing;
        stage.sound.PlaySound("Coin");
        Assert.Equal(new[] { stage.sound.Coin }, playing);
        stage.sound.PlaySound("Music1");
        stage.sound.PlaySound("Music2");
        stage.sound.PlaySound("Jump");
        // Only Music2 is left in the list after the last three calls.
        Assert.Equal(new[] { stage.sound.Music2 }, playing);
        SceneManager.LoadScene(2);
        Assert.Same(stage.sound.gameObject, GameObject.FindGameObjectWithTag("SoundManager"));
    }

    [Fact]
    public void TouchButtonIsPressedBetweenPointerDownAndUp()
    {
        ((IPointerDownHandler)stage.touch).OnPointerDown(new PointerEventData());
        Assert.True(stage.touch.isPressed);
        ((IPointerUpHandler)stage.touch).OnPointerUp(new PointerEventData());
        Assert.False(stage.touch.isPressed);
    }

    [Fact]
    public void CameraAppearsAfterFourSeconds()
    {
        // The camera stays hidden at 0.5 s and 3.5 s after its first frame and shows once 4 s have
        // passed.
        Engine.Step(0.5f);
        Assert.False(stage.camera.gameObject.activeSelf);
        Engine.Step(3f);
        Assert.False(stage.camera.gameObject.activeSelf);
        Engine.Step(0.5f);
        Assert.True(stage.camera.gameObject.activeSelf);
    }
}

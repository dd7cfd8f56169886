/*
 * Plays the scene that GameScene.Build makes through the stub Engine, one frame per Engine.Frame
 * call, and checks the result both by reading scene objects and by counting lines the stub writes
 * to the console. Engine, PlayerPrefs and the scene are static and shared by every test, so tests
 * run one at a time, and the constructor clears what a previous test left behind before building a
 * fresh scene. Frame counts convert to game time at 0.02 s each, so 50 frames is one second.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays scene "Game" as example/ builds it, a frame at a time, from a first launch of the program.
public class GameTests
{
    /// <summary>
    /// Console.SetOut below sends every stub print (sounds, texts, sign-in) here, so Count can
    /// tally them per test.
    /// </summary>
    readonly StringWriter console = new StringWriter();
    GameManager gm;

    public GameTests()
    {
        Console.SetOut(console);
        // These objects can outlive a scene reload, so a previous test may have left them alive;
        // destroying them makes each test start as on a first launch.
        foreach (Object kept in Object.FindObjectsOfType(typeof(AudioManager)).Concat(Object.FindObjectsOfType(typeof(PlayGamesScript))))
            Object.Destroy(((Component)kept).gameObject);
        Reload();
    }

    void Reload()
    {
        Engine.scenes["Game"] = GameScene.Build;
        SceneManager.LoadScene("Game");
        // The first frame builds the scene at its end, and the second runs Awake and Start on the
        // new objects.
        Run(2);
        gm = Object.FindObjectOfType<GameManager>();
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; !done(); i++)
        {
            // Stops the test after 1000 frames (20 s of game time) instead of looping forever.
            Assert.True(i < 1000);
            Engine.Frame();
        }
    }

    /// <summary>
    /// The colour facing up is the side with the greatest world y.
    /// </summary>
    static string Up() => new[] { "blue", "yellow", "red" }.OrderBy(c => GameObject.FindGameObjectWithTag(c).transform.position.y).Last();

    static void Face(string colour)
    {
        // One tap, then 20 frames (0.4 s), and the up side is checked again.
        while (Up() != colour)
        {
            Engine.Frame(true);
            Run(20);
        }
    }

    static OnTriggerDestroy[] Blocks() =>
        Object.FindObjectsOfType(typeof(OnTriggerDestroy)).Cast<OnTriggerDestroy>().OrderBy(b => b.transform.position.y).ToArray();

    static Transform Player() => GameObject.FindGameObjectWithTag("Player")?.transform;

    /// <summary>
    /// Trim drops a trailing '\r' left by Split('\n'), so whole lines match exactly.
    /// </summary>
    int Count(string line) => console.ToString().Split('\n').Count(l => l.Trim() == line);

    // Presses start with one kind of block only: index 0 blue, 1 yellow, 2 red.
    void StartWith(int block)
    {
        // With a single prefab left, every block spawned from now on has that colour.
        gm.spawner.spawnPrefabs = new[] { gm.spawner.spawnPrefabs[block] };
        gm.GameStarted();
        Engine.Frame();
    }

    [Fact]
    public void TitleShowsTheBestAndSpawnsNothing()
    {
        // Set before Reload so the new scene reads 7 when it starts.
        PlayerPrefs.SetInt("score", 7);
        Reload();
        Run(100);
        Assert.Equal("7", gm.highScore.text);
        Assert.True(gm.titleText.activeSelf && gm.highscoreTextGo.activeSelf);
        Assert.False(gm.scoreTextGo.activeSelf);
        Assert.Empty(Blocks());
    }

    [Fact]
    public void SignInIsAskedOnlyOnTheFirstLoad()
    {
        Assert.True(gm.am.askedOnce);
        Reload();
        // Counts over the whole console since the constructor, so exactly one line means the
        // second load did not ask again.
        Assert.Equal(1, Count("sign-in asked: not signed in"));
    }

    [Fact]
    public void StartTapStartsTheRun()
    {
        float y = Player().position.y;
        gm.GameStarted();
        Engine.Frame();
        Assert.False(gm.titleText.activeSelf || gm.highscoreTextGo.activeSelf);
        Assert.True(gm.scoreTextGo.activeSelf && gm.spawner.enabled && gm.camMotor.isStarted && gm.triangleMotor.started);
        OnTriggerDestroy[] blocks = Blocks();
        Assert.Equal(15, blocks.Length);
        for (int i = 0; i < 15; i++)
        {
            // With the player at y, blocks stand 20 apart from y + 30: the lowest at y + 30, the
            // highest (i = 14) at y + 310.
            Assert.Equal(y + 30 + 20 * i, blocks[i].transform.position.y, 0.01f);
            Assert.InRange(blocks[i].transform.rotation.z, -20f, 19f);
        }
    }

    [Fact]
    public void TapTurnsAThirdOfATurnOnlyOnceStarted()
    {
        Engine.Frame(true);
        Assert.Equal(0, Count("sound: turn"));
        gm.GameStarted();
        foreach (string colour in new[] { "yellow", "red", "blue" })
        {
            Engine.Frame(true);
            Run(30);
            Assert.Equal(colour, Up());
        }
        Assert.Equal(3, Count("sound: turn"));
        float y = Player().position.y;
        Run(50);
        // 50 frames is one second, so this asserts a climb of 5 units per second.
        Assert.Equal(y + 5, Player().position.y, 0.01f);
    }

    [Fact]
    public void CameraClimbsThenFollowsAndStopsAtGameOver()
    {
        Transform camera = gm.camMotor.transform;
        camera.position = new Vector3(0, 0, 0);
        Run(50);
        Assert.Equal(5, camera.position.y, 0.01f);
        Assert.Equal(0, camera.position.z);
        gm.GameStarted();
        Run(200);
        Assert.Equal(Player().position.y + 8, camera.position.y, 0.05f);
        Assert.Equal(-10, camera.position.z, 0.05f);
        gm.gameOver = true;
        Engine.Frame();
        Assert.Equal(0, gm.camMotor.speed);
    }

    [Theory]
    [InlineData(0, "blue")]
    [InlineData(1, "yellow")]
    [InlineData(2, "red")]
    public void MatchScoresLeavesItsColoursBurstAndReplacesTheBlock(int block, string colour)
    {
        StartWith(block);
        OnTriggerDestroy[] before = Blocks();
        Face(colour);
        RunUntil(() => gm.tempScore == 1);
        Assert.Equal("1", gm.tempScoreText.text);
        Assert.Equal(1, Count("sound: point1"));
        Assert.Equal(1, Count("sound: point2"));
        Assert.Equal(colour + "Burst(Clone)", Object.FindObjectOfType<DestroyThis>().gameObject.name);
        OnTriggerDestroy[] after = Blocks();
        Assert.Equal(15, after.Length);
        // The lowest block was used up, so the old second block is now the lowest, and a new one
        // sits 20 above the old top.
        Assert.Same(before[1], after[0]);
        Assert.Equal(before[14].transform.position.y + 20, after[14].transform.position.y, 0.01f);
    }

    [Fact]
    public void BurstGoesTwoSecondsAfterItStarts()
    {
        StartWith(0);
        gm.spawner.OnDestroyIt(1, Vector3.up, Quaternion.Euler(0, 0, 0));
        // 99 frames is 1.98 s, so the burst must still exist; after 3 more frames (2.04 s) it must
        // be gone.
        Run(99);
        Assert.NotNull(Object.FindObjectOfType<DestroyThis>());
        Run(3);
        Assert.Null(Object.FindObjectOfType<DestroyThis>());
    }

    [Theory]
    [InlineData(0, "red", 2, 3)]
    [InlineData(1, "blue", 9, 9)]
    [InlineData(2, "yellow", 3, 3)]
    public void WrongColourEndsTheRunKeepsTheHigherBestAndReloads(int block, string side, int best, int stored)
    {
        PlayerPrefs.SetInt("score", best);
        StartWith(block);
        gm.tempScore = 3;
        Face(side);
        RunUntil(() => Player() == null);
        Assert.Equal(stored, PlayerPrefs.GetInt("score"));
        Assert.Equal(1, Count("sound: death"));
        float y = gm.camMotor.transform.position.y;
        // For 45 frames (0.9 s) the camera holds within 0.2; 10 frames later a new GameManager
        // must have replaced the old one.
        Run(45);
        Assert.Equal(y, gm.camMotor.transform.position.y, 0.2f);
        Assert.Same(gm, Object.FindObjectOfType<GameManager>());
        Run(10);
        Assert.NotSame(gm, Object.FindObjectOfType<GameManager>());
        Assert.True(Object.FindObjectOfType<GameManager>().titleText.activeSelf);
        Assert.Single(Object.FindObjectsOfType(typeof(AudioManager)));
        Assert.Single(Object.FindObjectsOfType(typeof(PlayGamesScript)));
    }

    [Fact]
    public void BestSurvivesARestartOfTheProgram()
    {
        PlayerPrefs.SetInt("score", 4);
        // Runs the example program in its own process; closing its input ends the input thread, so
        // the program exits and its output can be read to the end.
        Process example = Process.Start(new ProcessStartInfo("dotnet", typeof(GameScene).Assembly.Location)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        });
        example.StandardInput.Close();
        Assert.Contains("best: 4", example.StandardOutput.ReadToEnd());
    }

    [Fact]
    public void SpacingIsCopiedAtEverySixthPoint()
    {
        // The spacing is copied at 6 and 12, multiples of six, and left at 0 for 5 and 7.
        foreach ((int score, float copied) in new[] { (5, 0f), (6, 20f), (7, 0f), (12, 20f) })
        {
            gm.am.tempSpawnLength = 0;
            gm.tempScore = score;
            Engine.Frame();
            Assert.Equal(copied, gm.am.tempSpawnLength);
        }
    }

    [Fact]
    public void KeptScoreCarriesOverAReloadWithoutTheTitle()
    {
        gm.tempScore = 4;
        gm.am.reloadScore = true;
        Reload();
        Assert.Equal("4", gm.tempScoreText.text);
        Assert.False(gm.am.reloadScore || gm.titleText.activeSelf);
        Assert.True(gm.spawner.enabled && gm.triangleMotor.started);
    }

    [Fact]
    public void SkidTrailPersistsOnceItsParentIsARoot()
    {
        // These objects are made directly, outside the scene that GameScene builds.
        GameObject car = new GameObject("car"), wheel = new GameObject("wheel"), trail = new GameObject("trail");
        wheel.transform.SetParent(car.transform);
        trail.transform.SetParent(wheel.transform);
        SkidTrail skid = trail.AddComponent<SkidTrail>();
        Run(5);
        Assert.True(trail);
        wheel.transform.SetParent(null);
        Run(50);
        Assert.True(trail);
        // Frames enough to cover m_PersistTime at 0.02 s each.
        Run((int)(skid.m_PersistTime / Engine.step));
        Assert.False(trail);
    }
}

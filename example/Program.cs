// Does Unity's part: builds scene "Game" in code and runs it at 50 frames a second; a line of input is a tap.
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Engine.scenes["Game"] = GameScene.Build;
SceneManager.LoadScene("Game");
// The first frame loads the scene, the second shows its title before any tap is taken.
Engine.Frame();
Engine.Frame();
int taps = 0;
bool open = true;
new Thread(() =>
{
    while (System.Console.ReadLine() != null) Interlocked.Increment(ref taps);
    open = false;
}).Start();
do
{
    bool tap = taps > 0;
    if (tap) Interlocked.Decrement(ref taps);
    // On the title a tap presses its start button, as the scene's button would.
    if (tap && Object.FindObjectOfType<GameManager>() is GameManager gm && gm.titleText.activeSelf)
    {
        gm.GameStarted();
        tap = false;
    }
    Engine.Frame(tap);
    Thread.Sleep(20);
} while (open || taps > 0);

// Scene "Game": what the scripts look up, with the fields they read filled in. No art: the console shows it all.
public static class GameScene
{
    public static void Build()
    {
        new GameObject("AudioManager") { tag = "AM" }.AddComponent<AudioManager>();
        new GameObject("PlayGames").AddComponent<PlayGamesScript>();

        GameObject player = new GameObject("Player") { tag = "Player" };
        PlayerMotor motor = player.AddComponent<PlayerMotor>();
        motor.turn = Sound("turn");
        // The sides a third of a turn apart: blue faces up, a tap turns yellow up, then red.
        string[] colours = { "blue", "yellow", "red" };
        for (int i = 0; i < 3; i++)
        {
            GameObject side = new GameObject(colours[i]) { tag = colours[i] };
            side.AddComponent<Collider>();
            side.transform.SetParent(player.transform);
            side.transform.position = new Vector3(-System.MathF.Sin(i * 2.0944f), System.MathF.Cos(i * 2.0944f), 0);
        }

        CameraMotor camera = new GameObject("Camera").AddComponent<CameraMotor>();
        camera.transform.position = new Vector3(0, 8, -10);

        SpawnManager spawner = new GameObject("Spawner").AddComponent<SpawnManager>();
        spawner.enabled = false;
        spawner.spawnPrefabs = new[] { Block("blueCube"), Block("yellowCube"), Block("redCube") };
        // In the order that SpawnManager.OnDestroyIt reads them: 0 blue, 1 red, 2 yellow.
        spawner.destroyParticles = new[] { Burst("blueBurst"), Burst("redBurst"), Burst("yellowBurst") };

        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.titleText = new GameObject("title: tap to start");
        gm.titleText.SetActive(true);
        gm.highscoreTextGo = new GameObject("best");
        gm.highScore = gm.highscoreTextGo.AddComponent<Text>();
        gm.scoreTextGo = new GameObject("score");
        gm.tempScoreText = gm.scoreTextGo.AddComponent<Text>();
        gm.scoreTextGo.SetActive(false);
        gm.point1 = Sound("point1");
        gm.point2 = Sound("point2");
        gm.death = Sound("death");
        gm.spawner = spawner;
        gm.camMotor = camera;
        gm.triangleMotor = motor;
    }

    static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();

    static GameObject Block(string tag)
    {
        GameObject block = Engine.Prefab(new GameObject(tag) { tag = tag });
        block.AddComponent<Collider>().radius = 1;
        block.AddComponent<OnTriggerDestroy>();
        return block;
    }

    static GameObject Burst(string name)
    {
        GameObject burst = Engine.Prefab(new GameObject(name));
        burst.AddComponent<DestroyThis>();
        return burst;
    }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the program's own scenes and drives them through the frame loop and input, as a player would.
/// Each test starts with no saved upgrades, the same dice and an empty screen.
/// </summary>
public abstract class Game
{
    readonly StringWriter screen = new StringWriter();

    protected Game()
    {
        Scenes.Register();
        Console.SetOut(screen);
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "arena-tests-prefs.txt");
        File.Delete(PlayerPrefs.path);
        UnityEngine.Random.InitState(7);
        Time.timeScale = 1;
        Engine.quit = false;
        InputAction.Set("Movement", new Vector2(0, 0));
        InputAction.Set("Look", new Vector2(800, 300));
    }

    protected string Screen => screen.ToString();

    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>The arena, run until the countdown says GO!.</summary>
    protected static void StartArena()
    {
        Load(1);
        RunUntil(() => GameManager.Instance.GameStarted, 5);
    }

    protected static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Engine.Step) Engine.Frame();
    }

    protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    protected static Enemy EnemyNumber(int id) => All<Enemy>().Single(e => e.id == id);

    protected static void Walk(Vector3 to)
    {
        var way = (to - PlayerController.Instance.transform.position).normalized;
        InputAction.Set("Movement", new Vector2(way.x, way.z));
    }

    protected static object Field(object target, string name) => Scenes.SerializedField(target, name).GetValue(target);

    protected static void SetField(object target, string name, object value) => Scenes.SerializedField(target, name).SetValue(target, value);
}

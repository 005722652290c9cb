// Each test plays the example's own scenes on a fresh save folder, with taps and frames as the
// example makes them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string Folder;

    public static void Menu()
    {
        Time.timeScale = 1;
        UnityEngine.Random.InitState(1);
        Folder = Directory.CreateTempSubdirectory().FullName;
        Game.Start(Folder);
    }

    // The game scene, with these PlayerPrefs saved first.
    public static void Arena(params (string key, int value)[] prefs)
    {
        Menu();
        foreach (var (key, value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Tap("MainMenuScript.GoToGame");
    }

    public static void Tap(string command) => Assert.True(Game.Tap(command), command);

    public static T One<T>() where T : Object => Object.FindObjectsOfType<T>(true).First();

    public static GameObject Named(string name) => Object.FindObjectsOfType<GameObject>(true).First(g => g.name == name);

    public static string Saved(string file) => File.ReadAllText(Path.Combine(Folder, file));

    // Runs frames until the condition holds, for at most that long.
    public static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += Engine.Step)
        {
            Game.Wait(Engine.Step);
        }
        return condition();
    }

    // Seeds the random numbers so that what is drawn next is what the condition wants.
    public static void Seed(Func<bool> wanted)
    {
        int seed = 0;
        do
        {
            UnityEngine.Random.InitState(++seed);
        }
        while (!wanted());
        UnityEngine.Random.InitState(seed);
    }

    public static int Roll(float max) => Mathf.RoundToInt(UnityEngine.Random.Range(0f, max));

    // The next loot box rolls these (0 to 200) for its type and its rarity.
    public static void NextBox(int typeRoll, int rarityRoll) => Seed(() => Roll(200) == typeRoll && Roll(200) == rarityRoll);

    // What the action writes to standard output and standard error.
    public static string Printed(Action action)
    {
        var (output, errors) = (Console.Out, Console.Error);
        var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetError(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(errors);
        }
        return printed.ToString();
    }

    // The first enemy, put five units in front of the gun.
    public static Enemy EnemyInFront()
    {
        var enemy = Object.FindObjectsOfType<Enemy>()[0];
        enemy.transform.position = new Vector3(0.2f, 1, 5);
        return enemy;
    }

    public static Color Rgb(byte r, byte g, byte b) => new Color32(r, g, b, 255);
}

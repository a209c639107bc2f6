// Test helpers: one global stand-in world, started as the example starts it.
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");

    /// <summary>A fresh world on Main_level; the saved prefs are kept unless clear is set.</summary>
    public static void Start(bool clear = true)
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Prefs);
        if (clear) File.Delete(Prefs);
        EngineHost.Reset();
        Scenes.RegisterAll();
        SceneManager.LoadNow("Main_level");
        EngineHost.Frame();
    }

    public static void Run(float seconds) { EngineHost.Run(seconds); }
    public static void Click(string name) { EngineHost.Frame(); Assert.True(Program.Click(name), name); EngineHost.Frame(); }
    public static GeneralScr G { get { return Build.G(); } }
    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static string Text(string name) { return GameObject.Find(name).GetComponent<TMP_Text>().text; }
    public static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>From Main_level through Levels_level's Play into Game_level.</summary>
    public static void ToGame()
    {
        Click("PlayBt");
        Click("PlayBt");
        Assert.Equal("Game_level", Scene);
        EngineHost.Frame();
    }

    public static void NoExceptions() { Assert.Equal(0, EngineHost.ExceptionCount); }
}

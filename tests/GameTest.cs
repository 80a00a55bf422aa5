using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with fresh saved data and drives the game through the example's own scenes and
/// typed input, reading what it prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Lines = new List<string>();
    readonly string data = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        Host.Reset();
        UnityEngine.Random.InitState(7);
        Host.Output = Lines.Add;
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    /// <summary>Starts (or restarts, keeping the saved data) in the given scene.</summary>
    protected void Start(string scene)
    {
        Host.Reset();
        Commands.Start(scene);
    }

    /// <summary>Starts in Play with the terms accepted and the given saved data.</summary>
    protected void StartPlay(params (string key, int value)[] saved)
    {
        Save("isAssented", 1);
        foreach (var (key, value) in saved) Save(key, value);
        Start("Play");
    }

    /// <summary>Turns the device's handle a full turn: a capsule drops.</summary>
    protected List<string> Turn(string device = "Device0") => Run($"drag {device}/Handle 0 -100 2", "wait 1.5");

    /// <summary>Takes the dropped capsule and opens it; its item shows in full 4 s later.</summary>
    protected List<string> Open() => Run("tap Capsule(Clone)", "wait 1", "tap Capsule(Clone)");

    /// <summary>Takes, opens and closes the capsule that has dropped.</summary>
    protected List<string> OpenCapsule() => [.. Open(), .. Run("wait 4", "tap Capsule(Clone)", "wait 1.6")];

    /// <summary>Turns the handle a full turn, then opens the capsule.</summary>
    protected List<string> Draw(string device = "Device0") => [.. Turn(device), .. OpenCapsule()];

    /// <summary>Runs typed commands, one a line; returns what they printed.</summary>
    protected List<string> Run(params string[] commands)
    {
        int from = Lines.Count;
        foreach (var c in commands) Commands.Run(c);
        return Lines.Skip(from).ToList();
    }

    protected static T Find<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();
    protected static T Field<T>(object target, string name) => (T)Build.Get(target, name);
    protected static void Save(string key, int value) => PlayerPrefs.SetInt(key, value);
}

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
        if (Environment.GetEnvironmentVariable("DUMP") is string dump) File.WriteAllLines(dump, Lines);
        Host.Reset();
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    /// <summary>Starts (or restarts, keeping the saved data) in the given scene.</summary>
    protected void Start(string scene)
    {
        Host.Reset();
        Commands.Start(scene);
    }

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

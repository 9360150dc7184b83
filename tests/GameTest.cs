using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a fresh engine and save folder; Play builds the host's scene and runs its commands.
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir;

    protected GameTest()
    {
        SaveDir = Path.Combine(Path.GetTempPath(), "platformer-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveDir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveDir);
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
        Engine.Reset();
        GameController.IsTroll = false;
    }

    // A script's exception is caught and logged by the engine, as Unity does: it fails the test.
    public void Dispose() => Assert.DoesNotContain(Engine.Output, l => l.StartsWith("[exception]"));

    protected static GameController Gc => Singleton<GameController>.Instance;
    protected static GameData Data => Singleton<GameData>.Instance;
    protected static Player Player => Gc.Player;

    protected static void Build() => SceneBuilder.Build();

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Commands.Execute(line);
    }

    // Starts a classic level from the level page, as a player types it.
    protected static void StartLevel(string code)
    {
        Build();
        Run("click Level", "type LevelInput " + code, "click Go", "wait 0.5");
    }

    protected static string Show() => Commands.Show();

    protected static bool Logged(string text) => Engine.Output.Any(l => l.Contains(text));
}

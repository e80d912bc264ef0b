/*
 * Wraps one in-process run: points the static Engine output at a log, starts a Runner on a data
 * folder and feeds it typed commands; tests run one at a time because that state is shared.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The start in-process: the same scenes and commands, frames without real-time pacing, output captured.</summary>
public sealed class Game : IDisposable
{
    public readonly StringWriter Log = new StringWriter();
    public readonly string Data;
    public readonly Runner Runner;

    public Game(string scene = "Splash", string platform = null, string data = null)
    {
        // No folder given means a fresh temp folder, and so a new profile.
        Data = data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Engine.Output = Log;
        Runner = Runner.Start(Data, platform, scene, false);
        Runner.Frames(1);
    }

    public void Do(params string[] lines)
    {
        foreach (string line in lines)
            Runner.Execute(line);
    }

    /// <summary>What `show` prints now.</summary>
    public string Screen()
    {
        StringWriter screen = new StringWriter();
        // Show's output goes to a separate writer and output then returns to Log, so Log never
        // holds screen dumps.
        Engine.Output = screen;
        Runner.Show();
        Engine.Output = Log;
        return screen.ToString();
    }

    public string SaveFile
    {
        get { return File.ReadAllText(Path.Combine(Data, "AlchemyPlayer.xml")); }
    }

    public void Dispose()
    {
        Engine.Reset();
        Engine.Output = Console.Out;
    }
}

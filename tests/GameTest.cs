// Each test starts the game through the host, as `dotnet run --project host` does, in a fresh data
// folder, and drives it with the host's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "biketrial-test-" + Guid.NewGuid().ToString("N"));
    protected GameHost host;

    protected GameTest()
    {
        host = GameHost.Start(dataDir);
    }

    /// <summary>Closes the game and starts it again on the same saved data.</summary>
    protected void Restart()
    {
        host.Quit();
        host = GameHost.Start(dataDir);
    }

    /// <summary>Runs a command that must work, and returns what it printed.</summary>
    protected string Do(string command)
    {
        string result = host.Do(command);
        Assert.False(result.StartsWith("error") || result.StartsWith("refused"), command + ": " + result);
        return result;
    }

    protected string Screen()
    {
        return host.Do("screen");
    }

    protected static T Find<T>(string path) where T : Component
    {
        return GameHost.Find(path).GetComponent<T>();
    }

    /// <summary>Opens a stage of the first city from the home screen and waits for the run to arm.</summary>
    protected void OpenStage(int stage)
    {
        Do("click UI/HomePanel/ButtonCommom_Click");
        Do("click UI/ClassifyPanel/commom/xian");
        Do("click UI/StagePanel/ScrollView/Content/" + (stage <= 4 ? "Page" : "Page(Clone)") + "/Cell" + (stage - 1) % 4);
        Do("wait 5");
    }

    /// <summary>Holds the right half of the screen (full speed) for the given seconds.</summary>
    protected void Ride(float seconds)
    {
        Do("touch 1500 300");
        Do("wait " + seconds);
        Do("release");
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}

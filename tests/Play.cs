using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game the start's way in a fresh save folder and drives it with typed commands.
public abstract class Play : IDisposable
{
    protected readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        UnityEngine.Random.InitState(1);
        Host.Start(save);
    }

    protected string Do(params string[] commands)
    {
        string output = "";
        foreach (string c in commands)
            output += Host.Command(c);
        return output;
    }

    // web requests are real HTTP: wait for them in wall time too
    protected void Until(Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++)
        {
            Do("run 10");
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    protected static T Find<T>(string path) where T : Component
    {
        return Host.Find(path).GetComponent<T>();
    }

    protected void Restart()
    {
        Host.Stop();
        Host.Start(save);
    }

    public void Dispose()
    {
        Host.Stop();
        Directory.Delete(save, true);
    }
}

using System;
using System.Diagnostics;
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
        for (Stopwatch w = Stopwatch.StartNew(); !done() && w.ElapsedMilliseconds < 10000;)
        {
            Do("run 10");
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    // a returning player (past the training) at the main menu, after the given setup of the saved state
    protected void MainMenu(Action<PrefsManager> setup = null)
    {
        Do("run 5");
        gc.PM.isFirstestStartGame = false;
        setup?.Invoke(gc.PM);
        Restart();
        Do("run 50");
    }

    // the game server has answered: online, with the day's challenge loaded
    protected void Online()
    {
        Until(() => gc.WebM.isInternetConnected && gc.ObjectsM.ObjectDailyChallenge != null);
    }

    protected static GameController gc => Find<GameController>("GameController");
    protected static MenuManager mm => Find<MenuManager>("MenuManager");

    // a text of the current language as the screens show it
    protected static string Lang(string key)
    {
        return gc.LM.getByKey(key);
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

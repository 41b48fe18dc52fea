using System;
using System.IO;
using System.Linq;
using UnityEngine;

// One game on the example's scene against its own server stand-in on a free loopback port, stepped in game time.
public sealed class Play : IDisposable
{
    public readonly GameServer server = new GameServer { port = 0 };
    public readonly string prefs;
    public GameScene scene;

    public Play(Action<GameServer> settings = null)
    {
        // Settings are applied before Start so that the server runs with them. Port 0 lets it take
        // a free port.
        settings?.Invoke(server);
        server.Start();
        prefs = NewPrefs();
    }

    // A fresh install's PlayerPrefs file, on an English device.
    public static string NewPrefs()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        PlayerPrefs.SetInt("language", 1);
        return PlayerPrefs.path;
    }

    // Starts the game, as a new player naming themself when a nickname is given.
    public Play Start(string nickname = "Tester", string prefsPath = null)
    {
        // PlayerPrefs must point at the file before the scene is built, because the scene reads
        // it.
        PlayerPrefs.path = prefsPath ?? prefs;
        scene = new GameScene(server.Url, server.key);
        Run(0.2f);
        if (nickname != null)
        {
            Do("newnickname " + nickname);
            Run(0.2f);
        }
        return this;
    }

    public void Run(float seconds)
    {
        // The run is rounded up to 0.05 s steps. The 0.001 margin keeps float drift from adding a
        // step, so 0.1 gives two steps.
        for (float t = 0f; t < seconds - 0.001f; t += 0.05f)
        {
            PlayerLoop.Step(0.05f);
        }
    }

    public string Do(string command)
    {
        return scene.Command(command);
    }

    public string Screen
    {
        get { return scene.Screen(); }
    }

    public GameManager Game
    {
        get { return scene.game; }
    }

    public GameServer.Player Player(string nickname)
    {
        return server.Players.First(p => p.nickname == nickname);
    }

    // A spin picked at place 1 to 3, played to the server's answer; the picked spinner.
    public SpinnerController SpinAndPick(int place)
    {
        Do("spin");
        Run(5.1f);
        Do("pick " + place);
        Run(2.2f);
        // Places are 1-based, matching the pick command.
        return Game.activeSpinners[place - 1];
    }

    public void Dispose()
    {
        server.Stop();
        // Resets the shared loop so the next test starts without this game's objects.
        PlayerLoop.Reset();
        File.Delete(prefs);
    }
}

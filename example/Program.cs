// The start: runs the scene's player loop in real time and reads typed commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // The same address GameServer.Url gives with its default port.
        string serverUrl = "http://127.0.0.1:5080/";
        string key = GameScene.DefaultKey;
        // Settings come in name-value pairs. A trailing name without a value is ignored, and an
        // unknown name throws before anything is built.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--server": serverUrl = args[i + 1]; break;
                case "--prefs": PlayerPrefs.path = args[i + 1]; break;
                case "--key": key = args[i + 1]; break;
                default: throw new ArgumentException("unknown setting " + args[i]);
            }
        }
        GameScene scene = new GameScene(serverUrl, key);
        // "help" is no command, so this prints the command list.
        Console.WriteLine(scene.Command("help"));

        // "wait SECONDS" holds the next command back while the game runs on.
        ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        // Reads the console on its own thread so the game keeps stepping. For wait it sleeps
        // itself, so later lines are queued only after the pause. A wait with bad or out-of-range
        // seconds is passed on and answered with the list, and the bound keeps the milliseconds
        // within Thread.Sleep's int limit. Blank lines are dropped; end of input or quit queues
        // quit.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.StartsWith("wait ") && double.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds)
                    && seconds >= 0 && seconds < int.MaxValue / 1000)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                }
                else if (line.Trim().Length > 0)
                {
                    commands.Enqueue(line);
                }
            }
            commands.Enqueue("quit");
        });
        // A background thread, so a blocked ReadLine does not keep the process alive after Main
        // returns.
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            // Each step gets the real seconds since the last one. At most one command runs per 20
            // ms pass, and any exception it throws is logged so the loop goes on.
            PlayerLoop.Step((float)(now - last));
            last = now;
            if (commands.TryDequeue(out string command))
            {
                if (command == "quit")
                {
                    return;
                }
                Console.WriteLine("> " + command);
                try
                {
                    Console.WriteLine(scene.Command(command));
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e);
                }
            }
            Thread.Sleep(20);
        }
    }
}

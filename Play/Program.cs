// The start: the host's part of the engine. Builds the first scene, registers scene "Game" and the
// UIPrefabs rule, takes the settings, runs frames and executes console lines between frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string data = Path.Combine(Environment.CurrentDirectory, "playdata");
        // Settings come in name/value pairs; a trailing name with no value is ignored, and an
        // unknown name ends the program with exit code 2.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--platform": Host.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]); break;
                case "--data": data = Path.GetFullPath(args[i + 1]); break;
                case "--location":
                    // Takes "latitude,longitude" with dots for decimals, e.g. "31.2,121.5".
                    string[] ll = args[i + 1].Split(',');
                    Host.Latitude = float.Parse(ll[0], System.Globalization.CultureInfo.InvariantCulture);
                    Host.Longitude = float.Parse(ll[1], System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "--signin": ProxyActivity.SignIn = args[i + 1]; break;
                case "--gallery": ProxyActivity.Gallery = Path.GetFullPath(args[i + 1]); break;
                default: Console.Error.WriteLine("unknown setting " + args[i]); return 2;
            }
        }
        // Runs after every setting is read, so the order of --platform among the other settings
        // does not matter.
        if (Host.Platform == RuntimePlatform.Android) ProxyActivity.Register();
        Directory.CreateDirectory(data);
        Host.DataPath = data;
        // An existing value is kept; only a missing one is set to the data folder.
        if (Environment.GetEnvironmentVariable("XDG_DATA_HOME") == null)
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
        Host.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        // The prefab rules and placeholder lines must be registered before the first scene's
        // scripts are built.
        Scenes.Register();
        Scenes.BuildHall();

        var lines = new BlockingCollection<string>();
        // Reads stdin on a background thread so the frame loop never blocks on input;
        // CompleteAdding at end of input lets the loop finish.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        double waitUntil = 0, next = 0;
        while (!Host.QuitRequested)
        {
            // One frame lasts 1/targetFrameRate seconds, or 1/30 when no rate is set: 60 gives
            // about 0.0167 s.
            double frame = 1.0 / Math.Max(1, Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            double now = clock.Elapsed.TotalSeconds;
            if (now < next) { Thread.Sleep(TimeSpan.FromSeconds(next - now)); continue; }
            // Taking the later of the schedule and the present time keeps a slow frame from being
            // followed by a burst of catch-up frames.
            next = Math.Max(next + frame, now);
            Host.RunFrame();
            // During a wait, frames keep running but no line is taken.
            if (now < waitUntil) continue;
            string cmd;
            // At most one console line runs per frame, right after that frame.
            if (lines.TryTake(out cmd))
            {
                double wait = Commands.Run(cmd);
                waitUntil = clock.Elapsed.TotalSeconds + wait;
            }
            else if (lines.IsCompleted) break;
        }
        Console.Out.Flush();
        return 0;
    }
}

using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using Telretor.Application;
using Telretor.Application.Managers;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part and no more. A typed state name goes to
/// StatesManager.ChangeState as the screens' buttons would send it, "pause" sends
/// OnApplicationPause, and the end of input sends OnApplicationQuit.
/// </summary>
public static class Program
{
    private static volatile bool inputEnded;

    public static void Main()
    {
        EventsManager.StateChanged += (state, previousState) => Console.WriteLine("State: " + state);
        Start();

        ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Enqueue(line.Trim());
            }
            inputEnded = true;
        });
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (true)
        {
            Thread.Sleep(16);
            double now = clock.Elapsed.TotalSeconds;
            PlayerLoop.Step((float)(now - last));
            last = now;

            bool ended = inputEnded;
            while (commands.TryDequeue(out string command))
            {
                Run(command);
            }
            if (ended)
            {
                break;
            }
        }

        PlayerLoop.SendQuit();
    }

    /// <summary>
    /// Makes the scene's ApplicationManager; Awake runs here, Start on the first frame.
    /// </summary>
    public static void Start()
    {
        // Inactive while the scene's references are set, so Awake finds them.
        GameObject application = new GameObject("ApplicationManager");
        application.SetActive(false);
        ApplicationManager manager = application.AddComponent<ApplicationManager>();
        manager.applicationSettings = Resources.Load<ApplicationSettings>("ApplicationSettings");
        manager.soundSettings = Resources.Load<SoundSettings>("SoundSettings");
        manager.lineRendererPrefab = Resources.Load<GameObject>("Prefabs/Line");
        manager.cameraMain = new GameObject("Camera").AddComponent<Camera>();
        application.SetActive(true);
    }

    private static void Run(string command)
    {
        if (command == "pause")
        {
            PlayerLoop.SendPause(true);
        }
        else if (Enum.TryParse(command, out StatesManager.State state))
        {
            StatesManager.ChangeState(state);
        }
        else if (command.Length > 0)
        {
            Console.WriteLine("Unknown command: " + command);
        }
    }
}

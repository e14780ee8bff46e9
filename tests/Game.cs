using System;
using System.IO;
using System.Linq;
using Telretor;
using Telretor.Application.Managers;
using Telretor.Audio;
using UnityEngine;
using Xunit;

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection : ICollectionFixture<Game>
{
}

/// <summary>
/// Starts the game once a run, as example/ starts it, and runs its frames; the managers are static,
/// so every test shares it.
/// </summary>
public class Game
{
    public static StatesManager.State startState;
    public static int startItem;
    public static int startLastAvailable;
    public static float startMenuVolume;

    public Game()
    {
        PlayerPrefs.DeleteAll();
        Program.Start();
        PlayerLoop.Step(1f / 60f);

        startState = StatesManager.currentState;
        startItem = ItemsManager.current.index;
        startLastAvailable = LevelsManager.lastAvailable;
        startMenuVolume = Theme(Sound.menuTheme).source.volume;
    }

    public static SoundSettings Sound => SettingsManager.sound;

    public static void Run(float seconds)
    {
        for (float time = 0f; time < seconds; time += 1f / 60f)
        {
            PlayerLoop.Step(1f / 60f);
        }
    }

    public static void To(params StatesManager.State[] states)
    {
        foreach (StatesManager.State state in states)
        {
            StatesManager.ChangeState(state);
        }
    }

    // What the stand-ins printed while the action ran.
    public static string Logged(Action action)
    {
        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
        }
        return log.ToString();
    }

    public static Node Theme(Reference theme)
    {
        return PoolsManager.GetPoolElements<Node>().First(node => node.source.clip == theme.clip);
    }

    // The node that the action took from the pool to play a sound on.
    public static Node Played(Action action)
    {
        action();
        return PoolsManager.GetPoolElements<Node>().Last();
    }
}

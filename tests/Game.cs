using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes as a player would: by name, with typed commands, reading the log.
public static class Game
{
    public static readonly List<string> Log = new List<string>();

    static Game()
    {
        Scenes.Register();
        Application.logMessageReceived += (message, stack, type) => Log.Add(message);
    }

    // Starts a scene as a fresh run of the game would.
    public static void Load(string scene)
    {
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
        {
            Input.SetKey(key, false);
        }
        EventManager._events.Clear();
        InputManager.isOnCinematic = true;
        InputManager.isGamePaused = false;
        Program.Load(scene);
        Log.Clear();
    }

    public static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    public static GameObject Find(string name) => Host.Objects.First(o => o.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    // How many log lines are exactly this.
    public static int Count(string line) => Log.Count(l => l == line);

    // Reads a field the inspector shows, public or not.
    public static T Field<T>(object target, string name) => (T)Scenes.InspectorField(target, name).GetValue(target);
}

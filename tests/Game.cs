// Starts the example's scenes in a fresh save folder and plays typed lines through the example's player.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
    readonly Player player = new Player();
    public readonly string folder;

    public Game(string folder = null)
    {
        // Without a folder, each Game gets a new save folder. Passing an old one acts as a restart
        // that keeps the saves.
        this.folder = folder ?? Directory.CreateTempSubdirectory("jenga").FullName;
        Application.persistentDataPath = this.folder;
        // Tests switch off the network, request a quit and stop time. These statics are reset here
        // so that one test's state does not leak into the next.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.quitRequested = false;
        Time.timeScale = 1f;
        Scenes.Register();
    }

    public Game Load(int scene)
    {
        SceneManager.Load(scene);
        return this;
    }

    // Plays the lines and returns what the game printed.
    public string Play(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        // The game's printing is captured from Console. The finally block restores it even if a
        // line throws.
        Console.SetOut(output);
        try { foreach (var line in lines) player.Execute(line); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Find(string path) { return Player.Object(path); }
    public static T Get<T>(string path) { return Player.Object(path).GetComponent<T>(); }
}

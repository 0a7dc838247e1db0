// The console player: `dotnet run --project example -- SAVE_FOLDER SCENE`, then one command a line.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: dotnet run --project example -- SAVE_FOLDER SCENE");
            return 1;
        }
        // Creates the save folder if needed and makes its full path the app's data path.
        Application.persistentDataPath = Path.GetFullPath(Directory.CreateDirectory(args[0]).FullName);
        Scenes.Register();
        // The scene is taken as an index, or looked up by name in the registered list.
        SceneManager.Load(int.TryParse(args[1], out int index) ? index : Array.IndexOf(SceneManager.sceneNames, args[1]));
        var player = new Player();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Each command is echoed with > before it runs, so the output reads as a transcript.
            Console.WriteLine("> " + line);
            player.Execute(line);
        }
        Engine.Quit();
        return 0;
    }
}

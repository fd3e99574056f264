// The start: loads the game's scene, runs its frames and reads a player's commands, one a line.
// Usage: dotnet run --project example [-- --data DIR]
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int at = Array.IndexOf(args, "--data");
        GameScene.Load(at >= 0 && at + 1 < args.Length ? args[at + 1] : Application.persistentDataPath);
        var commands = new Commands(Console.Out);
        Engine.Frame();
        Console.WriteLine("Ready: tap [X], drag X, release, click NAME, back, wait S, screen");
        string line;
        while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
            commands.Execute(line);
        // Unity saves the prefs when the application quits.
        PlayerPrefs.Save();
    }
}

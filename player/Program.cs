// Stands in for the Unity player: starts the game server stand-in in this process, loads
// Scene0_Loading with the scene builder (Scenes) and runs frames in real time (~30 fps), taking
// typed commands (Commands) from the keyboard, a redirected stdin or --commands FILE between frames.
// Usage: Player [replies.json] [--commands FILE]; the game's prefs stay in EncryptPrefs' default file.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string replies = Path.Combine(AppContext.BaseDirectory, "replies.json");
        string commandFile = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--commands")
            {
                commandFile = args[++i];
            }
            else
            {
                replies = args[i];
            }
        }

        GameServer.Server server = GameServer.Server.Start(replies);
        var commands = new Commands(server, true);
        Console.WriteLine("Type help for the commands.");

        // Lines are read on their own thread so that frames keep running while nothing is typed.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            if (commandFile != null)
            {
                lines.Add("run " + commandFile);
            }
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Scenes.Load("Scene0_Loading");
        while (!Engine.QuitRequested)
        {
            if (lines.TryTake(out string line))
            {
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                if (!commands.Run(line))
                {
                    break;
                }
            }
            else if (lines.IsCompleted)
            {
                commands.Run("quit");
                break;
            }
            else
            {
                commands.Frame();
            }
        }
        // Application.Quit from the game ends the loop too; Unity then tells the scripts.
        if (Engine.QuitRequested)
        {
            Engine.SendApplicationQuit();
        }
        server.Stop();
    }
}

// The start: does the engine's part for the game (paths, the game server stand-in, the scene, the frame loop)
// and reads typed commands, one a line.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "save");
        Console.WriteLine("commands: " + Host.Help);
        Console.Write(Host.Command("run 120"));
        string line;
        while (!UnityEngine.Engine.quit && (line = Console.ReadLine()) != null)
            Console.Write(Host.Command(line));
        Host.Stop();
    }
}

// The start: `dotnet run --project example -- dino|helpers`, then one typed command a line
// (README) until `quit` or the end of input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host(args.Length > 0 ? args[0] : "dino");
        string line;
        while (!Player.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            host.Run(line);
        }
    }
}

// The start: a console program that plays the engine's part, one player's command a line from standard input.
using System;
using System.IO;

static class Program
{
    static void Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".breakout");
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data")
                data = args[i + 1];
        Game.Start(data);
        Console.WriteLine("Breakout, data in " + data + ". " + Game.Help);
        string line;
        while ((line = Console.ReadLine()) != null && Game.Run(line, Console.Out))
        {
        }
    }
}

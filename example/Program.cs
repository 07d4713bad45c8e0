// The host's part that Unity's player would be: starts the game and runs the commands read from stdin, one a line.
using System;

public static class Program
{
    public static void Main()
    {
        Commands.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Echo piped commands so that the output reads as a session.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            bool more = Commands.Run(line, out string output);
            if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
            if (!more) break;
        }
        Commands.Quit();
    }
}

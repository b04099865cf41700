// The host's start: runs the game from scene 0 (or the scene the first command names) and takes the
// player's commands from the arguments, one an argument, or else from standard input, one a line.
using System;
using System.Collections.Generic;

static class Program
{
    static IEnumerable<string> Commands(string[] args)
    {
        if (args.Length > 0)
        {
            foreach (string arg in args) yield return arg;
            yield break;
        }
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) yield return line;
    }

    static int Main(string[] args)
    {
        var host = new Host();
        foreach (string command in Commands(args))
        {
            try { Console.Write(host.Run(command)); }
            catch (InvalidOperationException e) { Console.WriteLine(e.Message); }
            if (host.Quit) break;
        }
        return 0;
    }
}

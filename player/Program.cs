// Starts the game: boots, then reads input lines from standard input, or from the file named as the
// argument, and prints the screen after the boot and after each line. The screens go to standard
// output; the game's log (Debug.Log) goes to standard error.
//   dotnet run --project player [input-file]
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            TextWriter screen = Console.Out;
            Console.SetOut(Console.Error);
            Host.Boot();
            screen.Write(Host.Screen());
            string line;
            while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                screen.WriteLine("> " + line.Trim());
                Host.Input(line);
                screen.Write(Host.Screen());
            }
            if (EngineHost.QuitRequested) screen.WriteLine("== quit");
            screen.Flush();
            return 0;
        }
    }
}

// Starts the game: boots, then reads input lines from standard input, or from the file named as the
// argument, and prints the screen after the boot and after each line.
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
            Host.Boot();
            Console.Write(Host.Screen());
            string line;
            while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                Host.Input(line);
                Console.Write(Host.Screen());
            }
            return 0;
        }
    }
}

// The start: `dotnet run --project host` from the repository root loads scene 0, runs it for a
// frame, then reads one command a line from standard input (see README.md).
using System;
using UnityEngine.StandIn;

namespace CardFightPro.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Game.Start();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                try
                {
                    string output = Game.Run(line);
                    if (output.Length > 0)
                    {
                        Console.Write(output.EndsWith("\n") ? output : output + "\n");
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("Error: " + e.Message);
                }
            }
            return 0;
        }
    }
}

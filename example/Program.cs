// The host's part: starts the studio server stand-in and the game, then runs one typed command a
// line from standard input (see README.md).
using System;

namespace SlotMakerHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host.Start();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Host.Run(line);
            }
            Host.server.Dispose();
        }
    }
}

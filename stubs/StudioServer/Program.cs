// Stand-in for the studio's web scripts: starts StudioServer on 127.0.0.1.
// Usage: StudioServer [port] [dataFolder]; else the settings STUDIO_SERVER_PORT (5080) and
// STUDIO_SERVER_DATA (./studio-data).
using System;
using System.Threading;

namespace StudioServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("STUDIO_SERVER_PORT") ?? "5080";
            string data = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("STUDIO_SERVER_DATA") ?? "studio-data";
            StudioServer server = new StudioServer(int.Parse(port), data);
            server.Start();
            Console.WriteLine("StudioServer listening on http://127.0.0.1:" + port + "/ with data in " + data);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using EVEStandard;
using EVEStandard.Enumerations;
using Quesadilla;
using Quesadilla.Classes;
using Quesadilla.Classes.Queues;
using Quesadilla.Classes.SolarSystems;
using Quesadilla.Classes.ZKill;
using Serilog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Points both programs at an in-process stand-in server and gives every test a fresh
    /// Quesadilla state: default configuration, the shipped systems and item types, empty queues.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string Folder = Path.GetDirectoryName(typeof(TestEnvironment).Assembly.Location);
        private static bool started;

        public static void Reset()
        {
            if (!started)
            {
                int port = StartStandIn("[]");
                Environment.SetEnvironmentVariable("ESI_BASE_URL", $"http://localhost:{port}/");
                Environment.SetEnvironmentVariable("ZKILL_REDISQ_URL", $"http://localhost:{port}/listen.php?queueID=");
                Program.ZKillHandler.ZKillFeed.Pause();
                started = true;
            }
            Program.MainConfiguration = Config.Load(Path.Combine(Folder, "no-such-file.json"));
            Program.Universe = new UniverseManager(new EVEStandardAPI("Tests", DataSource.Tranquility, TimeSpan.FromSeconds(10)), Log.Logger);
            Program.Universe.ReadSolarSystems(Path.Combine(Folder, "Quesadilla.Systems.Json"));
            Program.Universe.ReadItemTypes(Path.Combine(Folder, "Quesadilla.ItemTypes.Json"));
            Program.CharacterList = new List<Character>();
            Program.NewAlerts = new ConcurrentQueue<AlertQueueItem>();
            Program.ActiveAlerts = new ConcurrentQueue<AlertQueueItem>();
            Program.ISK.Clear();
            Program.Mining.Clear();
            Program.Combat.Clear();
            Program.ZKillHandler.ZKillKills = new ConcurrentQueue<ZKillKill>();
        }

        /// <summary>
        /// Starts the stand-in server with the given killmail packages and returns its port.
        /// </summary>
        public static int StartStandIn(string killmailsJson)
        {
            string killmails = Path.GetTempFileName();
            File.WriteAllText(killmails, killmailsJson);
            int port = FreePort();
            Thread server = new Thread(() => StandInServer.Program.Main(new[] { port.ToString(), Path.Combine(Folder, "characters.json"), killmails })) { IsBackground = true };
            server.Start();
            // Mono's HttpListener accepts before its Start() has finished setting up, and a connection
            // in that gap crashes the process: connect only once the server waits for its first request.
            for (int i = 0; i < 100 && (server.ThreadState & ThreadState.WaitSleepJoin) == 0; i++)
            {
                Thread.Sleep(50);
            }
            using (new TcpClient("localhost", port)) return port;
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "qtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static int SystemId(string name)
        {
            return Program.Universe.Names[name];
        }
    }
}

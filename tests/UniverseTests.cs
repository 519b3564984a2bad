/*
 * Checks the solar-system graph, its priority queue and the minimap drawing against the shipped
 * systems file. The route test asks UniverseManager for paths between named systems and checks the
 * jump count, the text form, caching by identity and null results. The queue test checks the order
 * of equal priorities. The minimap test draws two routes into bitmaps and reads back the placed
 * systems, the side text and chosen pixels. Each test that uses Program state calls Reset first.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Quesadilla;
using Quesadilla.Classes;
using Quesadilla.Classes.Logfile;
using Quesadilla.Classes.Queues;
using Quesadilla.Classes.SolarSystems;
using Quesadilla.Classes.ZKill;
using Xunit;
using static Tests.TestEnvironment;

namespace Tests
{
    public class UniverseTests
    {
        [Fact]
        public void FindAndCachePathFindsTheShortestRouteCachesItAndGivesNullWithoutOne()
        {
            Reset();
            PathInfo path = Program.Universe.FindAndCachePath(SystemId("K7D-II"), SystemId("NOL-M9"));

            // Three jumps match the three names PathToString gives below; the start system,
            // K7D-II, is not part of that text.
            Assert.Equal(3, path.TotalJumps);
            Assert.Equal("8QT-H4 -> 1DQ1-A -> NOL-M9", Program.Universe.PathToString(path));
            // A second request for the same pair returns the very object from the first, so the
            // route is cached by its endpoints.
            Assert.Same(path, Program.Universe.FindAndCachePath(SystemId("K7D-II"), SystemId("NOL-M9")));
            // Unreachable targets give null rather than throwing, whether named or given by raw
            // id.
            Assert.Null(Program.Universe.FindAndCachePath(SystemId("K7D-II"), SystemId("Jita")));
            Assert.Null(Program.Universe.FindAndCachePath(SystemId("K7D-II"), 31000005));
        }

        /// <summary>
        /// PriorityQueueNode is the base type the heap requires. Name only labels each node so the
        /// dequeue order can be compared.
        /// </summary>
        private class Node : PriorityQueueNode
        {
            public string Name { get; set; }
        }

        [Fact]
        public void HeapPriorityQueueGivesLowestPriorityFirstThenInsertionOrder()
        {
            // A capacity of 8 leaves room for all six nodes.
            HeapPriorityQueue<Node> queue = new HeapPriorityQueue<Node>(8);
            // Equal priorities are enqueued interleaved, a1, a2 and a3 at 1.0 and b1 and b2 at
            // 2.0. The expected order then shows ties leave in insertion order, which a plain
            // binary heap does not give by itself.
            foreach ((string name, double priority) in new[] { ("c", 3.0), ("a1", 1.0), ("b1", 2.0), ("a2", 1.0), ("b2", 2.0), ("a3", 1.0) })
            {
                queue.Enqueue(new Node() { Name = name }, priority);
            }

            List<string> order = new List<string>();
            while (queue.Count > 0) order.Add(queue.Dequeue().Name);

            Assert.Equal(new[] { "a1", "a2", "a3", "b1", "b2", "c" }, order);
        }

        [Fact]
        public void ClipMiniMapDrawsTheRouteWithItsNeighboursAndListsIntelAndKills()
        {
            Reset();
            PathInfo path = Program.Universe.FindAndCachePath(SystemId("K7D-II"), SystemId("1DQ1-A"));
            // An active alert on the route supplies the report text that the map is expected to
            // copy into extraInformation.
            Program.EnqueueActiveAlert(new AlertQueueItem() { Path = path, Entry = new LogEntry() { LineContent = "1DQ1-A red gang" } });
            // A kill placed on 1DQ1-A is expected to produce the ZKILL entry in extraInformation.
            Program.Universe.SolarSystems[SystemId("1DQ1-A")].Kills = new List<ZKillKill>() { new ZKillKill() { SolarSystemName = "1DQ1-A", VictimShipName = "Rifter", VictimCharacterName = "Bravo Pilot" } };
            string extraInformation = "";
            List<MinimapSystem> systems = new List<MinimapSystem>();
            Config c = Program.MainConfiguration;

            // The bitmap is drawn over and returned at its own size. extraInformation and systems
            // are filled by reference with the side text and with each placed system and its pixel
            // position.
            Image image = ImageGenerator.ClipMiniMap(new Bitmap(300, 200), path, 1, c.MainWindowMapScale, false, ref extraInformation, ref systems, true, true, Color.Blue,
                Color.Gray, Color.DimGray, Color.Red, Color.White, Color.Pink, Color.Red, Color.Green, Color.Yellow, Color.Red, Color.Orange, Color.Aqua, Color.DarkGreen, Color.Cyan,
                null, null, null);

            Assert.Equal(new Size(300, 200), image.Size);
            Assert.Contains("1DQ1-A red gang", extraInformation);
            Assert.Contains("ZKILL", extraInformation);
            // The route K7D-II, 8QT-H4, 1DQ1-A gives three names and the other three are drawn as
            // neighbours. Every position must fall inside the 300 by 200 bitmap.
            Assert.Equal(new[] { "1DQ1-A", "3-DMQT", "8QT-H4", "K7D-II", "NOL-M9", "T5ZI-S" }, systems.Select(o => o.solarSystem.Name).OrderBy(o => o));
            Assert.True(systems.All(o => o.X >= 0 && o.X < 300 && o.Y >= 0 && o.Y < 200));

            // A route short enough that the map is drawn unscaled still gets its incursion cloud
            // and kill ring at their fallback sizes.
            path = Program.Universe.FindAndCachePath(SystemId("K7D-II"), SystemId("8QT-H4"));
            // Marking the destination as an incursion makes the map draw its cloud there.
            Program.Universe.SolarSystems[SystemId("8QT-H4")].Incursion = true;
            Program.Universe.SolarSystems[SystemId("8QT-H4")].Kills = Program.Universe.SolarSystems[SystemId("1DQ1-A")].Kills;
            // This route is the single jump from K7D-II to 8QT-H4, so 8QT-H4 is the toSystem read
            // back below.
            Bitmap map = (Bitmap)ImageGenerator.ClipMiniMap(new Bitmap(300, 300), path, 0, 100, false, ref extraInformation, ref systems, false, false, Color.Blue,
                Color.Gray, Color.DimGray, Color.Red, Color.White, Color.Pink, Color.Red, Color.Green, Color.Yellow, Color.Magenta, Color.Orange, Color.Aqua, Color.DarkGreen, Color.Cyan,
                null, null, null);
            MinimapSystem to = systems.Single(o => o.toSystem);
            // Pixels straight below the destination sample the drawing. At 40 pixels down the
            // incursion colour is still present, at 80 it is not, and at 12 the kill colour shows,
            // which bounds both fallback sizes.
            Assert.Equal(Color.DarkGreen.ToArgb(), map.GetPixel(to.X, to.Y + 40).ToArgb());
            Assert.NotEqual(Color.DarkGreen.ToArgb(), map.GetPixel(to.X, to.Y + 80).ToArgb());
            Assert.Equal(Color.Magenta.ToArgb(), map.GetPixel(to.X, to.Y + 12).ToArgb());
        }
    }
}

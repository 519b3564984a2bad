/*
 * Tests the program's shared alert queues and its per-hour ISK and mining figures, all of which
 * are static state, so each test calls Reset first. Alerts are built with real paths from the
 * loaded universe that start at K7D-II unless a test swaps the path. The assertions pin down how a
 * second alert for an already queued system is treated, which active alerts expire, and which
 * characters and lines the hourly totals include.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quesadilla;
using Quesadilla.Classes;
using Quesadilla.Classes.Logfile;
using Quesadilla.Classes.Queues;
using Xunit;
using static Tests.TestEnvironment;

namespace Tests
{
    public class AlertAndRateTests
    {
        /// <summary>
        /// secondsAgo backdates the entry's TimeAdded, and that timestamp is what the expiry test
        /// relies on to make an alert old.
        /// </summary>
        private static AlertQueueItem Alert(string to, string text, int secondsAgo = 0)
        {
            return new AlertQueueItem()
            {
                Path = Program.Universe.FindAndCachePath(SystemId("K7D-II"), SystemId(to)),
                AlertText = text,
                Entry = new LogEntry() { TimeAdded = DateTime.Now.AddSeconds(-secondsAgo) }
            };
        }

        [Fact]
        public void EnqueueNewAlertDropsADuplicateSystemAndTakesABetterPath()
        {
            Reset();
            Program.EnqueueNewAlert(Alert("T5ZI-S", "first"), Program.NewAlerts);
            // This second alert for T5ZI-S has the same three-jump route as the first, so it is
            // dropped and its text never appears.
            Program.EnqueueNewAlert(Alert("T5ZI-S", "same system"), Program.NewAlerts);
            // A one-jump path from 1DQ1-A is shorter, so this alert replaces the queued T5ZI-S one
            // instead of being dropped.
            AlertQueueItem better = Alert("T5ZI-S", "better");
            better.Path = Program.Universe.FindAndCachePath(SystemId("1DQ1-A"), SystemId("T5ZI-S"));
            Program.EnqueueNewAlert(better, Program.NewAlerts);
            Program.EnqueueNewAlert(Alert("NOL-M9", "other system"), Program.NewAlerts);

            Assert.Equal(new[] { "better", "other system" }, Program.NewAlerts.Select(o => o.AlertText));
            Assert.Equal(1, Program.NewAlerts.First().Path.TotalJumps);
            // RouteText lists the systems after the start, so K7D-II to NOL-M9 reads 8QT-H4,
            // 1DQ1-A, NOL-M9.
            Assert.Equal("8QT-H4 -> 1DQ1-A -> NOL-M9", Program.NewAlerts.Last().RouteText);
        }

        [Fact]
        public void ExpireAlertsRemovesOnlyOldAlertsAndDetachesThemFromTheirSystem()
        {
            Reset();
            // An alert 400 seconds old is expired while a fresh one is not, so the age limit lies
            // somewhere between zero and 400 seconds.
            Program.EnqueueActiveAlert(Alert("T5ZI-S", "old", 400));
            Program.EnqueueActiveAlert(Alert("NOL-M9", "new"));

            // ExpireAlerts returns how many alerts it removed. It also takes each removed alert
            // out of its solar system's Alerts list.
            Assert.Equal(1, Program.ExpireAlerts());
            Assert.Equal("new", Program.ActiveAlerts.Single().AlertText);
            Assert.Empty(Program.Universe.SolarSystems[SystemId("T5ZI-S")].Alerts);
            Assert.Single(Program.Universe.SolarSystems[SystemId("NOL-M9")].Alerts);
        }

        [Fact]
        public void RatesCountTheLastHourOfKnownCharactersAndSummariseByItem()
        {
            Reset();
            Program.CharacterList.Add(new Character() { CharacterName = "Alpha Pilot" });
            Program.CharacterList.Add(new Character() { CharacterName = "Bravo Pilot" });
            // Only the last hour counts, so the two-hour-old million is left out. 1234.7 plus
            // Bravo's 250 is 1484.7, yet the expected text is 1,484, so the fraction is dropped
            // rather than rounded.
            Program.ISK["Alpha Pilot"] = new List<IskLine>() { new IskLine() { TimeAdded = DateTime.Now.AddHours(-2), IskAmount = 1000000 }, new IskLine() { TimeAdded = DateTime.Now, IskAmount = 1234.7 } };
            Program.ISK["Bravo Pilot"] = new List<IskLine>() { new IskLine() { TimeAdded = DateTime.Now, IskAmount = 250 } };
            // Not Listed is absent from CharacterList, so its 5000 stays out of the total for an
            // empty filter.
            Program.ISK["Not Listed"] = new List<IskLine>() { new IskLine() { TimeAdded = DateTime.Now, IskAmount = 5000 } };
            Program.Mining["Alpha Pilot"] = new List<MiningLine>() { new MiningLine() { TimeAdded = DateTime.Now, MiningItem = "Veldspar", MiningAmount = 1000, WastageAmount = 100 } };
            Program.Mining["Bravo Pilot"] = new List<MiningLine>() { new MiningLine() { TimeAdded = DateTime.Now, MiningItem = "Veldspar", MiningAmount = 500 }, new MiningLine() { TimeAdded = DateTime.Now, MiningItem = "Scordite", MiningAmount = 20 } };

            Assert.Equal(1484.ToString("#,##0 ISK"), Program.GetIskLastHour(""));
            Assert.Equal("250 ISK", Program.GetIskLastHour("Bravo Pilot"));
            // A toon that matches no character gives an empty string, not 0 ISK.
            Assert.Equal("", Program.GetIskLastHour("Nobody"));
            // Mined amounts 1000, 500 and 20 sum to 1,520, and Alpha's 100 wastage follows the
            // dash. The trailing space is part of the format.
            Assert.Equal(1520.ToString("N0") + " - 100 ", Program.GetMiningLastHour(""));
            // With true, the result carries a Summary entry that merges items across characters.
            // Veldspar becomes 1000 + 500 = 1500 with 100 wastage, listed ahead of Scordite's 20
            // with none.
            List<MiningDetails> summary = Program.GetMiningLastHourDetail("", true)["Summary"];
            Assert.Equal(new[] { "Veldspar:1500:100", "Scordite:20:0" }, summary.Select(o => $"{o.MiningItem}:{o.MiningAmount}:{o.WastageAmount}"));
            // An empty map of details gives an empty summary.
            Assert.Empty(Program.MiningItemSummary(new Dictionary<string, List<MiningDetails>>()));
        }
    }
}

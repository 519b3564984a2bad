/*
 * Drives LogWatcher end to end: it writes game-style log files into a temporary folder, calls
 * Tick, then reads what landed in the program's static lists. Chat logs are written as UTF-16 with
 * a byte-order mark and a channel header, the game log as UTF-8, and each chat or game line gets a
 * timestamp prefix. The tests cover intel alerts and their filters, Local channel system tracking,
 * and game log ISK, mining, combat and notification lines. Each test calls Reset first so the
 * shared state starts empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Quesadilla;
using Quesadilla.Classes;
using Quesadilla.Classes.Configuration;
using Quesadilla.Classes.Logfile;
using Quesadilla.Classes.Queues;
using Xunit;
using static Tests.TestEnvironment;

namespace Tests
{
    public class LogWatcherTests
    {
        private const string INTEL_FILE = "delve.imperium_20261213_100000_90000001.txt";

        private static string Header(string channel)
        {
            // The header copies a chat log's layout: dashed rules around Channel ID, Channel Name,
            // Listener and Session started, with CRLF line ends. Alpha Pilot is the listener in
            // every chat file.
            return "\r\n\r\n  ---------------------------------------------------------------\r\n\r\n  Channel ID:      " + channel + "\r\n  Channel Name:    " + channel
                + "\r\n  Listener:        Alpha Pilot\r\n  Session started: 2026.12.13 10:00:00\r\n  ---------------------------------------------------------------\r\n\r\n";
        }

        private static void Append(string file, Encoding encoding, params string[] lines)
        {
            // Append mode with FileShare.ReadWrite lets the test add lines while another handle
            // may have the same file open.
            using (FileStream stream = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                // Lines that start with "(" (game log) or contain " > " (chat) get a timestamp
                // prefix and CRLF. Anything else, such as a header or the byte-order mark, is
                // written as given.
                byte[] bytes = encoding.GetBytes(string.Concat(lines.Select(o => o.StartsWith("(") || o.Contains(" > ") ? "[ 2026.12.13 10:00:00 ] " + o + "\r\n" : o)));
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        private static LogWatcher Watch(string folder, LogFileType logType, string channel = null)
        {
            LogWatcher watcher = new LogWatcher(channel, logType, "test") { LogFolder = folder };
            watcher.StartWatch();
            return watcher;
        }

        /// <summary>
        /// Writes the intel lines to a new channel log and returns the alert texts they raised.
        /// </summary>
        private static string[] IntelAlerts(params string[] lines)
        {
            string folder = TempFolder();
            LogWatcher watcher = Watch(folder, LogFileType.ChatIntel, "delve.imperium");
            // The byte-order mark goes in as U+FEFF text, which Encoding.Unicode writes as the
            // little-endian mark; GetBytes adds no preamble on its own.
            Append(Path.Combine(folder, INTEL_FILE), Encoding.Unicode, "\uFEFF" + Header("delve.imperium"));
            Append(Path.Combine(folder, INTEL_FILE), Encoding.Unicode, lines);
            // Here the watcher starts before the file exists, and every line written after that is
            // read as new.
            watcher.Tick();
            return Program.NewAlerts.Select(o => o.AlertText).ToArray();
        }

        private static AlertConfig HomeAlert()
        {
            // Enables the first rule with Home range; the other rules keep the state they were
            // loaded with.
            AlertConfig home = Program.MainConfiguration.AlertConfiguration.Find(o => o.AlertRangeType == AlertConfigRangeType.Home);
            home.Enabled = true;
            return home;
        }

        [Fact]
        public void AnIntelLineAppendedAfterTheStartBecomesAnAlert()
        {
            Reset();
            HomeAlert();
            string folder = TempFolder();
            string file = Path.Combine(folder, INTEL_FILE);
            // The Old Scout line is already in the file when StartWatch runs, so it raises no
            // alert, though NOL-M9 is as many jumps away as T5ZI-S.
            Append(file, Encoding.Unicode, "\uFEFF" + Header("delve.imperium"), "Old Scout > NOL-M9 history");
            LogWatcher watcher = Watch(folder, LogFileType.ChatIntel, "delve.imperium");
            Append(file, Encoding.Unicode, "Some Scout > t5zi-s 2x hostile gang");
            watcher.Tick();

            AlertQueueItem alert = Program.NewAlerts.Single();
            // The text gives jumps, home system and route. Lower-case t5zi-s in the line is
            // matched to T5ZI-S, and LineContent keeps only what follows the speaker's name.
            Assert.Equal("3->K7D-II : 8QT-H4 -> 1DQ1-A -> T5ZI-S", alert.AlertText);
            Assert.Equal("3 jumps from K7D-II in T5ZI-S", alert.MenuText);
            Assert.Equal("t5zi-s 2x hostile gang", alert.Entry.LineContent);
            Assert.Equal("xylophone", alert.SoundFile);
        }

        [Fact]
        public void IntelRulesIgnoreStringsAndSystemsKeepRangeBoundsAndMatchTextTriggers()
        {
            Reset();
            AlertConfig home = HomeAlert();
            Program.MainConfiguration.ignoreSystems.Add(SystemId("NOL-M9"));
            // Nothing alerts here. "clr" matches an ignore string and NOL-M9 is in ignoreSystems,
            // while the 0SHT-A line and the line naming no system also raise nothing under the
            // default Home bounds.
            Assert.Empty(IntelAlerts("A > T5ZI-S clr", "A > NOL-M9 neut", "A > 0SHT-A six jumps", "A > nothing here"));

            // With the bound set to at most two jumps, the three-jump T5ZI-S is dropped and the
            // two-jump 1DQ1-A alerts.
            home.Jumps2Comparison = AlertConfigJumpsComparison.LessThanEqual;
            home.Jumps2Number = 2;
            Assert.Equal(new[] { "2->K7D-II : 8QT-H4 -> 1DQ1-A" }, IntelAlerts("A > T5ZI-S", "A > 1DQ1-A"));

            Reset();
            HomeAlert();
            // T5ZI-S is three jumps, over this limit of 2, so the first line gives no range alert,
            // and chess and less do not fire the ess trigger. The ESS line does fire it despite
            // the upper case, and the alert names its speaker.
            Program.MainConfiguration.IgnoreAsTooManyJumps = 2;
            Program.MainConfiguration.AlertConfiguration.Find(o => o.TriggerText == "ess").Enabled = true;
            Assert.Equal(new[] { "ESS robbery ESS hit by reds reported by Scout B" }, IntelAlerts("Scout A > T5ZI-S chess less", "Scout B > ESS hit by reds"));
        }

        [Fact]
        public void LocalLogAddsItsListenerAndFollowsItsSystem()
        {
            Reset();
            string folder = TempFolder();
            LogWatcher watcher = Watch(folder, LogFileType.Local);
            string file = Path.Combine(folder, "Local_20261213_100000_90000001.txt");
            // Only the EVE System line moves the character; the same channel-change text from
            // Alpha Pilot is not taken as a location.
            Append(file, Encoding.Unicode, "\uFEFF" + Header("Local"), "EVE System > Channel changed to Local : 1DQ1-A", "Alpha Pilot > Channel changed to Local : Jita");
            watcher.Tick();

            // No character was added beforehand, so Alpha Pilot comes from the chat header's
            // Listener alone.
            Character alpha = Program.CharacterList.Single();
            Assert.Equal("Alpha Pilot", alpha.CharacterName);
            Assert.Equal("1DQ1-A", alpha.Location);
            Assert.Equal(SystemId("1DQ1-A"), alpha.LocationId);
        }

        [Fact]
        public void GameLogLinesBecomeIskMiningCombatAndAlerts()
        {
            Reset();
            Character alpha = new Character() { CharacterName = "Alpha Pilot" };
            Program.CharacterList.Add(alpha);
            string folder = TempFolder();
            LogWatcher watcher = Watch(folder, LogFileType.Game);
            // Kept in a variable so the same faction-spawn line can be written again later.
            string faction = "(combat) <b>95</b> <font size=10>to</font> <b>Dread Guristas Despoiler</b> - Light Missile - Hits";
            string file = Path.Combine(folder, "20261213_100000_90000001.txt");
            // The game log has no byte-order mark, and its own header's Listener line ties every
            // parsed line to Alpha Pilot.
            Append(file, Encoding.UTF8, "------\r\n  Gamelog\r\n  Listener: Alpha Pilot\r\n------\r\n",
                "(bounty) <font size=12><b><color=0xff00aa00>46,875 ISK</b> added to next bounty payout",
                "(mining) You mined <color=#ff8dc169>1,200</color> units of <color=#ffffffff><font size=12>Veldspar</font>",
                "(mining) Additional <color=#ff8dc169>150</color> units depleted from asteroid as residue",
                "(combat) <color=0xff00ffff><b>245</b> <color=0x77ffffff><font size=10>from</font> <b>Dread Guristas Irregular</b><font size=10> - Heavy Missile - Hits",
                faction,
                "(combat) <b>120 GJ</b> energy neutralized by <b>Neut Pilot</b> - Medium Energy Neutralizer II",
                "(combat) <b>300</b> remote armor repaired to <b>Friend Pilot</b> - Large Remote Armor Repairer II",
                "(notify) Your cloak deactivates due to proximity to a nearby Rifter.",
                "(notify) Strip Miner I deactivates as your ore hold is full.",
                "(notify) Miner II deactivates due to the destruction of the asteroid it was targeting.");
            watcher.Tick();

            // 46,875 ISK is read past its group separator as 46875.
            Assert.Equal(46875, Program.ISK["Alpha Pilot"].Single().IskAmount);
            // The residue line becomes its own row, with zero mined and 150 wastage, under
            // Veldspar, though the line itself names no item.
            Assert.Equal(new[] { "Veldspar:1200:0", "Veldspar:0:150" }, Program.Mining["Alpha Pilot"].Select(o => $"{o.MiningItem}:{o.MiningAmount}:{o.WastageAmount}"));
            // "from" gives Received true and "to" false. Neut and remote-repair amounts go in
            // their own fields, with "120 GJ" read as 120.
            Assert.Equal(new[] { "Dread Guristas Irregular:True:245:0:0", "Dread Guristas Despoiler:False:95:0:0", "Neut Pilot:True:0:120:0", "Friend Pilot:False:0:0:300" },
                Program.Combat["Alpha Pilot"].Select(o => $"{o.Entity}:{o.Received}:{o.DamageAmount}:{o.NeutAmount}:{o.ArmorAmount}"));
            // A character found less than CustomTriggerEverySeconds ago counts as just alerted.
            Assert.Equal(new[] { "Decloak by a nearby Rifter", "Alpha Pilot cargo full", "Alpha Pilot rock depleated" }, Program.NewAlerts.Select(o => o.AlertText));
            // The decloak alert is flagged isDecloak and the depleted-rock alert isMiningOver.
            Assert.True(Program.NewAlerts.First().isDecloak && Program.NewAlerts.Last().isMiningOver);

            // Once that time has passed one faction line alerts, and the next one at once does not.
            alpha.LastFactionAlert = DateTime.Now.AddHours(-1);
            Append(file, Encoding.UTF8, faction, faction);
            watcher.Tick();
            // The three earlier alerts are still queued, so Skip(3) must leave exactly the one
            // spawn alert, whose text is Spawn followed by the entity name.
            Assert.Equal("Spawn Dread Guristas Despoiler", Program.NewAlerts.Skip(3).Single().AlertText);
        }
    }
}

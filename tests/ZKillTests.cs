using System;
using System.IO;
using System.Linq;
using System.Threading;
using Quesadilla;
using Quesadilla.Classes.SolarSystems;
using Quesadilla.Classes.ZKill;
using Xunit;
using static Tests.TestEnvironment;

namespace Tests
{
    public class ZKillTests
    {
        /// <summary>
        /// The stand-in's own killmails file: a kill in 1DQ1-A, the same kill again, and a kill in
        /// a system that the systems file does not hold.
        /// </summary>
        public static string StandInKillmails()
        {
            return File.ReadAllText(Path.Combine(Folder, "killmails.json"));
        }

        [Fact]
        public void TheFeedRaisesEachKillWithItsValueShortened()
        {
            Reset();
            Environment.SetEnvironmentVariable("ZKILL_REDISQ_URL", $"http://localhost:{StartStandIn(StandInKillmails())}/listen.php?queueID=");
            // Built after the environment variable changes so it targets the new server. No Resume
            // call follows, so the wait below relies on the new feed polling on its own.
            ZKillRedisQ feed = new ZKillRedisQ();
            ZKillKill kill = null;
            using (ManualResetEventSlim raised = new ManualResetEventSlim())
            {
                feed.ZKillEventHandler += (sender, e) =>
                {
                    // Pausing first keeps later killmails, such as the duplicate, from overwriting
                    // kill before the asserts run.
                    feed.Pause();
                    kill = e.Kill;
                    raised.Set();
                };
                Assert.True(raised.Wait(TimeSpan.FromSeconds(20)));
            }

            Assert.Equal(1001, kill.ID);
            // TotalValue is text: the killmail's value is shortened to millions with an "m"
            // suffix.
            Assert.Equal("12m", kill.TotalValue);
            Assert.Equal(SystemId("1DQ1-A"), kill.SolarSystemId);
            Assert.Equal(90000001, kill.KillerCharacterId);
            Assert.Equal(90000002, kill.VictimCharacterId);
        }

        [Fact]
        public void AKillIsQueuedOnceAndExpiresFromQueueAndSystem()
        {
            Reset();
            SolarSystem system = Program.Universe.SolarSystems[SystemId("1DQ1-A")];
            ZKillKill kill = new ZKillKill() { ID = 1001, SolarSystemId = system.Id, VictimCharacterId = 90000002, TimeAdded = DateTime.Now };
            Program.ZKillHandler.EnqueueZKillAlert(kill, system);
            // The same ID 1001 is enqueued again without a victim id and must be dropped. The
            // single queued kill is therefore the first one, with its victim name looked up from
            // 90000002.
            Program.ZKillHandler.EnqueueZKillAlert(new ZKillKill() { ID = 1001, SolarSystemId = system.Id, TimeAdded = DateTime.Now }, system);

            Assert.Equal("Bravo Pilot", Program.ZKillHandler.ZKillKills.Single().VictimCharacterName);
            Assert.Single(system.Kills);
            // A kill added just now is within the expiry window, so nothing is removed.
            Assert.Equal(0, Program.ZKillHandler.ExpireZKillQueue());

            // Back-dating the kill one second past ExpireZKillSeconds makes the next expiry pass
            // remove it from the handler queue and from the system's list and mark it Expired.
            kill.TimeAdded = DateTime.Now.AddSeconds(-Program.MainConfiguration.ExpireZKillSeconds - 1);
            Assert.Equal(1, Program.ZKillHandler.ExpireZKillQueue());
            Assert.Empty(Program.ZKillHandler.ZKillKills);
            Assert.Empty(system.Kills);
            Assert.True(kill.Expired);
        }
    }
}

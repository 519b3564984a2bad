using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quesadilla;
using Quesadilla.Classes;
using Xunit;
using static Tests.TestEnvironment;

namespace Tests
{
    public class QuesadillaWindowTests
    {
        [Fact]
        public void TheWindowTurnsANearKillIntoAnActiveAlertAndTakesSavedSettings()
        {
            Reset();
            string startFolder = Environment.CurrentDirectory;
            // Anything written relative to the current directory now lands in an empty folder of
            // its own.
            Environment.CurrentDirectory = TempFolder();
            Environment.SetEnvironmentVariable("ZKILL_REDISQ_URL", $"http://localhost:{StartStandIn(ZKillTests.StandInKillmails())}/listen.php?queueID=");
            try
            {
                using (Program.MainWindow = new Quesadilla.Quesadilla())
                {
                    Program.MainWindow.Show();
                    Program.ZKillHandler.ZKillFeed.Resume();
                    DateTime until = DateTime.Now.AddSeconds(20);
                    // Pumps the UI message loop on the test thread until an alert turns active or
                    // 20 seconds pass. On timeout the queue is still empty and Single() below
                    // throws.
                    while (Program.ActiveAlerts.IsEmpty && DateTime.Now < until)
                    {
                        Application.DoEvents();
                    }
                    // Pausing keeps further killmails from adding kills or alerts while the
                    // assertions run.
                    Program.ZKillHandler.ZKillFeed.Pause();

                    Assert.Equal("Bravo Pilot died to Alpha Pilot in 1DQ1-A", Program.ActiveAlerts.Single().AlertText);
                    Assert.Equal(2, Program.ActiveAlerts.Single().Path.TotalJumps);
                    Assert.Equal("Rifter", Program.ZKillHandler.ZKillKills.Single().VictimShipName);
                    Assert.Contains(Program.Sounds, o => o.SoundName == "quiet_click");

                    // Settings are changed on a duplicate and passed to
                    // SaveAndReloadConfiguration. The next three asserts expect it both to apply
                    // them to the open window and to write them to the configuration file.
                    Config settings = Program.MainConfiguration.Duplicate();
                    settings.StayOnTop = false;
                    settings.MainWindowBackgroundColour = Color.Navy;
                    Program.SaveAndReloadConfiguration(settings);

                    Assert.False(Program.MainWindow.TopMost);
                    Assert.Equal(Color.Navy.ToArgb(), Program.MainWindow.BackColor.ToArgb());
                    Assert.False(Config.Load(Program.configuration_filename).StayOnTop);
                    Program.MainWindow.Close();
                }
                Assert.True(File.Exists(Program.CHARACTER_CACHE_FILE));
            }
            finally
            {
                Environment.CurrentDirectory = startFolder;
            }
        }
    }
}

/*
 * Builds its controls in code, then on Load sets up Program's resources and log watchers,
 * subscribes to the zKillboard feed and starts the timer. Each tick increments one counter, and
 * every periodic task runs when that counter is a multiple of its own configured tick count: log
 * polling, process refresh, showing new alerts, expiry, combat totals, and rates with the minimap.
 * Alerts reach the screen in two steps: producers queue them on Program.NewAlerts and
 * ShowNewAlerts moves them to the active alerts. Closing stops the timer, stores the window bounds
 * in the configuration and writes the character cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quesadilla.Classes;
using Quesadilla.Classes.Events;
using Quesadilla.Classes.Queues;
using Quesadilla.Classes.SolarSystems;
using Quesadilla.Classes.ZKill;
using Quesadilla.Forms;
using Serilog;
using Serilog.Sinks.WinForms;

namespace Quesadilla
{
    /// <summary>
    /// The main window: the log, the ISK, mining and alert line, the combat line and the minimap of
    /// the newest alert. Its timer drives the log watchers, the process list, the alerts and the
    /// expiry of old entries.
    /// </summary>
    public class Quesadilla : Form
    {
        /// <summary>
        /// A relative path, so the CSV is written in the process's current directory.
        /// </summary>
        private const string DPS_CSV_FILE = "Quesadilla.DPS.csv";

        private readonly RichTextBoxLogControl logControl = new RichTextBoxLogControl() { Dock = DockStyle.Fill };
        private readonly Button settingsButton = new Button() { Text = "Settings", AutoSize = true };
        private readonly Label iskLabel = new Label() { AutoSize = true };
        private readonly Label miningLabel = new Label() { AutoSize = true };
        private readonly Label alertsLabel = new Label() { AutoSize = true };
        private readonly Label mouseOverLabel = new Label() { AutoSize = true };
        private readonly Label combatLabel = new Label() { AutoSize = true };
        private readonly Panel minimapPanel = new Panel() { Dock = DockStyle.Bottom };
        private readonly PictureBox minimap = new PictureBox() { Dock = DockStyle.Left };
        private readonly Label extraInformationLabel = new Label() { Dock = DockStyle.Fill };
        /// <summary>
        /// A WinForms timer, so Timer_Tick runs on the window's thread and may update controls
        /// directly.
        /// </summary>
        private readonly Timer timer = new Timer();
        /// <summary>
        /// Filled by ClipMiniMap through ref and read by Minimap_MouseMove to find the system under
        /// the pointer.
        /// </summary>
        private List<MinimapSystem> minimapSystems = new List<MinimapSystem>();
        /// <summary>
        /// Counts timer ticks since start; each schedule in Timer_Tick tests a multiple of it.
        /// </summary>
        private long ticks;

        public Quesadilla()
        {
            FlowLayoutPanel topPanel = new FlowLayoutPanel() { Dock = DockStyle.Top, AutoSize = true };
            topPanel.Controls.AddRange(new Control[] { settingsButton, iskLabel, miningLabel, alertsLabel, mouseOverLabel, combatLabel });
            minimapPanel.Controls.Add(extraInformationLabel);
            minimapPanel.Controls.Add(minimap);
            // Docking is laid out from the back of the z-order, the last added control, so the top
            // and bottom panels take their space first and the Fill log gets the rest; the minimap
            // panel works the same way with its Fill label and Left picture.
            Controls.Add(logControl);
            Controls.Add(topPanel);
            Controls.Add(minimapPanel);
            // Manual placement lets the stored InitialPosition take effect instead of the default
            // location.
            StartPosition = FormStartPosition.Manual;

            // Each click opens a new modal settings form, which takes a fresh copy of the
            // configuration.
            settingsButton.Click += (sender, e) => new SettingsForm().ShowDialog(this);
            minimap.MouseMove += Minimap_MouseMove;
            timer.Tick += Timer_Tick;
            Load += Quesadilla_Load;
            FormClosing += Quesadilla_FormClosing;
            // Called here so the interval is set before Load starts the timer.
            ReloadConfiguration();
        }

        /// <summary>
        /// Applies the window settings of Program.MainConfiguration.
        /// </summary>
        public void ReloadConfiguration()
        {
            Config config = Program.MainConfiguration;
            Text = "Quesadilla " + Program.version;
            Location = config.InitialPosition;
            Size = new Size(config.WindowSize.X, config.WindowSize.Y);
            TopMost = config.StayOnTop;
            BackColor = config.MainWindowBackgroundColour;
            ForeColor = config.MainWindowTextColour;
            logControl.BackColor = config.MainWindowLogBackgroundColour;
            logControl.ForeColor = config.MainWindowLogTextColour;
            iskLabel.ForeColor = config.ISKColour;
            miningLabel.ForeColor = config.MiningColour;
            alertsLabel.ForeColor = config.AlertsOutstandingColour;
            mouseOverLabel.ForeColor = config.MainWindowMouseoverSystemColour;
            extraInformationLabel.ForeColor = config.MainWindowExtraInformationColour;
            minimapPanel.Visible = config.ShowMinimap;
            minimapPanel.Height = config.MinimapHeight;
            // The minimap keeps a 3:2 shape: a height of 200 gives a width of 300.
            minimap.Width = config.MinimapHeight * 3 / 2;
            // Timer.Interval must be above zero, or WinForms throws ArgumentOutOfRangeException.
            timer.Interval = config.TickMiliseconds;
        }

        private void Quesadilla_Load(object sender, EventArgs e)
        {
            // Resources and watchers are set up before the timer starts, so no tick runs before
            // the watchers exist.
            Program.InitializeResources();
            Program.SetupLogfileWatchers();
            Program.StartLogfileWatchers();
            Program.ZKillHandler.ZKillFeed.ZKillEventHandler += ZKillFeed_ZKillEventHandler;
            timer.Start();
        }

        private void Quesadilla_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer.Stop();
            // When maximized or minimized, RestoreBounds gives the normal-state bounds, so the
            // saved size is the one used at the next start.
            Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            Program.MainConfiguration.InitialPosition = bounds.Location;
            Program.MainConfiguration.WindowSize = new Point(bounds.Width, bounds.Height);
            Program.Universe.WriteESICharacters(Program.CHARACTER_CACHE_FILE);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Config config = Program.MainConfiguration;
            // Each HowManyTicks value must be nonzero, as zero makes the modulo throw
            // DivideByZeroException. Example: with TickMiliseconds 100 and
            // HowManyTicksBeforeLogfileCheck 10, logs are polled at ticks 10, 20, 30 and so on,
            // once a second.
            ticks++;
            if (ticks % config.HowManyTicksBeforeLogfileCheck == 0)
            {
                Program.LogfileWatchersProcessing();
            }
            if (ticks % config.HowManyTicksRefreshProcesses == 0)
            {
                Program.ProcessMonitorHandler.Refresh();
            }
            if (ticks % config.HowManyTicksBeforeAlert == 0)
            {
                ShowNewAlerts();
            }
            if (ticks % config.HowManyTicksBeforeCleardown == 0)
            {
                Program.ExpireAlerts();
                Program.ExpireCombat();
                Program.ExpireISK();
                Program.ExpireMining();
                Program.ZKillHandler.ExpireZKillQueue();
            }
            if (ticks % config.HowManyTicksBeforeDPSGraphUpdate == 0)
            {
                ShowCombat(config);
            }
            if (ticks % config.HowManyTicksMapAnimation == 0)
            {
                ShowRatesAndMinimap(config);
            }
        }

        /// <summary>
        /// Moves the waiting alerts to the active ones, logs them and plays their sound.
        /// </summary>
        private void ShowNewAlerts()
        {
            // The loop drains the queue, so every alert waiting since the last pass is moved and
            // announced in one go.
            lock (Program.NewAlerts)
            {
                while (Program.NewAlerts.TryDequeue(out AlertQueueItem alert))
                {
                    Program.EnqueueActiveAlert(alert);
                    Log.Information(alert.AlertText);
                    try
                    {
                        // A null sound is skipped; a failure to load or play is logged at Debug
                        // level and the remaining alerts still go through.
                        Program.LoadSoundFromFile(alert.SoundFile)?.Play();
                    }
                    catch (Exception ex)
                    {
                        Log.Debug("Sound " + alert.SoundFile + ": " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Sums the combat of the last GraphCombatSeconds, shows it and, if asked, adds it to the CSV.
        /// </summary>
        private void ShowCombat(Config config)
        {
            // Only lines added within the last GraphCombatSeconds count, summed over every
            // character.
            DateTime since = DateTime.Now.AddSeconds(-config.GraphCombatSeconds);
            CombatGraphData data = new CombatGraphData();
            foreach (List<CombatLine> lines in Program.Combat.Values)
            {
                // Locked as LogWatcher locks it while adding, so the list does not change while it
                // is filtered.
                lock (lines)
                {
                    foreach (CombatLine line in lines.Where(o => o.TimeAdded >= since))
                    {
                        // Received is set for damage from others and for effects applied by
                        // others.
                        if (line.Received)
                        {
                            data.DamageReceived += line.DamageAmount;
                            data.NeutsReceived += line.NeutAmount;
                            data.ShieldReceived += line.ShieldAmount;
                            data.ArmorReceived += line.ArmorAmount;
                            data.HullReceived += line.HullAmount;
                            data.CapReceived += line.CapAmount;
                        }
                        else
                        {
                            data.DamageGiven += line.DamageAmount;
                            data.NeutsGiven += line.NeutAmount;
                            data.ShieldGiven += line.ShieldAmount;
                            data.ArmorGiven += line.ArmorAmount;
                            data.HullGiven += line.HullAmount;
                            data.CapGiven += line.CapAmount;
                        }
                    }
                }
            }
            combatLabel.Text = $"Last {config.GraphCombatSeconds}s in/out: damage {data.DamageReceived}/{data.DamageGiven} neut {data.NeutsReceived}/{data.NeutsGiven} shield {data.ShieldReceived}/{data.ShieldGiven} armor {data.ArmorReceived}/{data.ArmorGiven} hull {data.HullReceived}/{data.HullGiven} cap {data.CapReceived}/{data.CapGiven}";
            if (config.DPSSaveCSV)
            {
                // One CSV row per update, appended while DPSSaveCSV is on.
                File.AppendAllText(DPS_CSV_FILE, data.ToCSV() + Environment.NewLine);
            }
        }

        private void ShowRatesAndMinimap(Config config)
        {
            iskLabel.Text = "ISK/h: " + Program.GetIskLastHour("");
            miningLabel.Text = "Mining/h: " + Program.GetMiningLastHour("");
            alertsLabel.Text = "Alerts: " + Program.ActiveAlerts.Count;
            // Rates and the alert count are updated even when the minimap is hidden or has no area
            // to draw on.
            if (!config.ShowMinimap || minimap.Width <= 0 || minimap.Height <= 0) return;

            // Only alerts with a path can be drawn; the last such one in the active alerts is
            // taken.
            AlertQueueItem newest = Program.ActiveAlerts.LastOrDefault(o => o.Path != null);
            // Clearing the system list stops hover from naming systems of an earlier map.
            if (newest == null) minimapSystems.Clear();
            string extraInformation = "";
            // The old image is disposed only after the new one is assigned, so the PictureBox
            // never shows a disposed image.
            Image oldImage = minimap.Image;
            using (Bitmap background = new Bitmap(minimap.Width, minimap.Height))
            {
                minimap.Image = ImageGenerator.ClipMiniMap(background, newest?.Path, config.MinimapJumps, config.MainWindowMapScale, config.MinimapRawXY, ref extraInformation,
                    ref minimapSystems, config.MinimapShowSystemText, config.ShowMinimapBorder, config.MinimapBorderColour,
                    config.MinimapLineColourNormal, config.MinimapLineColourOutOfRegion, config.MinimapLineColourRoute, config.MinimapSystemColourNormal, config.MinimapSystemColourRoute,
                    config.MinimapSystemColourFrom, config.MinimapSystemColourTo, config.MinimapSystemColourText,
                    config.MinimapZKillColour, config.MinimapIntelColour, config.MinimapAltPositionColour, config.MinimapIncursionColour, config.MinimapIceColour,
                    null, null, null, false, config.MinimapShowOutOfRegion);
            }
            oldImage?.Dispose();
            extraInformationLabel.Text = config.MainWindowShowExtraInformation ? extraInformation : "";
        }

        private void Minimap_MouseMove(object sender, MouseEventArgs e)
        {
            List<MinimapSystem> found = Program.Universe.MouseOverSystem(e.X, e.Y, minimapSystems);
            // Shows the first hit only; an empty result clears the label.
            mouseOverLabel.Text = found.Count > 0 ? found[0].solarSystem.Name : "";
        }

        /// <summary>
        /// Raised on the feed's worker thread: the names are looked up there, as that may wait on
        /// ESI, and the kill is then handled on the window's thread.
        /// </summary>
        private void ZKillFeed_ZKillEventHandler(object sender, ZKillEventArgs e)
        {
            ZKillKill kill = e.Kill;
            // Kills in systems missing from the loaded universe are logged and dropped.
            if (!Program.Universe.SolarSystems.TryGetValue((int)kill.SolarSystemId, out SolarSystem system))
            {
                Log.Debug("ZKill kill " + kill.ID + " is in system " + kill.SolarSystemId + ", which is not loaded");
                return;
            }
            string killer = Program.Universe.GetCharacterName((int)kill.KillerCharacterId);
            Program.Universe.GetCharacterName((int)kill.VictimCharacterId);
            // Marshals to the window's thread, where the timer also uses the alert queues and the
            // zKill handler.
            BeginInvoke(new Action(() => AddKill(kill, system, killer)));
        }

        /// <summary>
        /// Queues the kill for the minimap and the OBS list and, when it is near home or an online
        /// character, raises an alert for it.
        /// </summary>
        private void AddKill(ZKillKill kill, SolarSystem system, string killer)
        {
            Config config = Program.MainConfiguration;
            kill.SolarSystemName = system.Name;
            kill.RegionName = system.RegionName;
            // An unknown ship type leaves the ship name empty.
            kill.VictimShipName = Program.Universe.ItemTypes.TryGetValue((int)kill.VictimShipTypeId, out ItemType shipType) ? shipType.Name : "";
            // Queued before the ShowZKillAlerts test, so the kill is kept even when kill alerts
            // are off.
            Program.ZKillHandler.EnqueueZKillAlert(kill, system);
            if (!config.ShowZKillAlerts) return;

            // Origins are every online character with a known system, plus the home system when
            // its name is found.
            List<int> origins = Program.CharacterList.Where(o => o.IsClientActive && o.LocationId != 0).Select(o => o.LocationId).ToList();
            if (Program.Universe.Names.TryGetValue(config.HomeSystem, out int homeId))
            {
                origins.Add(homeId);
            }
            // The shortest path within IgnoreAsTooManyJumps wins. Example: a character 4 jumps
            // away and home 2 jumps away give the 2-jump path from home; no path within the cap
            // means no alert.
            PathInfo path = origins.Select(o => Program.Universe.FindAndCachePath(o, system.Id)).Where(o => o != null && o.TotalJumps <= config.IgnoreAsTooManyJumps).OrderBy(o => o.TotalJumps).FirstOrDefault();
            if (path == null) return;

            // Fills the kill placeholders in the configured alert, menu and context templates.
            Func<string, string> fill = text => text.Replace("{victim}", kill.VictimCharacterName).Replace("{killer}", killer).Replace("{system}", kill.SolarSystemName)
                .Replace("{victimship}", kill.VictimShipName).Replace("{value}", kill.TotalValue);
            Program.EnqueueNewAlert(new AlertQueueItem()
            {
                Kill = kill,
                Path = path,
                AlertText = fill(config.ZKillAlertText),
                MenuText = fill(config.ZKillMenuText),
                Context = fill(config.ZKillContextText),
                SoundFile = config.ZKillSound,
                ShowAlert = true
            }, Program.NewAlerts);
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;


using EVEStandard;
using EVEStandard.Enumerations;

using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;

using Newtonsoft.Json;
using Quesadilla.Classes;
using Quesadilla.Classes.Configuration;
using Quesadilla.Classes.ESIData;
using Quesadilla.Classes.Processes;
using Quesadilla.Classes.Queues;
using Quesadilla.Classes.Resources;
using Quesadilla.Classes.SolarSystems;
using Quesadilla.Classes.ZKill;

using Serilog;
using Serilog.Events;
using Serilog.Formatting.Display;
using Serilog.Sinks.WinForms;
using Serilog.Sinks.WinForms.Base;

using System.Diagnostics;
using Quesadilla.Classes.Logfile;
using System.Resources;
using System.Globalization;
using System.Collections;
using Quesadilla.Properties;
using System.Security.Authentication;
using System.Windows.Forms;
using System.Web.WebPages;

namespace Quesadilla

{
    public static class Program
    {
        private static EVEStandardAPI esiClient;
        public static ESIWorker ESIHandler;
        public static UniverseManager Universe;
        public static Quesadilla MainWindow = null;
        public static ZKill ZKillHandler = new ZKill();
        public static Config MainConfiguration = new Config();
        public static List<QuesadillaSound> Sounds = new List<QuesadillaSound>();
        public static List<QuesadillaBackground> Backgrounds = new List<QuesadillaBackground>();

        public const string configuration_filename = "Quesadilla.config.json";
        public const string CHARACTER_CACHE_FILE = "Quesadilla.CharacterCache.Json";
        public static ConcurrentQueue<AlertQueueItem> NewAlerts = new ConcurrentQueue<AlertQueueItem>();
        public static ConcurrentQueue<AlertQueueItem> ActiveAlerts = new ConcurrentQueue<AlertQueueItem>();
        public static List<LogWatcher> logfileWatchers = new List<LogWatcher>();
        public static ProcessMonitor ProcessMonitorHandler = new ProcessMonitor();
        public static Dictionary<string, List<CombatLine>> Combat = new Dictionary<string, List<CombatLine>>();
        public static Dictionary<string, List<IskLine>> ISK = new Dictionary<string, List<IskLine>>();
        public static Dictionary<string, List<MiningLine>> Mining = new Dictionary<string, List<MiningLine>>();
        public static List<Character> CharacterList { get; set; }

        /// <summary>
        /// The version of the entry assembly.
        /// </summary>
        public static Version version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            ConfigureSerilog();

            MainConfiguration = Config.Load(Program.configuration_filename);
            esiClient = new EVEStandardAPI("Quesadilla", DataSource.Tranquility, TimeSpan.FromSeconds(30));
            ESIHandler = new ESIWorker(esiClient, Log.Logger);
            Universe = new UniverseManager(esiClient, Log.Logger);
            Universe.ReadSolarSystems("Quesadilla.Systems.Json");
            Universe.ReadItemTypes("Quesadilla.ItemTypes.Json");
            Universe.ReadESICharacters(CHARACTER_CACHE_FILE);
            CharacterList = new List<Character>();
            // The host is started but not awaited. It runs alongside the UI and does not block
            // Application.Run. It listens only on localhost at the configured port.
            _ = new WebHostBuilder()
                .UseContentRoot(Directory.GetCurrentDirectory())
                .UseKestrel()
                .UseStartup<Startup>()
                .UseUrls("http://localhost:" + MainConfiguration.IntegrationPort)
                .Build().RunAsync();


            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(MainWindow = new Quesadilla());
            // The configuration is saved only after the main form closes normally.
            MainConfiguration.Save(configuration_filename);
        }

        /// <summary>
        /// Saves the specified configuration and reloads the application's main configuration and UI components to
        /// reflect the changes.
        /// </summary>
        /// <param name="c">The configuration object to save and apply. Cannot be null.</param>
        public static void SaveAndReloadConfiguration(Config c)
        {
            MainConfiguration = c;
            c.Save(Program.configuration_filename);
            MainWindow.ReloadConfiguration();
        }            


        /// <summary>
        /// Initializes file watchers for all enabled log files based on the current configuration.
        /// </summary>
        /// <remarks>
        /// This method iterates through the configured log files and creates a watcher for each file
        /// that is enabled. Additionally, it adds watchers for local chat logs and game logs,
        /// which are monitored by default regardless of log file configuration. If no log files are enabled,
        /// only the default watchers (local and game) are set up. Any previously existing watcher setups
        /// are not removed, potentially leading to multiple watchers on the same files.
        /// </remarks>
        public static void SetupLogfileWatchers()
        {
            // Each call adds watchers without clearing the old ones, so calling it twice
            // duplicates every watcher.
            foreach (LogfileConfig logfile in Program.MainConfiguration.Logfiles.Where(o => o.Enabled))
            {
                logfileWatchers.Add(new LogWatcher(logfile.Logfile, logfile.LogType, logfile.FriendlyName));
            }
            // if nothing else, always watch the chat and game logs
            logfileWatchers.Add(new LogWatcher(null, Classes.Logfile.LogFileType.Local, "Local chat"));
            logfileWatchers.Add(new LogWatcher(null, Classes.Logfile.LogFileType.Game, "Gamelogs"));
        }

        /// <summary>
        /// Starts monitoring all configured logfile watchers for changes or events.
        /// </summary>
        /// <remarks>
        /// This method initiates monitoring for all logfile watchers that have been
        /// added to the internal collection. Each watcher's <see
        /// cref="LogWatcher.StartWatch"/> method is called in sequence.
        /// </remarks>
        public static void StartLogfileWatchers()
        {
            foreach (LogWatcher lfw in logfileWatchers)
            {
                lfw.StartWatch();
            }
        }
   

        public static void AddNewCharacter(string characterName)
        {
            // Names that are blank or only whitespace are ignored; a null name throws. Duplicates
            // are not checked.
            if (characterName.Trim().Length == 0) return;
            CharacterList.Add(new Character() { CharacterName = characterName.Trim(), IsClientActive = false });
            Log.Information("New character found: " + characterName);
        }

        /// <summary>
        /// Loads and initializes application resources such as images and sounds from the embedded resource
        /// assembly.
        /// </summary>
        /// <remarks>
        /// This method should typically be called before any code that accesses images or sounds for
        /// background music or effects.
        /// </remarks>
        public static void InitializeResources()
        {
            // The culture is fixed to en-US. The two true flags let the set be created, with
            // fallback to neutral resources.
            ResourceSet resourceSet = Resources.ResourceManager.GetResourceSet(CultureInfo.CreateSpecificCulture("en-US"), true, true);
            if (resourceSet != null)
            {
                foreach (DictionaryEntry entry in resourceSet)
                {
                    string resourceKey = entry.Key.ToString();
                    // Only bitmaps whose key starts with "background" or "bg_" become backgrounds.
                    // Every other bitmap is skipped, while every stream resource is taken as a
                    // sound.
                    if (entry.Value is Bitmap)
                    {
                        if (resourceKey.StartsWith("background") || resourceKey.StartsWith("bg_"))
                        {
                            Backgrounds.Add(new QuesadillaBackground() { BackgroundName = resourceKey, background = (Bitmap)entry.Value });
                        }
                        continue;
                    }
                    if (entry.Value is UnmanagedMemoryStream)
                    {
                        Sounds.Add(new QuesadillaSound() { SoundName = entry.Key.ToString(), stream = (UnmanagedMemoryStream)entry.Value });
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Expires queued items from the active alerts collection if their expiration time has elapsed,
        /// updating related universe data as needed.
        /// </summary>
        /// <remarks>
        /// Only alerts that have been active longer than the configured expiration time are
        /// removed. Related universe data, such as system alerts, are updated to remain consistent
        /// with the expired alerts.
        /// </remarks>
        /// <returns>The number of alerts that expired and were removed from the collection.</returns>
        public static int ExpireAlerts()
        {
            int expiredCount = 0;

            // ActiveAlerts is concurrent, but this check-then-dequeue sequence is not atomic. Code
            // that removes from it needs the same lock.
            lock (Program.ActiveAlerts)
            {
                bool queueOK = true;

                // Runs until the queue is empty or the head alert is still too young. The queue is
                // kept in arrival order, so once the head has not expired, none behind it has
                // either.
                while (ActiveAlerts.Count > 0 & queueOK)
                {
                    AlertQueueItem alert = ActiveAlerts.First();
                    // Every alert carries a log entry or a kill. If it has neither, this line
                    // throws and the loop stops.
                    DateTime eventTime = alert.Entry != null ? alert.Entry.TimeAdded : alert.Kill.TimeAdded;

                    // The age is measured against the local clock. ExpireAlertSeconds of 300
                    // removes an alert added at 12:00:00 on the first call after 12:05:00.
                    if ((DateTime.Now - eventTime).TotalSeconds > MainConfiguration.ExpireAlertSeconds)
                    {
                        // remove old alert from queue
                        ActiveAlerts.TryDequeue(out alert);
                        expiredCount++;

                        // beacons, ignores, service, faction alerts and  new incarna jumps are not on any maps
                        if (!alert.isFaction && !alert.isDecloak && alert.Kill == null && alert.Path != null)
                        {
                            // This indexer throws if the destination system id is not loaded into
                            // Universe.SolarSystems.
                            SolarSystem eventSystem = Universe.SolarSystems[alert.Path.ToSystemId];

                            // remove alert from system                            
                            if (eventSystem.Alerts != null) { eventSystem.Alerts.Remove(alert); } // housekeeping
                        }
                        queueOK = true; // restart while loop
                    }
                    else
                    {
                        queueOK = false;
                    }
                }
            }

            return expiredCount;
        }

        /// <summary>
        /// Adds a new alert to the incoming alert queue if it is not a duplicate.
        /// </summary>
        /// <remarks>
        /// An alert is considered a duplicate if another alert in the queue or in the active alerts
        /// has the same destination system, alert text, or kill event ID. If a duplicate alert is found, the method
        /// may update the existing alert with better path information. This method is thread-safe for access to the
        /// incoming alert queue but does not guarantee thread safety for other operations on the queue.
        /// </remarks>
        /// <param name="alert">The alert item to add to the incoming alert queue. The alert must contain valid path and kill information for
        /// duplicate detection to function correctly.</param>
        /// <param name="q">The concurrent queue that will receive the new alert if it is not a duplicate.</param>
        public static void EnqueueNewAlert(AlertQueueItem alert, ConcurrentQueue<AlertQueueItem> q)
        {
            // The lock is on the queue object itself. Other code enqueuing into the same queue
            // must lock it too, or the duplicate check can race.
            lock (q)
            {
                try
                {
                    // is this a duplicate/update?
                    int eventCount = 0;
                    if (alert.Kill != null)
                    {
                        // A kill that is already active or already waiting counts here. It then
                        // blocks a new enqueue below, even when no match shows up in NewAlerts.
                        List<AlertQueueItem> activeAlerts = ActiveAlerts.Where(o => o.Kill != null && o.Kill.ID == alert.Kill.ID).ToList();
                        List<AlertQueueItem> waitingEvents = q.Where(o => o.Kill != null && o.Kill.ID == alert.Kill.ID).ToList();
                        eventCount = activeAlerts.Count() + waitingEvents.Count();
                    }
                    // A match needs only one of three things: the same destination system, the
                    // same alert text, or the same kill ID. So two different kills in one system
                    // are treated as the same event.
                    List<AlertQueueItem> matchingEvents = NewAlerts.Where(o => (o.Path != null && alert.Path != null && o.Path.ToSystemId == alert.Path.ToSystemId)
                     || (o.AlertText == alert.AlertText) || (o.Kill != null && alert.Kill != null && o.Kill.ID == alert.Kill.ID)).ToList();
                    // no queued items or existing events at all
                    if ((matchingEvents.Count == 0) || (q.Count == 0))
                    {
                        if (eventCount == 0)
                        {
                            // this then adds the complete path in the event
                            alert.RouteText = Universe.PathToString(alert.Path);
                            q.Enqueue(alert);
                        }
                    }
                    // do we replace an event already in the New Alerts list that has a worse path than the current one?
                    if ((matchingEvents.Count > 0) && (matchingEvents.First().Path != null) && alert.Path != null && (alert.Path.TotalJumps < matchingEvents.First().Path.TotalJumps))
                    {
                        // new kill is better than the old one that was saved. replace details
                        matchingEvents.First().Path = alert.Path;
                        matchingEvents.First().AlertText = alert.AlertText;
                        matchingEvents.First().Entry = alert.Entry;
                        matchingEvents.First().Context = alert.Context;
                        // RouteText is built again for the new Path.
                        matchingEvents.First().RouteText = Universe.PathToString(alert.Path);
                        matchingEvents.First().SoundFile = alert.SoundFile;
                        matchingEvents.First().ShowAlert = alert.ShowAlert;
                    }                    
                }
                catch (Exception ex)
                {
                    // log it as a development problem, but the loop needs to continue
                    Log.Debug(ex.Message);
                    if (ex.InnerException != null)
                    {
                        Log.Debug(ex.InnerException.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the specified alert to the active alerts queue and associates it with its corresponding solar system
        /// if a valid path is provided.
        /// </summary>
        /// <param name="alert">The alert item to enqueue. If the alert contains a valid path, it is added to the related
        /// solar system's alert collection.</param>
        public static void EnqueueActiveAlert(AlertQueueItem alert)
        {
            // Enqueue happens first, so ExpireAlerts can remove the alert once it is old, even if
            // it never reached a system.
            ActiveAlerts.Enqueue(alert);
            if (alert.Path != null)
            {
                // The alert is attached to the system here; ExpireAlerts detaches it again
                // when it expires.
                Universe.AddAlert(alert.Path.ToSystemId, alert);
            }
        }

        /// <summary>
        /// Calculate isk per hour for all characters or if toon parameter
        /// is Supplied, for just that toon
        /// </summary>
        /// <param name="toon">optional charactername</param>
        /// <returns>isk per hour</returns>
        public static string GetIskLastHour(string toon)
        {
            string result = "";
            double total = 0;
            // The window is exactly one hour before now, whatever the expire settings are. If
            // ExpireISKSeconds is below 3600, older lines are already gone and the total is
            // smaller.
            DateTime expireTime = DateTime.Now.AddSeconds(-3600);
            foreach (Character c in CharacterList)
            {
                // A null or empty toon means every character in CharacterList is counted.
                // Characters that are not in CharacterList are never counted, even when they have
                // lines.
                if (!toon.IsEmpty() && c.CharacterName != toon) continue;
                if (!Program.ISK.ContainsKey(c.CharacterName)) continue;
                foreach (IskLine line in Program.ISK[c.CharacterName].Where(o => o.TimeAdded >= expireTime))
                {
                    total += line.IskAmount;
                }
            }
            // An empty string is returned when the total is zero or negative, so callers can hide
            // the field.
            if (total > 0)
            {
                // Digits are grouped and small sums are not padded: 250 becomes "250 ISK" and
                // 1234567.9 becomes "1,234,567 ISK", as the truncate drops the fraction first.
                result = Math.Truncate(total).ToString("#,##0 ISK");
            }

            return result;
        }

        public static string GetMiningLastHour(string toon)
        {
            string result = "";
            double total = 0;
            double wastage = 0;
            DateTime expireTime = DateTime.Now.AddSeconds(-3600);
            foreach (Character c in CharacterList)
            {
                if (!toon.IsEmpty() && c.CharacterName != toon) continue;
                if (!Program.Mining.ContainsKey(c.CharacterName)) continue;
                foreach (MiningLine line in Program.Mining[c.CharacterName].Where(o => o.TimeAdded >= expireTime))
                {
                    total += line.MiningAmount;
                    wastage += line.WastageAmount;
                }
            }
            if (total > 0)
            {
                // The int cast overflows above about 2.1 billion units. 15000.7 mined and 300
                // wasted gives "15,000 - 300 " in the current culture.
                result = ((int)Math.Truncate(total)).ToString("N0") + " - " + ((int)Math.Truncate(wastage)).ToString("N0") + " ";
            }

            return result;
        }

        /// <summary>
        /// get last hour mining details
        /// </summary>
        /// <param name="toon"></param> optional character name
        /// <param name="itemTotalsOnly">true to get summary by item type</param>
        /// <returns>Mining detail by character names ("Summary" for an Item Summary )</returns>
        public static Dictionary<string, List<MiningDetails>> GetMiningLastHourDetail(string toon, bool itemTotalsOnly)
        {
            Dictionary<string, List<MiningDetails>> result = new Dictionary<string, List<MiningDetails>>();
            DateTime expireTime = DateTime.Now.AddSeconds(-3600);
            foreach (Character c in CharacterList)
            {
                if (!toon.IsEmpty() && c.CharacterName != toon) continue;
                if (!Program.Mining.ContainsKey(c.CharacterName)) continue;

                // A character with mining history but nothing inside the last hour still gets an
                // empty list.
                if (!result.ContainsKey(c.CharacterName))
                {
                    result[c.CharacterName] = new List<MiningDetails>();
                }
                foreach (MiningLine line in Program.Mining[c.CharacterName].Where(o => o.TimeAdded >= expireTime))
                {
                    MiningDetails detailItem = result[c.CharacterName].Find(o => o.MiningItem == line.MiningItem);
                    if (detailItem == null)
                    {
                        detailItem = new MiningDetails() { MiningItem = line.MiningItem, MiningAmount = line.MiningAmount, WastageAmount = line.WastageAmount };
                        result[c.CharacterName].Add(detailItem);
                    }
                    else
                    {
                        detailItem.MiningAmount += line.MiningAmount;
                        detailItem.WastageAmount += line.WastageAmount;
                    }
                }
            }

            // When itemTotalsOnly is true, per-character keys are merged under the single key
            // "Summary".
            return itemTotalsOnly ? MiningItemSummary(result) : result;
        }

        /// <summary>
        /// condense mining detailto item summary
        /// </summary>
        /// <param name="miningDetail">full list of details</param>
        /// <returns>details keyed by "Summary" only</returns>
        public static Dictionary<string, List<MiningDetails>> MiningItemSummary(Dictionary<string, List<MiningDetails>> miningDetail)
        {
            Dictionary<string, List<MiningDetails>> result = new Dictionary<string, List<MiningDetails>>();
            // Empty input gives an empty dictionary, not one with an empty "Summary" list.
            if (miningDetail.Count == 0) return result; // nothing, so nothing
            result["Summary"] = new List<MiningDetails>();
            foreach (var keypair in miningDetail)
            {
                foreach (MiningDetails detailItem in keypair.Value)
                {
                    MiningDetails summaryItem = result["Summary"].Find(o => o.MiningItem == detailItem.MiningItem);
                    if (summaryItem == null)
                    {
                        summaryItem = new MiningDetails() { MiningItem = detailItem.MiningItem, MiningAmount = detailItem.MiningAmount, WastageAmount = detailItem.WastageAmount };
                        result["Summary"].Add(summaryItem);
                    }
                    else
                    {
                        summaryItem.MiningAmount += detailItem.MiningAmount;
                        summaryItem.WastageAmount += detailItem.WastageAmount;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// expire mining from queue
        /// </summary>
        public static void ExpireMining()
        {

            // A writer that adds a new character key during this loop makes the enumeration throw.
            foreach (string character in Mining.Keys)
            {
                bool continueExpire = true;
                // The lists are appended in time order, so removal stops at the first entry that
                // is still fresh. Count and the dictionary lookup are read outside the lock.
                while (continueExpire && Mining[character].Count > 0)
                {
                    continueExpire = false;
                    lock (Mining[character])
                    {
                        if ((DateTime.Now - Mining[character].First().TimeAdded).TotalSeconds > MainConfiguration.ExpireMiningSeconds)
                        {
                            Mining[character].Remove(Mining[character].First());
                            continueExpire = true;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// expire isk from queue
        /// </summary>
        public static void ExpireISK()
        {
            foreach (string character in ISK.Keys)
            {
                bool continueExpire = true;
                while (continueExpire && ISK[character].Count > 0)
                {
                    continueExpire = false;
                    lock (ISK[character])
                    {
                        if ((DateTime.Now - ISK[character].First().TimeAdded).TotalSeconds > MainConfiguration.ExpireISKSeconds)
                        {
                            ISK[character].Remove(ISK[character].First());
                            continueExpire = true;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// remove expired combat lines from queue
        /// </summary>
        public static void ExpireCombat()
        {
            foreach (string character in Combat.Keys)
            {
                bool continueExpire = true;
                while (continueExpire && Combat[character].Count > 0)
                {
                    continueExpire = false;
                    lock (Combat[character])
                    {
                        if ((DateTime.Now - Combat[character].First().TimeAdded).TotalSeconds > MainConfiguration.ExpireCombatSeconds)
                        {
                            Combat[character].Remove(Combat[character].First());
                            continueExpire = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// put contents of sound filename into sound event player
        /// and set up for play on request
        /// </summary>
        /// <param name="fileName"></param>
        public static SoundPlayer LoadSoundFromFile(string fileName)
        {
            // Embedded sounds are matched by resource key first. Only if none matches is the name
            // taken as a file path.
            if (Sounds.Find(o => o.SoundName == fileName) != null)
            {
                UnmanagedMemoryStream media = Sounds.Find(o => o.SoundName == fileName).stream;
                // Embedded streams are shared between players, so each player rewinds to the start
                // before loading.
                media.Seek(0, SeekOrigin.Begin);
                SoundPlayer found = new SoundPlayer(media);
                found.Load();
                return found;
            } else
            {
                if (File.Exists(fileName))
                {
                    // The file is opened with ReadWrite sharing so that a file held open elsewhere
                    // can still be read. Load reads it fully before the using block disposes the
                    // stream.
                    using (FileStream stream = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        try
                        {
                            SoundPlayer myplayer = new SoundPlayer(stream);
                            myplayer.Load();
                            return myplayer;
                        }
                        catch (Exception)
                        {
                            return null;
                        }
                    }
                } 
            }
            return null;
        }

        public static Image LoadImageFromFile(string fileName)
        {
            if (Backgrounds.Find(o => o.BackgroundName == fileName) != null)
            {
                return Backgrounds.Find(o => o.BackgroundName == fileName).background;
            } else
            {
                if (File.Exists(fileName))
                {
                    // Image.FromFile keeps the file locked while the image lives.
                    return Image.FromFile(fileName);
                }
            }            
            return null;
        }

 
        /// <summary>
        /// let every logfile watcher process its pending work
        /// </summary>
        public static void LogfileWatchersProcessing()
        {
            foreach (LogWatcher lfw in logfileWatchers)
            {
                lfw.Tick();
            }
        }

        private static void ConfigureSerilog()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.FromLogContext()
                .MinimumLevel.Information()
                .WriteTo.File("Quesadilla_.log",
                          LogEventLevel.Verbose,
                          "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                          null,
                          1073741824,
                          null,
                          false,
                          false,
                          null,
                          Serilog.RollingInterval.Day)
                .WriteToSimpleAndRichTextBox(new MessageTemplateTextFormatter("{Timestamp:yyyy-MM-dd HH:mm:ss} [{Level}] {Message} {Exception}\n"))
                .CreateLogger();
        }
    }
}

/*
 * StartWatch records each matching file's current byte length, and every Tick reads only the bytes
 * past that length, keeps an unfinished last line for later and hands each complete line to
 * HandleLine. HandleLine drops the timestamp and routes by log kind: intel lines are matched to
 * system names and alert rules, Local lines move the listening character to a new system, and game
 * lines become ISK, mining and combat entries in Program's per-character dictionaries or decloak,
 * mining-end and faction alerts. Every alert passes through RaiseAlert, which fills its texts and
 * queues it on Program.NewAlerts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Quesadilla.Classes.Configuration;
using Quesadilla.Classes.Queues;
using Quesadilla.Classes.SolarSystems;
using Serilog;

namespace Quesadilla.Classes.Logfile
{
    /// <summary>
    /// Watches one kind of EVE log under My Documents\EVE\logs: a chat channel's files (ChatIntel),
    /// the Local chat files or the game logs. Only lines appended after StartWatch are handled;
    /// each becomes alerts, characters and locations, or ISK, mining and combat lines.
    /// </summary>
    public class LogWatcher
    {
        /// <summary>
        /// Group 1 is the bracketed timestamp in the form yyyy.MM.dd HH:mm:ss, group 2 the rest of
        /// the line; header and blank lines have no timestamp and fail this match, so HandleLine
        /// ignores them.
        /// </summary>
        private static readonly Regex LineRegex = new Regex(@"^\s*\[ (\d{4}\.\d{2}\.\d{2} \d{2}:\d{2}:\d{2}) \] (.*)$");
        /// <summary>
        /// Matches the header line naming the file's character; the lazy group before the trailing
        /// \s* leaves the name without surrounding spaces.
        /// </summary>
        private static readonly Regex ListenerRegex = new Regex(@"^\s*Listener:\s*(.+?)\s*$");
        /// <summary>
        /// Removes every &lt;...&gt; tag, so the anchored game patterns below see plain text.
        /// </summary>
        private static readonly Regex MarkupRegex = new Regex("<[^>]*>");
        /// <summary>
        /// Group 1 is the name of the system the Local channel switched to.
        /// </summary>
        private static readonly Regex LocalChangeRegex = new Regex(@"^Channel changed to Local\s*:\s*(.+?)\s*$");
        /// <summary>
        /// The ISK figure may hold commas and a decimal dot; ParseNumber removes the commas.
        /// </summary>
        private static readonly Regex BountyRegex = new Regex(@"^\(bounty\) ([\d,.]+) ISK added to next bounty payout");
        private static readonly Regex MinedRegex = new Regex(@"^\(mining\) You mined ([\d,.]+) units of (.+?)\s*$");
        private static readonly Regex ResidueRegex = new Regex(@"^\(mining\) Additional ([\d,.]+) units depleted from asteroid as residue");
        /// <summary>
        /// Group 2 gives the direction, with from meaning damage received; group 3 is the other
        /// party, cut before any " - " and what follows it.
        /// </summary>
        private static readonly Regex DamageRegex = new Regex(@"^\(combat\) ([\d,.]+) (from|to) (.+?)(?: - .*)?$");
        /// <summary>
        /// Groups are amount, kind of effect, by or to, and the other party; the optional GJ unit
        /// is not captured, so the group numbers are the same for every kind.
        /// </summary>
        private static readonly Regex SupportRegex = new Regex(@"^\(combat\) ([\d,.]+)(?: GJ)? (energy neutralized|remote shield boosted|remote armor repaired|remote hull repaired|remote capacitor transmitted) (by|to) (.+?)(?: - .*)?$");
        /// <summary>
        /// Group 1 is what the ship came near; a final full stop is left out of it.
        /// </summary>
        private static readonly Regex DecloakRegex = new Regex(@"^\(notify\) Your cloak deactivates due to proximity to (.+?)\.?$");
        /// <summary>
        /// An entity whose name starts with one of these, compared case-sensitively, counts as a
        /// faction spawn in AddCombatLine.
        /// </summary>
        private static readonly string[] FactionPrefixes = { "Dread Guristas", "Shadow Serpentis", "True Sansha", "Dark Blood", "Domination" };

        private readonly LogFileType _logType;
        private readonly string _friendlyName;
        private readonly Regex _fileNameRegex;
        /// <summary>
        /// Per file path: the bytes already read and the unfinished tail of the last line.
        /// </summary>
        private readonly Dictionary<string, LogfileData> _files = new Dictionary<string, LogfileData>();
        /// <summary>
        /// Listener per file path, stored only once found, so a file whose header is not yet
        /// written is searched again on the next tick.
        /// </summary>
        private readonly Dictionary<string, string> _listeners = new Dictionary<string, string>();

        /// <summary>
        /// The folder that holds the watched files: EVE's Chatlogs, or Gamelogs for the game logs.
        /// </summary>
        public string LogFolder { get; set; }

        /// <summary>
        /// logfile is used only as the channel name for ChatIntel; Local always uses the Local
        /// channel and Game uses none.
        /// </summary>
        public LogWatcher(string logfile, LogFileType logType, string friendlyName)
        {
            _logType = logType;
            _friendlyName = friendlyName;
            LogFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "EVE", "logs", logType == LogFileType.Game ? "Gamelogs" : "Chatlogs");
            // Chat files are <channel>_<yyyyMMdd>_<HHmmss>[_<id>].txt, game logs the same without
            // the channel.
            string channel = logType == LogFileType.Game ? "" : Regex.Escape(logType == LogFileType.Local ? "Local" : logfile) + "_";
            // Example: for channel Intel.North the pattern begins ^Intel\.North_, so
            // Intel.North_12345678_123456_7.txt matches while IntelXNorth_12345678_123456.txt does
            // not, as the dot is escaped; IgnoreCase also lets a differently cased name match.
            _fileNameRegex = new Regex("^" + channel + @"\d{8}_\d{6}(_\d+)?\.txt$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Notes the files there now and their lengths, so that their history is not replayed.
        /// </summary>
        public void StartWatch()
        {
            foreach (string file in FindFiles())
            {
                // Starting at the current length means nothing already in the file reaches
                // HandleLine.
                _files[file] = new LogfileData() { Data = "", FileLength = new FileInfo(file).Length };
            }
            Log.Information("Watching " + _friendlyName + " in " + LogFolder);
        }

        /// <summary>
        /// Reads what was appended to each file since the last tick, new files included, and
        /// handles every complete line.
        /// </summary>
        public void Tick()
        {
            foreach (string file in FindFiles())
            {
                // A file first seen after StartWatch starts at length 0, so it is read from its
                // very start.
                if (!_files.TryGetValue(file, out LogfileData data))
                {
                    data = new LogfileData() { Data = "", FileLength = 0 };
                    _files[file] = data;
                }
                long length = new FileInfo(file).Length;
                // Nothing appended; a file now shorter than the stored length is skipped too,
                // until it grows past that length.
                if (length <= data.FileLength) continue;

                string listener = GetListener(file);
                // Only Local logs register characters: a listener not yet in CharacterList is
                // added through Program.AddNewCharacter.
                if (_logType == LogFileType.Local && listener != null && !Program.CharacterList.Any(o => o.CharacterName == listener))
                {
                    Program.AddNewCharacter(listener);
                }

                // A line not yet ended is kept in Data until the rest of it is written.
                string[] lines = (data.Data + ReadAppended(file, data, length)).Split('\n');
                // Split always yields at least one element, the last being whatever follows the
                // final newline. Example: Data "ab" plus appended "c\nd\ne" gives "abc", "d", "e";
                // abc and d are handled and e is kept, while text ending in a newline leaves Data
                // empty.
                data.Data = lines[lines.Length - 1];
                for (int i = 0; i < lines.Length - 1; i++)
                {
                    // TrimEnd removes the carriage return of Windows line ends, which splitting on
                    // \n leaves in place.
                    HandleLine(lines[i].TrimEnd('\r'), listener);
                }
            }
        }

        private IEnumerable<string> FindFiles()
        {
            // A missing folder yields no files rather than an exception, so watching can start
            // before the folder exists.
            if (!Directory.Exists(LogFolder)) return Enumerable.Empty<string>();
            // The *.txt search returns every file in the folder; the name pattern keeps only this
            // watcher's channel or game logs.
            return Directory.GetFiles(LogFolder, "*.txt").Where(o => _fileNameRegex.IsMatch(Path.GetFileName(o)));
        }

        private static string ReadAppended(string file, LogfileData data, long length)
        {
            // These share flags let the open succeed while another process has the file open for
            // writing or deletion.
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                // Chat logs are UTF-16 with a byte-order mark; anything else is read as UTF-8.
                byte[] start = new byte[2];
                // The mark is read from the start of the file on every call, and reading then
                // jumps to the stored offset. FF FE is the UTF-16 little-endian mark, which
                // Encoding.Unicode decodes.
                Encoding encoding = stream.Read(start, 0, 2) == 2 && start[0] == 0xFF && start[1] == 0xFE ? Encoding.Unicode : Encoding.UTF8;
                stream.Seek(data.FileLength, SeekOrigin.Begin);
                // length is the size seen in Tick; bytes written after that wait for the next
                // tick.
                byte[] bytes = new byte[length - data.FileLength];
                int read = 0;
                // Read may return fewer bytes than asked, so this loops until the buffer is full
                // or Read returns 0 because the file ended early.
                for (int n = 1; read < bytes.Length && n > 0; read += n)
                {
                    n = stream.Read(bytes, read, bytes.Length - read);
                }
                // The offset advances by the bytes actually read, so a short read resumes at the
                // right place next tick.
                data.FileLength += read;
                // When reading starts at offset 0 the mark itself decodes to U+FEFF, which is
                // trimmed so it does not begin the first line.
                return encoding.GetString(bytes, 0, read).TrimStart('\uFEFF');
            }
        }

        /// <summary>
        /// The character named by the file's header line "Listener: name"; null until it is written.
        /// </summary>
        private string GetListener(string file)
        {
            if (_listeners.TryGetValue(file, out string listener)) return listener;
            // With detection on, the reader takes the encoding from a byte-order mark and uses
            // UTF-8 when there is none.
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete), Encoding.UTF8, true))
            {
                // Only the first 20 lines are searched; a name further down is not found.
                for (int i = 0; i < 20 && !reader.EndOfStream; i++)
                {
                    Match match = ListenerRegex.Match(reader.ReadLine());
                    // The assignment yields the name, so it is cached and returned in one step.
                    if (match.Success) return _listeners[file] = match.Groups[1].Value;
                }
            }
            // Null means this file's game lines are skipped and its Local channel changes move
            // nobody.
            return null;
        }

        private void HandleLine(string line, string listener)
        {
            Match match = LineRegex.Match(line);
            if (!match.Success) return;

            // TimeAdded is the time of reading, not the logged time, and game entries copy it. The
            // pattern admits any digits, so an impossible value such as month 13 makes ParseExact
            // throw FormatException.
            LogEntry entry = new LogEntry()
            {
                TimeAdded = DateTime.Now,
                LogTime = DateTime.ParseExact(match.Groups[1].Value, "yyyy.MM.dd HH:mm:ss", CultureInfo.InvariantCulture),
                LineContent = match.Groups[2].Value
            };
            if (_logType == LogFileType.Game)
            {
                entry.LineContent = MarkupRegex.Replace(entry.LineContent, "").Trim();
                if (listener != null) HandleGameLine(entry, listener);
                return;
            }

            // Chat lines are "<reporter> > <message>".
            string reporter = "";
            // The first " > " splits. Example: "Pilot A > Jita clear" gives reporter Pilot A and
            // text Jita clear; with no separator the reporter stays empty and the text is kept
            // whole.
            int split = entry.LineContent.IndexOf(" > ");
            if (split >= 0)
            {
                reporter = entry.LineContent.Substring(0, split).Trim();
                entry.LineContent = entry.LineContent.Substring(split + 3).Trim();
            }
            if (_logType == LogFileType.ChatIntel)
            {
                HandleIntelLine(entry, reporter);
                return;
            }

            Match localChange = LocalChangeRegex.Match(entry.LineContent);
            // Only a line from EVE System announcing the change, in a file whose listener is in
            // CharacterList, moves a character.
            Character character = reporter == "EVE System" && localChange.Success ? Program.CharacterList.Find(o => o.CharacterName == listener) : null;
            if (character != null)
            {
                character.Location = localChange.Groups[1].Value;
                // An unknown system name gives LocationId 0, which RangeOrigins and AddKill treat
                // as no known location.
                character.LocationId = Program.Universe.Names.TryGetValue(character.Location, out int systemId) ? systemId : 0;
                Log.Information(listener + " is in " + character.Location);
            }
        }

        private void HandleIntelLine(LogEntry entry, string reporter)
        {
            Config config = Program.MainConfiguration;
            // A line matching any ignore pattern raises no alert of any type.
            if (config.ignoreStrings.Any(o => o.IsMatch(entry.LineContent))) return;

            // The named systems are found once and reused for every rule; ignored system ids never
            // count.
            List<SolarSystem> namedSystems = Program.Universe.SolarSystems.Values.Where(o => !config.ignoreSystems.Contains(o.Id) && o.MatchNameRegex(entry.LineContent)).ToList();
            foreach (AlertConfig alertConfig in config.AlertConfiguration.Where(o => o.Enabled))
            {
                // TriggerText is escaped and wrapped in word boundaries, matched without case.
                // Example: trigger gate matches "on the Gate" but not "gatecamp".
                if (alertConfig.AlertType == AlertConfigType.Text && !string.IsNullOrEmpty(alertConfig.TriggerText)
                    && Regex.IsMatch(entry.LineContent, @"\b" + Regex.Escape(alertConfig.TriggerText) + @"\b", RegexOptions.IgnoreCase))
                {
                    RaiseAlert(alertConfig, new AlertQueueItem() { Entry = entry }, "", reporter);
                }
                // Every type other than Range stops here; decloak, faction and mining-end rules
                // are raised from game lines instead.
                if (alertConfig.AlertType != AlertConfigType.Range) continue;

                // Origins are computed per rule, since each rule has its own range type and
                // TriggerText.
                List<(int, string)> origins = RangeOrigins(alertConfig);
                foreach (SolarSystem system in namedSystems)
                {
                    foreach ((int systemId, string characterName) in origins)
                    {
                        PathInfo path = Program.Universe.FindAndCachePath(systemId, system.Id);
                        // The global IgnoreAsTooManyJumps cap applies before the rule's own
                        // bounds. Each passing pair of named system and origin raises its own
                        // alert, so two online characters both in range of one named system give
                        // two alerts.
                        if (path != null && path.TotalJumps <= config.IgnoreAsTooManyJumps && alertConfig.JumpsInRange(path.TotalJumps))
                        {
                            RaiseAlert(alertConfig, new AlertQueueItem() { Entry = entry, Path = path }, characterName, reporter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The systems a range alert measures from, each with the character that stands there.
        /// </summary>
        private static List<(int, string)> RangeOrigins(AlertConfig alertConfig)
        {
            if (alertConfig.AlertRangeType == AlertConfigRangeType.AllOnlineCharacters || alertConfig.AlertRangeType == AlertConfigRangeType.OneOnlineCharacter)
            {
                // Only characters with a running client and a known system count;
                // OneOnlineCharacter keeps just the one whose name equals TriggerText.
                return Program.CharacterList.Where(o => o.IsClientActive && o.LocationId != 0
                    && (alertConfig.AlertRangeType == AlertConfigRangeType.AllOnlineCharacters || o.CharacterName == alertConfig.TriggerText))
                    .Select(o => (o.LocationId, o.CharacterName)).ToList();
            }
            // Home reads the configured home system; System reads the system name from
            // TriggerText.
            string systemName = alertConfig.AlertRangeType == AlertConfigRangeType.Home ? Program.MainConfiguration.HomeSystem : alertConfig.TriggerText;
            List<(int, string)> origins = new List<(int, string)>();
            // A null or unknown name leaves the list empty, so the rule never fires; a fixed
            // system has no character, hence the empty name.
            if (systemName != null && Program.Universe.Names.TryGetValue(systemName, out int systemId))
            {
                origins.Add((systemId, ""));
            }
            return origins;
        }

        private void HandleGameLine(LogEntry entry, string character)
        {
            string text = entry.LineContent;
            Match match;
            // Only the first matching pattern is used. Decloak is tried before the generic notify
            // test, which a decloak line would also pass.
            if ((match = BountyRegex.Match(text)).Success)
            {
                // ISK stays a double; the other amounts below are cast to int, dropping any
                // fraction.
                AddLine(Program.ISK, character, new IskLine() { TimeAdded = entry.TimeAdded, IskAmount = ParseNumber(match.Groups[1].Value) });
            }
            else if ((match = MinedRegex.Match(text)).Success)
            {
                AddLine(Program.Mining, character, new MiningLine() { TimeAdded = entry.TimeAdded, MiningItem = match.Groups[2].Value, MiningAmount = (int)ParseNumber(match.Groups[1].Value) });
            }
            else if ((match = ResidueRegex.Match(text)).Success)
            {
                // Residue is wastage of the item mined last.
                string item = Program.Mining.ContainsKey(character) ? Program.Mining[character].LastOrDefault()?.MiningItem : null;
                AddLine(Program.Mining, character, new MiningLine() { TimeAdded = entry.TimeAdded, MiningItem = item, WastageAmount = (int)ParseNumber(match.Groups[1].Value) });
            }
            else if ((match = DamageRegex.Match(text)).Success)
            {
                // from means the character received the damage, to that it dealt it.
                AddCombatLine(entry, character, match.Groups[3].Value, match.Groups[2].Value == "from", new CombatLine() { DamageAmount = (int)ParseNumber(match.Groups[1].Value) });
            }
            else if ((match = SupportRegex.Match(text)).Success)
            {
                int amount = (int)ParseNumber(match.Groups[1].Value);
                CombatLine line = new CombatLine();
                switch (match.Groups[2].Value)
                {
                    case "energy neutralized": line.NeutAmount = amount; break;
                    case "remote shield boosted": line.ShieldAmount = amount; break;
                    case "remote armor repaired": line.ArmorAmount = amount; break;
                    case "remote hull repaired": line.HullAmount = amount; break;
                    // Capacitor transmitted is the only alternative left in the pattern, so
                    // default takes it.
                    default: line.CapAmount = amount; break;
                }
                // by means the effect was applied to the character, to that the character applied
                // it.
                AddCombatLine(entry, character, match.Groups[4].Value, match.Groups[3].Value == "by", line);
            }
            else if ((match = DecloakRegex.Match(text)).Success)
            {
                // With no enabled Decloak rule the config is null and RaiseAlert drops the alert.
                RaiseAlert(EnabledAlertConfig(AlertConfigType.Decloak), new AlertQueueItem() { Entry = entry, isDecloak = true, Context = match.Groups[1].Value }, character, "");
            }
            else if (text.StartsWith("(notify)") && text.Contains("deactivates"))
            {
                // full is tested before asteroid, so a line containing both counts as
                // MiningEndedFull; a line with neither raises nothing.
                AlertConfigType? ended = text.Contains("full") ? AlertConfigType.MiningEndedFull : text.Contains("asteroid") ? AlertConfigType.MiningEndedRoidPopped : (AlertConfigType?)null;
                if (ended != null)
                {
                    RaiseAlert(EnabledAlertConfig(ended.Value), new AlertQueueItem() { Entry = entry, isMiningOver = true }, character, "");
                }
            }
        }

        private void AddCombatLine(LogEntry entry, string character, string entity, bool received, CombatLine line)
        {
            // Fills the fields shared by damage and support lines before the line is stored under
            // the character.
            line.TimeAdded = entry.TimeAdded;
            line.Entity = entity;
            line.Received = received;
            line.Text = entry.LineContent;
            AddLine(Program.Combat, character, line);

            AlertConfig factionConfig = EnabledAlertConfig(AlertConfigType.FactionSpawn);
            // With no enabled FactionSpawn rule, or no faction prefix on the entity, only the
            // stored combat line remains.
            if (factionConfig == null || !FactionPrefixes.Any(o => entity.StartsWith(o))) return;
            // At most one faction alert per character in CustomTriggerEverySeconds, counted from the
            // character's creation or its last faction alert.
            Character toon = Program.CharacterList.Find(o => o.CharacterName == character);
            // A character missing from CharacterList is not rate-limited. Example: with 60 seconds
            // set and the last faction alert 30 seconds ago, this alert is dropped.
            if (toon != null)
            {
                if ((DateTime.Now - toon.LastFactionAlert).TotalSeconds < factionConfig.CustomTriggerEverySeconds) return;
                toon.LastFactionAlert = DateTime.Now;
            }
            RaiseAlert(factionConfig, new AlertQueueItem() { Entry = entry, isFaction = true, Context = entity }, character, "");
        }

        private static AlertConfig EnabledAlertConfig(AlertConfigType alertType)
        {
            // Only the first enabled rule of a type is used for game-log alerts; later rules of
            // that type are ignored here.
            return Program.MainConfiguration.AlertConfiguration.Find(o => o.Enabled && o.AlertType == alertType);
        }

        private static void AddLine<T>(Dictionary<string, List<T>> lines, string character, T line)
        {
            if (!lines.ContainsKey(character))
            {
                lines[character] = new List<T>();
            }
            // Each character's list is locked while added to, as ShowCombat in the main window
            // locks it while summing.
            lock (lines[character])
            {
                lines[character].Add(line);
            }
        }

        private static double ParseNumber(string number)
        {
            // Example: 1,234,567.89 becomes 1234567.89; the invariant culture reads the dot as the
            // decimal point.
            return double.Parse(number.Replace(",", ""), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Fills the alert's texts from the configuration and queues it as a new alert.
        /// </summary>
        private void RaiseAlert(AlertConfig alertConfig, AlertQueueItem alert, string character, string reporter)
        {
            // A missing rule, such as an alert type with no enabled rule, drops the alert
            // silently.
            if (alertConfig == null) return;
            alert.FriendlyName = alertConfig.FriendlyName;
            alert.SoundFile = alertConfig.SoundFile;
            alert.ShowAlert = true;
            alert.AlertText = FillPlaceholders(alertConfig.TextDisplay, alert, character, reporter);
            alert.MenuText = FillPlaceholders(alertConfig.MenuDisplay, alert, character, reporter);
            Program.EnqueueNewAlert(alert, Program.NewAlerts);
        }

        private static string FillPlaceholders(string text, AlertQueueItem alert, string character, string reporter)
        {
            // A null template gives an empty text, and the path placeholders become empty when
            // there is no path. Example: "{jumps}j to {tosystem}" with a 3-jump path to a system
            // named X gives "3j to X".
            return (text ?? "")
                .Replace("{jumps}", alert.Path?.TotalJumps.ToString() ?? "")
                .Replace("{fromsystem}", alert.Path?.FromSystemName ?? "")
                .Replace("{tosystem}", alert.Path?.ToSystemName ?? "")
                .Replace("{route}", Program.Universe.PathToString(alert.Path))
                .Replace("{character}", character)
                .Replace("{text}", alert.Entry.LineContent)
                .Replace("{reporter}", reporter)
                .Replace("{context}", alert.Context ?? "");
        }
    }
}

/*
 * Holds every user setting as one object that is read from and written to a JSON file with
 * Newtonsoft.Json. Load parses the file. When that fails or yields nothing, it builds a fresh
 * instance: scalar properties take the values named in their DefaultValue attributes, and the
 * points and popup locations are set by hand. Load then fills any of the five lists that are still
 * null with built-in entries. Save writes the whole object back as indented JSON, and Duplicate
 * builds a copy whose lists and whose alert, logfile and CSS entries are separate objects from the
 * source's.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Quesadilla.Classes.Configuration;
using Quesadilla.Classes.Logfile;

namespace Quesadilla.Classes
{
    /// <summary>
    /// Config declares no constructor, so new Config() and the JSON parser start every property at
    /// its CLR default: null strings and lists, zero ints, false bools, Color.Empty and Point(0,0).
    /// The declared defaults in the DefaultValue attributes reach an instance only through the
    /// fallback path in Load.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Builds the copy in four passes. The initializer sets four properties, reflection copies
        /// every public Color, int, string and bool property, the Point properties are rebuilt by
        /// hand, and the five lists are rebuilt entry by entry. Each list is read with foreach, so
        /// all five must be non-null on this instance. An instance returned by Load meets that; one
        /// made with new Config() does not and would throw NullReferenceException at the first
        /// loop.
        /// </summary>
        public Config Duplicate()
        {
            // The two PopupLocationType properties are enums, which the reflection filter below
            // does not match, so they are copied here. A new property of any type other than
            // Color, int, string or bool needs a line of its own somewhere in this method, or the
            // copy keeps that property's CLR default.
            Config c = new Config
            {
                AlertPopupLocation = AlertPopupLocation,
                DPSLocation = DPSLocation,
                InitialPosition = InitialPosition,
                ZKillSound = ZKillSound
            };


            // Copy simple properties
            foreach (PropertyInfo property in typeof(Config).GetProperties().Where(o => o.PropertyType == typeof(Color) || o.PropertyType == typeof(int) || o.PropertyType == typeof(string) || o.PropertyType == typeof(bool)))
            {
                // Every property matched here has a public setter, and a get-only property added
                // later with one of these types would make SetValue throw.
                // Color, int and bool are value types and string is immutable, so a plain
                // assignment is enough to make the copy independent.
                property.SetValue(c, property.GetValue(this));
            }

            // Copy points
            c.AlertPopupMinimapPosition = new Point(AlertPopupMinimapPosition.X, AlertPopupMinimapPosition.Y);
            // Point is a value type, so each new Point holds its own X and Y, and later changes to
            // one object's point never show in the other's.
            c.AlertPopupMinimapSize = new Point(AlertPopupMinimapSize.X, AlertPopupMinimapSize.Y);

            // Copy lists
            c.ignoreStrings = new List<Regex>();
            // New List instances are created before filling, so the copy never shares a list with
            // the source: adding to or removing from either one leaves the other's list as it was.
            c.ignoreSystems = new List<int>();
            c.AlertConfiguration = new List<AlertConfig>();
            c.Logfiles = new List<LogfileConfig>();
            c.CSSData = new List<Configuration.CSSData>();

            // The Regex objects are added by reference, so both configs hold the same Regex
            // instances. A Regex's pattern and options cannot change after construction, so the
            // two configs can differ only in which regexes their lists contain.
            foreach (var ignoreString in ignoreStrings)
            {
                c.ignoreStrings.Add(ignoreString);
            }
            // The ints are copied by value, one entry at a time, keeping the source order and any
            // duplicates.
            foreach (var ignoreSystem in ignoreSystems)
            {
                c.ignoreSystems.Add(ignoreSystem);
            }
            // Each AlertConfig is rebuilt rather than added by reference, so editing an alert in
            // the copy leaves the source's alert unchanged. Only the thirteen properties named in
            // this initializer are carried over. Any property later added to AlertConfig must be
            // added here as well, or the copy gets AlertConfig's default for it.
            foreach (var alertConfig in AlertConfiguration)
            {
                c.AlertConfiguration.Add(new AlertConfig()
                {
                    AlertRangeType = alertConfig.AlertRangeType,
                    AlertType = alertConfig.AlertType,
                    CustomTriggerEverySeconds = alertConfig.CustomTriggerEverySeconds,
                    Enabled = alertConfig.Enabled,
                    FriendlyName = alertConfig.FriendlyName,
                    Jumps1Comparison = alertConfig.Jumps1Comparison,
                    MenuDisplay = alertConfig.MenuDisplay,
                    TextDisplay = alertConfig.TextDisplay,
                    Jumps1Number = alertConfig.Jumps1Number,
                    Jumps2Comparison = alertConfig.Jumps2Comparison,
                    SoundFile = alertConfig.SoundFile,
                    Jumps2Number = alertConfig.Jumps2Number,
                    TriggerText = alertConfig.TriggerText
                });
            }
            // The LogfileConfig and CSSData entries are rebuilt like the alerts.
            foreach (var logfileConfig in Logfiles)
            {
                // Enabled, FriendlyName, Logfile and LogType are the four members carried over;
                // any other LogfileConfig member would come out at its default in the copy.
                c.Logfiles.Add(new LogfileConfig() { Enabled = logfileConfig.Enabled, FriendlyName = logfileConfig.FriendlyName, Logfile = logfileConfig.Logfile, LogType = logfileConfig.LogType });
            }
            foreach (var cssData in CSSData)
            {
                // CSS is a string, and strings cannot be changed in place, so the two entries
                // sharing the same text cannot affect each other through it.
                c.CSSData.Add(new CSSData() { Name = cssData.Name, FriendlyName = cssData.FriendlyName, CSS = cssData.CSS });
            }

            // InitialPosition was already set in the initializer; this writes the same X and Y
            // again, with no effect on the result.
            c.InitialPosition = new Point(InitialPosition.X, InitialPosition.Y);
            // WindowSize and the two DPS graph points fall outside the reflection filter and the
            // initializer. Without these lines the copy would keep Point(0,0) for them.
            c.WindowSize = new Point(WindowSize.X, WindowSize.Y);
            c.DPSGraphWindowSize = new Point(DPSGraphWindowSize.X, DPSGraphWindowSize.Y);
            c.DPSGraphWindowSizeAdjust = new Point(DPSGraphWindowSizeAdjust.X, DPSGraphWindowSizeAdjust.Y);

            // The result matches this instance in every property handled above and shares only the
            // Regex objects and the immutable strings.
            return c;
        }

        /// <summary>
        /// Returns a Config for any filename, including one that is missing or unreadable, because
        /// errors from reading and parsing are caught and replaced by defaults. A file that parses
        /// keeps exactly what it holds. With the default serializer settings, a scalar the JSON
        /// does not name stays at its CLR default, such as 0 or Color.Empty, because the
        /// DefaultValue pass below runs only when nothing was read. The list checks after the
        /// fallback run on both paths.
        /// </summary>
        public static Config Load(string filename)
        {
            // c stays null unless parsing produced an object, and that null is the only signal
            // that selects the fallback block below.
            Config c = null;
            try
            {
                // StreamReader throws for a missing file or a path that cannot be opened, and the
                // empty catch turns that into the fallback.
                TextReader txt = new StreamReader(filename);
                var json = txt.ReadToEnd();
                txt.Close();
                // An empty file or a file holding only the JSON literal null gives no object, and
                // malformed JSON throws; either way c is still null afterwards. A file holding {}
                // gives a Config with every property at its CLR default and skips the fallback.
                c = JsonConvert.DeserializeObject<Config>(json);
            }
            catch (Exception) { }

            // Only a failed or empty read reaches this block; a parsed file, however sparse, never
            // gets the declared defaults applied here.
            if (c == null)
            {
                // Starts from CLR defaults; the loop below then overwrites the properties that
                // carry a DefaultValue attribute.
                c = new Config();
                // TypeDescriptor returns the public properties along with their attributes, which
                // is how DefaultValueAttribute is found. Properties without one, such as the
                // Points, the two enums and the five lists, are skipped by the null check and
                // handled after the loop.
                foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(c))
                {
                    // The PropertyInfo with the matching name does the write through the public
                    // setter. IgnoreCase and ExactBinding only widen or narrow the name and type
                    // matching; the names come from this class's own property list.
                    PropertyInfo propertyInfo = typeof(Config).GetProperty(prop.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.ExactBinding);
                    // The DefaultValueAttribute(Type, string) constructor converts its string with
                    // the type's converter when the attribute is built, so Value already has the
                    // property's type. For example "12" becomes the int 12, "true" the bool true,
                    // and "#0f0f11" a Color with red 15, green 15 and blue 17.
                    DefaultValueAttribute defaultProperty = (DefaultValueAttribute)prop.Attributes[typeof(DefaultValueAttribute)];
                    if (defaultProperty != null)
                    {
                        // ReadOnly(true) does not block this write. That attribute only informs
                        // TypeDescriptor-based editors, and every setter in this class is public.
                        propertyInfo.SetValue(c, defaultProperty.Value);
                    }
                }

                // These six points and the two popup locations have no DefaultValue, so the
                // fallback sets them directly. A parsed file supplies its own values or leaves
                // them at Point(0,0) and the enums' zero value.
                c.InitialPosition = new Point(0, 0);
                // On this path the main window size starts at 760 by 404, and the DPS graph size
                // and its adjustment at 250 by 100 and 10 by 15.
                c.WindowSize = new Point(760, 404);
                c.DPSGraphWindowSize = new Point(250, 100);
                c.DPSGraphWindowSizeAdjust = new Point(10, 15);
                c.AlertPopupMinimapPosition = new Point(34, 3);
                c.AlertPopupMinimapSize = new Point(193, 128);
                c.AlertPopupLocation = PopupLocationType.BottomLeft;
                c.DPSLocation = PopupLocationType.TopRight;
            }

            // Each list is checked on its own, whichever path produced c. A file that omits only
            // one list gets the built-in entries for that list and keeps its own contents for the
            // others. An empty array in the file is not null, so that list stays empty and is not
            // refilled.
            if (c.ignoreSystems == null)
            {
                // The built-in ignore list for systems is empty.
                c.ignoreSystems = new List<int>();
            }
            // These three patterns are added only when the file has no ignore list at all; a saved
            // list, even an empty one, replaces them.
            if (c.ignoreStrings == null)
            {
                c.ignoreStrings = new List<Regex>();
                // \b is a word boundary and IgnoreCase ignores letter case, so this pattern
                // matches "CLR" and "clr?" but not "clrs". The next two patterns work the same way
                // for their words. Compiled does extra work when the Regex is built so that later
                // matches run faster.
                c.ignoreStrings.Add(new Regex("\\bclr\\b", RegexOptions.IgnoreCase | RegexOptions.Compiled));
                c.ignoreStrings.Add(new Regex("\\bclear\\b", RegexOptions.IgnoreCase | RegexOptions.Compiled));
                c.ignoreStrings.Add(new Regex("\\bstatus\\b", RegexOptions.IgnoreCase | RegexOptions.Compiled));
            }

            // Ten built-in alerts are added. Five are enabled: the first range alert and the last
            // four, which cover faction spawns, decloaks and the two kinds of mining ending. All
            // ten are replaced whenever the file already has an alert list.
            if (c.AlertConfiguration == null)
            {
                c.AlertConfiguration = new List<AlertConfig>();
                // Range alerts carry two jump conditions. This one sets the first to LessThanEqual
                // 5 and the second to None, so it gives only one limit.
                c.AlertConfiguration.Add(new AlertConfig
                {
                    FriendlyName = "All online toons <= 5 jumps",
                    Enabled = true,
                    AlertType = AlertConfigType.Range,
                    AlertRangeType = AlertConfigRangeType.AllOnlineCharacters,
                    TextDisplay = "{jumps}->{fromsystem} : {route}",
                    MenuDisplay = "{jumps} jumps from {character} in {tosystem}",
                    SoundFile = "xylophone",
                    Jumps1Comparison = AlertConfigJumpsComparison.LessThanEqual,
                    Jumps1Number = 5,
                    Jumps2Comparison = AlertConfigJumpsComparison.None
                });
                // This OneOnlineCharacter entry names a single character in TriggerText. The
                // AllOnlineCharacters entry above leaves TriggerText unset.
                c.AlertConfiguration.Add(new AlertConfig
                {
                    FriendlyName = "Priletro (if online) <= 5 jumps",
                    Enabled = false,
                    AlertType = AlertConfigType.Range,
                    AlertRangeType = AlertConfigRangeType.OneOnlineCharacter,
                    TextDisplay = "{jumps}->{fromsystem} : {route}",
                    MenuDisplay = "{jumps} jumps from {character} in {tosystem}",
                    SoundFile = "xylophone",
                    Jumps1Comparison = AlertConfigJumpsComparison.LessThanEqual,
                    Jumps1Number = 5,
                    Jumps2Comparison = AlertConfigJumpsComparison.None,
                    TriggerText = "Priletro"
                });
                // Unlike the System entry below, this Home entry sets no TriggerText.
                c.AlertConfiguration.Add(new AlertConfig
                {
                    FriendlyName = "Home system < 5 jumps",
                    Enabled = false,
                    AlertType = AlertConfigType.Range,
                    AlertRangeType = AlertConfigRangeType.Home,
                    TextDisplay = "{jumps}->{fromsystem} : {route}",
                    MenuDisplay = "{jumps} jumps from {fromsystem} in {tosystem}",
                    SoundFile = "xylophone",
                    Jumps1Comparison = AlertConfigJumpsComparison.LessThanEqual,
                    Jumps1Number = 5,
                    Jumps2Comparison = AlertConfigJumpsComparison.None
                });
                // This System entry puts a system name in TriggerText and otherwise uses the same
                // jump settings and display strings as the Home entry.
                c.AlertConfiguration.Add(new AlertConfig
                {
                    FriendlyName = "1DQ1-A < 5 jumps",
                    Enabled = false,
                    AlertType = AlertConfigType.Range,
                    AlertRangeType = AlertConfigRangeType.System,
                    TextDisplay = "{jumps}->{fromsystem} : {route}",
                    MenuDisplay = "{jumps} jumps from {fromsystem} in {tosystem}",
                    SoundFile = "xylophone",
                    Jumps1Comparison = AlertConfigJumpsComparison.LessThanEqual,
                    Jumps1Number = 5,
                    Jumps2Comparison = AlertConfigJumpsComparison.None,
                    TriggerText = "1DQ1-A"
                });
                // Text alerts set no AlertRangeType and no jump fields, so those keep
                // AlertConfig's defaults. Only TriggerText, the sound and the two display strings
                // are filled.
                c.AlertConfiguration.Add(new AlertConfig
                {
                    FriendlyName = "ESS robbery",
                    Enabled = false,
                    AlertType = AlertConfigType.Text,
                    TextDisplay = "ESS robbery {text} reported by {reporter}",
                    MenuDisplay = "ESS robbery {text} reported by {reporter}",
                    SoundFile = "Boo2",
                    TriggerText = "ess"
                });
                // This entry has the same layout as the text alert above, differing only in its
                // names, display text and TriggerText.
                c.AlertConfiguration.Add(new AlertConfig
                {
                    FriendlyName = "Skyhook robbery",
                    Enabled = false,
                    AlertType = AlertConfigType.Text,
                    TextDisplay = "Skyhook robbery {text} reported by {reporter}",
                    MenuDisplay = "Skyhook robbery {text} reported by {reporter}",
                    SoundFile = "Boo2",
                    TriggerText = "skyhook"
                });
                // This is the only built-in alert that sets CustomTriggerEverySeconds, here to 30;
                // the other nine leave it at its default.
                c.AlertConfiguration.Add(new AlertConfig
                {
                    FriendlyName = "Faction Spawn",
                    Enabled = true,
                    AlertType = AlertConfigType.FactionSpawn,
                    TextDisplay = "Spawn {context}",
                    MenuDisplay = "Spawn {context}",
                    SoundFile = "trumpet",
                    CustomTriggerEverySeconds = 30
                });
                // This entry and the two after it set neither TriggerText nor jump fields, so
                // their AlertType is what distinguishes them.
                c.AlertConfiguration.Add(new AlertConfig
                {
                    FriendlyName = "Decloak",
                    Enabled = true,
                    AlertType = AlertConfigType.Decloak,
                    TextDisplay = "Decloak by {context}",
                    MenuDisplay = "Decloak by {context}",
                    SoundFile = "tuba"
                });
                c.AlertConfiguration.Add(new AlertConfig
                {
                    FriendlyName = "Out of rock",
                    Enabled = true,
                    AlertType = AlertConfigType.MiningEndedRoidPopped,
                    TextDisplay = "{character} rock depleated",
                    MenuDisplay = "rock depleated",
                    SoundFile = "pop1"
                });
                // This entry is the second mining alert. Its AlertType is MiningEndedFull, where
                // the entry above uses MiningEndedRoidPopped.
                c.AlertConfiguration.Add(new AlertConfig
                {
                    FriendlyName = "Miner full",
                    Enabled = true,
                    AlertType = AlertConfigType.MiningEndedFull,
                    TextDisplay = "{character} cargo full",
                    MenuDisplay = "cargo full",
                    SoundFile = "full"
                });
            }

            // Nine built-in log entries are added, all with LogType ChatIntel and all enabled
            // except the sixth. Each Logfile value is a bare name with no directory part.
            if (c.Logfiles == null)
            {
                c.Logfiles = new List<LogfileConfig>();
                c.Logfiles.Add(new LogfileConfig
                {
                    Enabled = true,
                    FriendlyName = "Catch Intel",
                    Logfile = "catch.imperium",
                    LogType = LogFileType.ChatIntel
                });
                c.Logfiles.Add(new LogfileConfig
                {
                    Enabled = true,
                    FriendlyName = "Fountain Intel",
                    Logfile = "ftn.imperium",
                    LogType = LogFileType.ChatIntel
                });
                c.Logfiles.Add(new LogfileConfig
                {
                    Enabled = true,
                    FriendlyName = "Period Basis Intel",
                    Logfile = "period.imperium",
                    LogType = LogFileType.ChatIntel
                });
                c.Logfiles.Add(new LogfileConfig
                {
                    Enabled = true,
                    FriendlyName = "Querious Intel",
                    Logfile = "querious.imperium",
                    LogType = LogFileType.ChatIntel
                });
                c.Logfiles.Add(new LogfileConfig
                {
                    Enabled = true,
                    FriendlyName = "Delve Intel",
                    Logfile = "delve.imperium",
                    LogType = LogFileType.ChatIntel
                });
                // This is the one built-in log entry created with Enabled false.
                c.Logfiles.Add(new LogfileConfig
                {
                    Enabled = false,
                    FriendlyName = "Cloud Ring Intel",
                    Logfile = "cr.imperium",
                    LogType = LogFileType.ChatIntel
                });
                c.Logfiles.Add(new LogfileConfig
                {
                    Enabled = true,
                    FriendlyName = "Paragon Soul Intel",
                    Logfile = "paragon.imperium",
                    LogType = LogFileType.ChatIntel
                });
                c.Logfiles.Add(new LogfileConfig
                {
                    Enabled = true,
                    FriendlyName = "Querious/Catch Intel",
                    Logfile = "Quer_Catch.imperium",
                    LogType = LogFileType.ChatIntel
                });
                c.Logfiles.Add(new LogfileConfig
                {
                    Enabled = true,
                    FriendlyName = "Priletro DEBUG",
                    Logfile = "priletro.debug",
                    LogType = LogFileType.ChatIntel
                });
            }

            // Five CSS blocks are added, each keyed by a dotted Name. Each CSS value is a verbatim
            // string, so the leading line break, the indentation and the line breaks inside the
            // quotes are all part of the stored text. A double quote inside it would have to be
            // written twice.
            if(c.CSSData == null)
            {
                c.CSSData = new List<Configuration.CSSData>();
                // This table block starts with the same two container rules as the next entry and
                // then adds the table, row and column rules. The two are stored as separate
                // strings, so editing one leaves the other unchanged.
                c.CSSData.Add(new Configuration.CSSData
                {
                    Name = "OBS.MiningTable",
                    FriendlyName = "OBS Mining Table",
                    CSS = @"
.miningcontainer {
  width: 100%;
  position: relative;
}
.miningperhour {
  border: 3px solid transparent;
  border-radius: 15px;
  outline: 2px solid Gold;

  display: inline-block;
  position: absolute;

  color: green;
  font-size: 24px;

  margin: auto;
}
.miningTable {
        display:  table;
        width:auto;
        background-color:#eee;
        border:1px solid  #666666;
        border-spacing:5px;/*cellspacing:poor IE support for  this*/
       /* border-collapse:separate;*/
}
.miningRow {
       display:table-row;
       width:auto;
 }

.miningItem {
        float:left;
        display:table-column;
        width:350px;
        color: CornflowerBlue;
        padding-left:30px;
 }
.miningCharacter {
        float:left;
        display:table-column;
        width:100%;
        padding-left:5px;
 }
.miningAmount {
        float:left;
        display:table-column;
        width:70px;
        text-align: right;
        padding-right:5px;
 }
.miningWastage {
        float:left;
        display:table-column;
        width:70px;
        color: Red;
        text-align: right;
        padding-right:5px;
 }
"
                });
                c.CSSData.Add(new Configuration.CSSData
                {
                    Name = "OBS.Mining",
                    FriendlyName = "OBS Mining Info",
                    CSS = @"
.miningcontainer {
  width: 100%;
  position: relative;
}
.miningperhour {
  border: 3px solid transparent;
  border-radius: 15px;
  outline: 2px solid Gold;

  display: inline-block;
  position: absolute;

  color: green;
  font-size: 24px;

  margin: auto;
}
"
                });
                // This block has the same rules as the mining info block, under the iskcontainer
                // and iskperhour class names.
                c.CSSData.Add(new Configuration.CSSData
                {
                    Name = "OBS.ISK",
                    FriendlyName = "OBS ISK Value",
                    CSS = @"
.iskcontainer {
  width: 100%;
  position: relative;
}
.iskperhour {
  border: 3px solid transparent;
  border-radius: 15px;
  outline: 2px solid Gold;

  display: inline-block;
  position: absolute;

  color: green;
  font-size: 24px;

  margin: auto;
}
"
                });
                // This block holds the single alert class; it has no container rule.
                c.CSSData.Add(new Configuration.CSSData
                {
                    Name = "OBS.LatestAlert",
                    FriendlyName = "OBS Latest Alert",
                    CSS = @"
.alert {
  border: 3px solid transparent;
  border-radius: 15px;
  outline: 2px solid Gold;

  display: inline-block;
  position: relative;
}
"
                });
                // This is the largest of the short blocks, with rules for the kill tile, ship
                // image, victim and value labels, rounded images and the outer border.
                c.CSSData.Add(new Configuration.CSSData
                {
                    Name = "OBS.ZkillList",
                    FriendlyName = "OBS Zkill Listing",
                    CSS = @"
.zkillkill {
  display: inline-grid;
  position: relative;
  background-color: transparent;
  width:100px
}
.zkill-ship {
  width:100px;
}
.zkill-victim {
  color: Gold;
  position: absolute;
  bottom: 7px;
  font-size: 11px;
  text-align: center; width: 100%;
}
.zkill-value {
  color: LimeGreen;
  position: absolute;
  top: 3px;
  left: 3px;
  font-size: 18px;
}
img.rounded-corners {
  border-radius: 10%;
}
.zkill {
  border: 3px solid transparent;
  border-radius: 15px;
  outline: 2px solid Gold;

  display: inline-block;
  position: relative;
}
"
                });
            }

            // Every path reaches this return with all five lists non-null, which is the
            // precondition Duplicate relies on.
            return c;
        }

        /// <summary>
        /// Serializes every public property, including those marked ReadOnly(true) or
        /// Browsable(false), because Newtonsoft.Json does not read those attributes. WriteAllText
        /// creates or overwrites the file. Unlike Load, it lets any IO or serialization exception
        /// reach the caller. Loading the saved file takes Load's parsed path, so the values come
        /// back as written and are not reset to defaults.
        /// </summary>
        public void Save(string filename)
        {
            var json = JsonConvert.SerializeObject(this, Formatting.Indented);
            System.IO.File.WriteAllText(filename, json);
        }

        #region Properties
        /// <summary>
        /// Every DefaultValue below gives its value as a string plus a type and is converted when
        /// the attribute is built. As Load shows, these values reach an instance only on its
        /// fallback path.
        /// </summary>
        [Category("General")]
        [DisplayName("Staging system")]
        [Description("When alerts are generated relative to your home/staging system - this is the value used")]
        [DefaultValue(typeof(string), "K7D-II")]
        public string HomeSystem { get; set; }

        [Category("General")]
        [DisplayName("Show ZKill alerts")]
        [Description("Show ZKill events close to your alert setup")]
        [DefaultValue(typeof(bool), "true")]
        public bool ShowZKillAlerts { get; set; }

        /// <summary>
        /// Default 12, converted from the string "12" to an int when the attribute is built.
        /// </summary>
        [Category("General")]
        [DisplayName("Too many jumps away")]
        [Description("How many jumps away should be considered too far to be involved with")]
        [DefaultValue(typeof(int), "12")]
        public int IgnoreAsTooManyJumps { get; set; }

        [Category("General")]
        [DisplayName("Show Last Alerts")]
        [Description("How many unexpired alerts to show in tray menu")]
        [DefaultValue(typeof(int), "7")]
        public int ShowLastUnexpiredAlerts { get; set; }

        // TICK values - normally left alone
        [Category("Tick Timing")]
        [DisplayName("Milliseconds for main tick")]
        [ReadOnly(true)]
        [Description("How many milliseconds the main tick is - smaller means more occur")]
        [DefaultValue(typeof(int), "150")]
        public int TickMiliseconds { get; set; }

        /// <summary>
        /// ReadOnly(true) marks a property read-only only for TypeDescriptor-based editors; Load,
        /// Duplicate and Save still read and write it. If each tick lasts TickMiliseconds, the
        /// defaults give 40 × 150 = 6000 ms between cleardown checks.
        /// </summary>
        [Category("Tick Timing")]
        [ReadOnly(true)]
        [DisplayName("HowManyTicksBeforeCleardown")]
        [Description("How many ticks will occur between event cleardown checks")]
        [DefaultValue(typeof(int), "40")]
        public int HowManyTicksBeforeCleardown { get; set; }

        /// <summary>
        /// At the default tick length of 150 ms, 2 ticks is 300 ms.
        /// </summary>
        [Category("Tick Timing")]
        [ReadOnly(true)]
        [DisplayName("HowManyTicksBeforeAlert")]
        [Description("After an alert is put into the new alert queue - how many ticks before display")]
        [DefaultValue(typeof(int), "2")]
        public int HowManyTicksBeforeAlert { get; set; }

        /// <summary>
        /// At 150 ms per tick, 15 ticks is 2250 ms.
        /// </summary>
        [Category("Tick Timing")]
        [ReadOnly(true)]
        [DisplayName("HowManyTicksBeforeDPSGraphUpdate")]
        [Description("How many ticks between DPS graph update")]
        [DefaultValue(typeof(int), "15")]
        public int HowManyTicksBeforeDPSGraphUpdate { get; set; }

        /// <summary>
        /// At 150 ms per tick, 4 ticks is 600 ms.
        /// </summary>
        [Category("Tick Timing")]
        [ReadOnly(true)]
        [DisplayName("HowManyTicksBeforeLogfileCheck")]
        [Description("How many ticks between logfile checks")]
        [DefaultValue(typeof(int), "4")]
        public int HowManyTicksBeforeLogfileCheck { get; set; }

        /// <summary>
        /// At 150 ms per tick, 20 ticks is 3000 ms.
        /// </summary>
        [Category("Tick Timing")]
        [ReadOnly(true)]
        [DisplayName("HowManyTicksRefreshProcesses")]
        [Description("How many ticks before refreshing process list")]
        [DefaultValue(typeof(int), "20")]
        public int HowManyTicksRefreshProcesses { get; set; }

        [Category("Tick Timing")]
        [ReadOnly(true)]
        [DisplayName("HowManyTicksMapAnimation")]
        [Description("How many ticks between animation of map")]
        [DefaultValue(typeof(int), "2")]
        public int HowManyTicksMapAnimation { get; set; }

        /// <summary>
        /// This and the next interval default to 20 and 21 ticks, which is 3000 ms and 3150 ms at
        /// the default tick length.
        /// </summary>
        [Category("Tick Timing")]
        [ReadOnly(true)]
        [DisplayName("HowManyTicksBeforeSwitchISKPerHour")]
        [Description("How many ticks between ISH/Hr and Total ISK/Hr")]
        [DefaultValue(typeof(int), "20")]
        public int HowManyTicksBeforeSwitchISKPerHour { get; set; }

        [Category("Tick Timing")]
        [ReadOnly(true)]
        [DisplayName("HowManyTicksBeforeSwitchMiningPerHour")]
        [Description("How many ticks between Mining/Hr and Total Mining/Hr")]
        [DefaultValue(typeof(int), "21")]
        public int HowManyTicksBeforeSwitchMiningPerHour { get; set; }

        /// <summary>
        /// At 150 ms per tick, 400 ticks is 60000 ms, one minute.
        /// </summary>
        [Category("Tick Timing")]
        [ReadOnly(true)]
        [DisplayName("HowManyTicksMiningCSVOutput")]
        [Description("How many ticks between Mining/Hr CSV output")]
        [DefaultValue(typeof(int), "400")]
        public int HowManyTicksMiningCSVOutput { get; set; }


        /// <summary>
        /// InitialPosition and WindowSize have no DefaultValue. Load's fallback sets them to
        /// Point(0,0) and Point(760,404), and Duplicate copies them by hand because Point is
        /// outside its reflection filter.
        /// </summary>
        [Category("Main window")]
        public Point InitialPosition { get; set; }

        [Category("Main window")]
        public Point WindowSize { get; set; }

        [Category("Main window")]
        [DisplayName("Stay On Top")]
        [Description("Should the main window stay on top of other windows")]
        [DefaultValue(typeof(bool), "true")]
        public bool StayOnTop { get; set; }

        /// <summary>
        /// The Color converter accepts both named colours such as LightGoldenrodYellow and hex
        /// values such as #0f0f11 when the attribute is built.
        /// </summary>
        [Category("Main window")]
        [DisplayName("Text Colour")]
        [Description("The Text Foreground colour for the main window")]
        [DefaultValue(typeof(Color), "LightGoldenrodYellow")]
        public Color MainWindowTextColour { get; set; }

        [Category("Main window")]
        [DisplayName("Background Colour")]
        [Description("Background Colour for the main window")]
        [DefaultValue(typeof(Color), "#0f0f11")]
        public Color MainWindowBackgroundColour { get; set; }

        [Category("Main window")]
        [DisplayName("Log Background Colour")]
        [Description("Background colour for the main window log")]
        [DefaultValue(typeof(Color), "#0f0f11")]
        public Color MainWindowLogBackgroundColour { get; set; }

        [Category("Main window")]
        [DisplayName("Log Text Colour")]
        [Description("Text colour for the main window log")]
        [DefaultValue(typeof(Color), "LightGoldenrodYellow")]
        public Color MainWindowLogTextColour { get; set; }

        /// <summary>
        /// This bool and the one below are separate switches; both are copied by Duplicate's
        /// reflection pass and written by Save.
        /// </summary>
        [Category("Main window")]
        [DisplayName("Show Minimap")]
        [Description("Show minimap")]
        [DefaultValue(typeof(bool), "true")]
        public bool ShowMinimap { get; set; }

        [Category("Main window")]
        [DisplayName("Show Minimap Border")]
        [Description("Show border on the minimap")]
        [DefaultValue(typeof(bool), "false")]
        public bool ShowMinimapBorder { get; set; }

        [Category("Main window")]
        [DisplayName("Show system text on minimap")]
        [Description("")]
        [DefaultValue(typeof(bool), "true")]
        public bool MinimapShowSystemText { get; set; }

        /// <summary>
        /// Properties whose Description is empty still get their DefaultValue on the fallback path;
        /// the description text plays no part in loading.
        /// </summary>
        [Category("Main window")]
        [DisplayName("Minimap Border Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "SteelBlue")]
        public Color MinimapBorderColour { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap Normal connection colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Gainsboro")]
        public Color MinimapLineColourNormal { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap Out of region connection colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "DimGray")]
        public Color MinimapLineColourOutOfRegion { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap Route connection colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Tomato")]
        public Color MinimapLineColourRoute { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap normal system colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Gainsboro")]
        public Color MinimapSystemColourNormal { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap route system colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Pink")]
        public Color MinimapSystemColourRoute { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap from system colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Red")]
        public Color MinimapSystemColourFrom { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap to system colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Green")]
        public Color MinimapSystemColourTo { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap system name colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "LemonChiffon")]
        public Color MinimapSystemColourText { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap zkill indicator colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Red")]
        public Color MinimapZKillColour { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap intel indicator colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Orange")]
        public Color MinimapIntelColour { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap system name colour for mouseover")]
        [Description("")]
        [DefaultValue(typeof(Color), "OrangeRed")]
        public Color MinimapMouseoverSystemColour { get; set; }

        [Category("Main window")]
        [DisplayName("Mouse over System Colour")]
        [Description("Colour of text to use to display the systemname in the mainform when user mouseover a system in the minimap")]
        [DefaultValue(typeof(Color), "Orchid")]
        public Color MainWindowMouseoverSystemColour { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap zoom delta")]
        [Description("How much to adjust zoom on mouse scroll")]
        [DefaultValue(typeof(int), "5")]
        public int MainWindowMouseScrollAmount { get; set; }

        /// <summary>
        /// Default 70, converted from the string "70".
        /// </summary>
        [Category("Main window")]
        [DisplayName("Minimap zoom initial map scale")]
        [Description("How to scale main window minimap - default 100")]
        [DefaultValue(typeof(int), "70")]
        public int MainWindowMapScale { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap system name colour for mouseover")]
        [Description("")]
        [DefaultValue(typeof(Color), "OrangeRed")]
        public Color AlertPopupMinimapMouseoverSystemColour { get; set; }

        [Category("Alert")]
        [DisplayName("Transparent")]
        [Description("Sill the alert show as transparent window - this does not currently work amazingly")]
        [DefaultValue(typeof(bool), "false")]
        [ReadOnly(true)]
        public bool AlertTransparent { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap Alt Indicator colour")]
        [Description("Colour to use for the logged in alt indicators on the minimap")]
        [DefaultValue(typeof(Color), "Aqua")]
        public Color MinimapAltPositionColour { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap incursion Indicator colour")]
        [Description("Colour to use for incursion indicators on the minimap")]
        [DefaultValue(typeof(Color), "DarkGreen")]
        public Color MinimapIncursionColour { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap Ice Indicator colour")]
        [Description("Colour to use for ice indicatos on the minimap")]
        [DefaultValue(typeof(Color), "Cyan")]
        public Color MinimapIceColour { get; set; }

        /// <summary>
        /// Default 200, converted from the string "200".
        /// </summary>
        [Category("Main window")]
        [DisplayName("Minimap Height")]
        [Description("Height of the minimap")]
        [DefaultValue(typeof(int), "200")]
        public int MinimapHeight { get; set; }

        [Category("Main window")]
        [DisplayName("Use SDE X/Y")]
        [Description("Selecting true will show minimap using the SDE values for X/Y. Selecting False will use Dotlan layout")]
        [DefaultValue(typeof(bool), "false")]
        public bool MinimapRawXY { get; set; } // SDE XY or Dotlan 

        [Category("Main window")]
        [DisplayName("Minimap Jumps")]
        [Description("How many jumps to show in the minimap away from starting system")]
        [DefaultValue(typeof(int), "3")]
        public int MinimapJumps { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap show out of region systems")]
        [Description("Show systems outside current region if in configured jumps range {MinimapJumps}")]
        [DefaultValue(typeof(bool), "true")]
        public bool MinimapShowOutOfRegion { get; set; }

        [Category("Main window")]
        [DisplayName("Current character colour")]
        [Description("The colour to use for the currently active eveonline character on the main window")]
        [DefaultValue(typeof(Color), "MediumTurquoise")]
        public Color CurrentCharacterColour { get; set; }

        [Category("Main window")]
        [DisplayName("ISK/hr Colour")]
        [Description("The colour to use for the ISK/HR show on the main window")]
        [DefaultValue(typeof(Color), "Aqua")]
        public Color ISKColour { get; set; }

        [Category("Main window")]
        [DisplayName("ISK/hr Total Colour")]
        [Description("The colour to use for the total ISK/HR show on the main window")]
        [DefaultValue(typeof(Color), "Orange")]
        public Color ISKTotalColour { get; set; }

        [Category("Main window")]
        [DisplayName("Mining/hr Colour")]
        [Description("The colour to use for the Mining/HR show on the main window")]
        [DefaultValue(typeof(Color), "Aqua")]
        public Color MiningColour { get; set; }

        [Category("Main window")]
        [DisplayName("Mining/hr Total Colour")]
        [Description("The colour to use for the total Mining/HR show on the main window")]
        [DefaultValue(typeof(Color), "Orange")]
        public Color MiningTotalColour { get; set; }

        [Category("Main window")]
        [DisplayName("non-expired Alerts/Kills Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "LightPink")]
        public Color AlertsOutstandingColour { get; set; }

        [Category("Main window")]
        [DisplayName("EveScout Information Colour")]
        [DefaultValue(typeof(Color), "LimeGreen")]
        public Color EvescoutColour { get; set; }

        [Category("Main window")]
        [DisplayName("Show Extra Information")]
        [Description("The extra information display shows zkill and alert activity recently in systems on the current minimap view")]
        [DefaultValue(typeof(bool), "true")]
        public bool MainWindowShowExtraInformation { get; set; }

        [Category("Main window")]
        [DisplayName("Show total ISK per Hour")]
        [Description("Show the total ISK per hour earned as well as per toon")]
        [DefaultValue(typeof(bool), "true")]
        public bool ShowISKTotal { get; set; }

        [Category("Main window")]
        [DisplayName("Show total Mining per Hour")]
        [Description("Show the total Mining per hour as well as per toon")]
        [DefaultValue(typeof(bool), "true")]
        public bool ShowMiningTotal { get; set; }


        [Category("Main window")]
        [DisplayName("Extra Information Colour")]
        [DefaultValue(typeof(Color), "LimeGreen")]
        public Color MainWindowExtraInformationColour { get; set; }

        /// <summary>
        /// DPSLocation and AlertPopupLocation have no DefaultValue. The fallback gives TopRight and
        /// BottomLeft, and Duplicate copies them in its initializer because enums are outside its
        /// reflection filter.
        /// </summary>
        [Category("DPS")]
        [DisplayName("DPS Graph location")]
        [Description("Location to display DPS graph when required")]
        public Configuration.PopupLocationType DPSLocation { get; set; }

        /// <summary>
        /// The fallback sets this size to Point(250,100) and the adjustment below to Point(10,15).
        /// Duplicate rebuilds both by hand.
        /// </summary>
        [Category("DPS")]
        [DisplayName("DPS Graph Window size")]
        [Description("Size of the DPS graph")]
        public Point DPSGraphWindowSize { get; set; }

        [Category("DPS")]
        [DisplayName("DPS Graph Window size adjustment")]
        [Description("Adjustment pixels to the DPS graph window size")]
        public Point DPSGraphWindowSizeAdjust { get; set; }

        [Category("DPS")]
        [DisplayName("Stay On Top")]
        [Description("Should the DPS Graph stay on top")]
        [DefaultValue(typeof(bool), "true")]
        public bool DPSGraphStayOnTop { get; set; }

        [Category("DPS")]
        [DisplayName("Legends")]
        [Description("Show legends on the DPS graph")]
        [DefaultValue(typeof(bool), "false")]
        public bool DPSGraphLegends { get; set; }

        [Category("DPS")]
        [DisplayName("Transparent")]
        [Description("Should the DPS graph be transparent. If so it will overlay the current eveonline window and be unclickable (clickthrough!)")]
        [DefaultValue(typeof(bool), "true")]
        public bool DPSGraphTransparent { get; set; }

        [Category("DPS")]
        [DisplayName("Show DPS")]
        [Description("")]
        [DefaultValue(typeof(bool), "true")]
        public bool DPSShowWindow { get; set; }

        [Category("DPS")]
        [DisplayName("Combine DPS")]
        [Description("Should all DPS values be combined for the graph")]
        [DefaultValue(typeof(bool), "false")]
        public bool DPSAllToons { get; set; }

        [Category("DPS")]
        [DisplayName("Save to CSV")]
        [Description("Should data be saved to CSV as graph is built")]
        [DefaultValue(typeof(bool), "false")]
        public bool DPSSaveCSV { get; set; }

        [Category("DPS")]
        [DisplayName("Combat Seconds")]
        [Description("How many seconds combat the DPS graph should show")]
        [DefaultValue(typeof(int), "300")]
        public int GraphCombatSeconds { get; set; }         // last 5 minutes

        [Category("DPS")]
        [DisplayName("Combat Max Points")]
        [Description("Maximum number of data points the graph should show")]
        [DefaultValue(typeof(int), "30")]
        public int GraphCombatMaxPoints { get; set; }       // target

        /// <summary>
        /// With the defaults, 300 combat seconds over 30 points gives 10 seconds per point, equal
        /// to this minimum.
        /// </summary>
        [Category("DPS")]
        [DisplayName("Combat Minimum Point Seconds")]
        [Description("Minimum number of seconds per datapoint")]
        [DefaultValue(typeof(int), "10")]
        public int GraphCombatMinPointSeconds { get; set; } // no less than 

        [Category("DPS")]
        [DisplayName("Line size")]
        [Description("Width of the graph lines")]
        [DefaultValue(typeof(int), "2")]
        public int DPSGraphLineSize { get; set; }

        [Category("DPS")]
        [DisplayName("DPS In Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Red")]
        public Color DPSGraphDPSInColour { get; set; }

        [Category("DPS")]
        [DisplayName("DPS Out Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Green")]
        public Color DPSGraphDPSOutColour { get; set; }

        [Category("DPS")]
        [DisplayName("Neut In Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Orange")]
        public Color DPSGraphNeutInColour { get; set; }

        [Category("DPS")]
        [DisplayName("Neut Out Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "YellowGreen")]
        public Color DPSGraphNeutOutColour { get; set; }

        [Category("DPS")]
        [DisplayName("Logi Shields In Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Aqua")]
        public Color DPSGraphLogiShieldsInColour { get; set; }

        [Category("DPS")]
        [DisplayName("Logi Shields Out Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "CornflowerBlue")]
        public Color DPSGraphLogiShieldsOutColour { get; set; }

        [Category("DPS")]
        [DisplayName("Logi Armor In Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Fuchsia")]
        public Color DPSGraphLogiArmorInColour { get; set; }

        [Category("DPS")]
        [DisplayName("Logi Armor Out Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "DarkMagenta")]
        public Color DPSGraphLogiArmorOutColour { get; set; }

        [Category("DPS")]
        [DisplayName("Logi Hull In Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Silver")]
        public Color DPSGraphLogiHullInColour { get; set; }

        [Category("DPS")]
        [DisplayName("Logi Hull Out Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "SlateGray")]
        public Color DPSGraphLogiHullOutColour { get; set; }

        [Category("DPS")]
        [DisplayName("Logi Capacitor In Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "LightYellow")]
        public Color DPSGraphLogiCapacitorInColour { get; set; }

        [Category("DPS")]
        [DisplayName("Logi Capacitor Out Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "DarkOrange")]
        public Color DPSGraphLogiCapacitorOutColour { get; set; }

        [Category("Alert")]
        [DisplayName("Popup Seconds")]
        [Description("How long to show alerts for")]
        [DefaultValue(typeof(int), "8")]
        public int AlertPopupSeconds { get; set; }

        /// <summary>
        /// Default 99, converted from the string "99" to an int.
        /// </summary>
        [Category("Alert")]
        [DisplayName("Popup Opacity")]
        [Description("")]
        [DefaultValue(typeof(int), "99")]
        [ReadOnly(true)]
        public int AlertPopupOpacity { get; set; }

        /// <summary>
        /// Default 5, converted from the string "5". ReadOnly(true) does not stop Load or Duplicate
        /// from writing it.
        /// </summary>
        [Category("Alert")]
        [DisplayName("Opacity Step")]
        [Description("%age opacity to change at a time. smaller values means fade in/out slower")]
        [ReadOnly(true)]
        [DefaultValue(typeof(int), "5")]
        public int AlertPopupOpacityStep { get; set; }

        [Category("Alert")]
        [DisplayName("Alert Location")]
        [Description("")]
        public Configuration.PopupLocationType AlertPopupLocation { get; set; }

        /// <summary>
        /// Browsable(false) hides this property from TypeDescriptor-based editors. Duplicate's
        /// reflection pass and Save's serializer still include it, because both read public
        /// properties directly.
        /// </summary>
        [Category("Alert")]
        [DisplayName("Background")]
        [Description("")]
        [DefaultValue(typeof(string), "bg_paulmart2")]
        [Browsable(false)]
        public string AlertPopupBackground { get; set; }

        [Category("Alert")]
        [DisplayName("System Name Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Lime")]
        public Color AlertPopupSystemNameColour { get; set; }

        [Category("Alert")]
        [DisplayName("Region Name Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Cyan")]
        public Color AlertPopupRegionNameColour { get; set; }

        [Category("Alert")]
        [DisplayName("Context Info Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Yellow")]
        public Color AlertPopupContextInfoColour { get; set; }

        [Category("Alert")]
        [DisplayName("Intel Line Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "White")]
        public Color AlertPopupIntelLineColour { get; set; }

        [Category("Alert")]
        [DisplayName("Alert Text Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "White")]
        public Color AlertPopupAlertTextColour { get; set; }

        [Category("Alert")]
        [DisplayName("Show Minimap")]
        [Description("Show the minimap in alerts")]
        [DefaultValue(typeof(bool), "true")]
        public bool AlertPopupShowMinimap { get; set; }

        [Category("Alert")]
        [DisplayName("Show Minimap Border")]
        [Description("")]
        [DefaultValue(typeof(bool), "false")]
        public bool AlertPopupShowMinimapBorder { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap Show System Text")]
        [Description("Show to/from system names in minimap")]
        [DefaultValue(typeof(bool), "true")]
        public bool AlertPopupMinimapShowSystemText { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap Border Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "SteelBlue")]
        public Color AlertPopupMinimapBorderColour { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap Normal connection colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Gainsboro")]
        public Color AlertPopupMinimapLineColourNormal { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap Out of region connection colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "DimGray")]
        public Color AlertPopupMinimapLineColourOutOfRegion { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap route connection colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Tomato")]
        public Color AlertPopupMinimapLineColourRoute { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap Normal system colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Gainsboro")]
        public Color AlertPopupMinimapSystemColourNormal { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap Route system colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Pink")]
        public Color AlertPopupMinimapSystemColourRoute { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap From system colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Red")]
        public Color AlertPopupMinimapSystemColourFrom { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap To system colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Green")]
        public Color AlertPopupMinimapSystemColourTo { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap system name colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "LemonChiffon")]
        public Color AlertPopupMinimapSystemColourText { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap zkill indicator colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Red")]
        public Color AlertPopupMinimapZKillColour { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap intel indicator colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Orange")]
        public Color AlertPopupMinimapIntelColour { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap logged in alt indicator colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Aqua")]
        public Color AlertPopupMinimapAltPositionColour { get; set; }

        [Category("Main window")]
        [DisplayName("Minimap Ice Indicator colour")]
        [Description("Colour to use for ice indicatos on the alert popup")]
        [DefaultValue(typeof(Color), "Cyan")]
        public Color AlertPopupMinimapIceColour { get; set; }

        [Category("Alert")]
        [DisplayName("Minimap incursion Indicator colour")]
        [Description("Colour to use for incursion indicators on the alert popup")]
        [DefaultValue(typeof(Color), "DarkGreen")]
        public Color AlertPopupMinimapIncursionColour { get; set; }

        [Category("Alert")]
        [DisplayName("Use SDE X/Y")]
        [Description("Selecting true will show minimap using the SDE values for X/Y. Selecting False will use Dotlan layout")]
        [DefaultValue(typeof(bool), "false")]
        public bool AlertPopupMinimapRawXY { get; set; } // SDE XY or Dotlan 

        /// <summary>
        /// The fallback sets this to Point(34,3) and the size below to Point(193,128). Duplicate
        /// copies both by hand because Point is outside its reflection filter.
        /// </summary>
        [Category("Alert")]
        public Point AlertPopupMinimapPosition { get; set; }

        [Category("Alert")]
        public Point AlertPopupMinimapSize { get; set; }

        [Category("Alert")]
        [DisplayName("ZKillAlertText")]
        [Description("")]
        [DefaultValue(typeof(string), "{victim} died to {killer} in {system}")]
        public string ZKillAlertText { get; set; }

        /// <summary>
        /// The \n in this default is an escape in the C# literal, so the stored string contains a
        /// real line break between its two parts.
        /// </summary>
        [Category("Alert")]
        [DisplayName("ZKillContextText")]
        [Description("")]
        [DefaultValue(typeof(string), "{victim} {victimship}\nKilled by {killer}")]
        public string ZKillContextText { get; set; }

        [Category("Alert")]
        [DisplayName("ZKillMenuText")]
        [Description("")]
        [DefaultValue(typeof(string), "{killer} killed {victim} in {system} {value}")]
        public string ZKillMenuText { get; set; }

        /// <summary>
        /// ZKillSound is a string, so Duplicate writes it twice with the same value, once in its
        /// initializer and once in the reflection pass.
        /// </summary>
        [Category("Alert")]
        [DisplayName("ZKillSound")]
        [Description("")]
        [DefaultValue(typeof(string), "quiet_click")]
        [ReadOnly(true)]
        public string ZKillSound { get; set; }

        [Category("Alert")]
        [DisplayName("ZKill Circle Colour")]
        [Description("Colour of circle around ship picture for zkill alerts")]
        [DefaultValue(typeof(Color), "Red")]
        public Color ZKillCircleColour { get; set; }

        [Category("Alert")]
        [DisplayName("ZKill Isk Colour")]
        [Description("Colour of ISK amount for zkill alerts")]
        [DefaultValue(typeof(Color), "White")]
        public Color ZKillIskColour { get; set; }

        [Category("Alert")]
        [DisplayName("ZKillBarColour")]
        [Description("Colour of bar under ISK amount for zkill alerts")]
        [DefaultValue(typeof(Color), "LimeGreen")]
        public Color ZKillBarColour { get; set; }

        [Category("Alert")]
        [DisplayName("ZKillShowBar")]
        [Description("Show coloured bar under zkill ISK amounts")]
        [DefaultValue(typeof(bool), "true")]
        public bool ZKillShowBar { get; set; }

        /// <summary>
        /// Expiry defaults are in seconds: 300 here is 5 minutes, and the values below are 1200 (20
        /// minutes), 5400 (90 minutes) twice, and 600 (10 minutes).
        /// </summary>
        [Category("General")]
        [DisplayName("Alert expiry seconds")]
        [Description("How many seconds to consider an alert as old and no longer need to track")]
        [DefaultValue(typeof(int), "300")]
        [ReadOnly(true)]
        public int ExpireAlertSeconds { get; set; }

        [Category("General")]
        [DisplayName("Combat expiry seconds")]
        [Description("How many seconds to consider combat entry as old and no longer need to track")]
        [DefaultValue(typeof(int), "1200")]
        [ReadOnly(true)]
        public int ExpireCombatSeconds { get; set; }

        [Category("General")]
        [DisplayName("ISK earned expiry seconds")]
        [Description("How many seconds to consider ISK bounty entry as old and no longer need to track")]
        [DefaultValue(typeof(int), "5400")]
        [ReadOnly(true)]
        public int ExpireISKSeconds { get; set; }

        [Category("General")]
        [DisplayName("Amount mined expiry seconds")]
        [Description("How many seconds to consider Mining events as old and no longer need to track")]
        [DefaultValue(typeof(int), "5400")]
        [ReadOnly(true)]
        public int ExpireMiningSeconds { get; set; }

        [Category("General")]
        [DisplayName("ZKill expiry seconds")]
        [Description("How many seconds to consider zkill entry as old and no longer need to track")]
        [DefaultValue(typeof(int), "600")]
        [ReadOnly(true)]
        public int ExpireZKillSeconds { get; set; }

        /// <summary>
        /// 65432 lies inside the 0 to 65535 range that TCP port numbers allow.
        /// </summary>
        [Category("General")]
        [DisplayName("OBS Integration port")]
        [Description("TCP/IP Port number to bind to for OBS integration")]
        [DefaultValue(typeof(int), "65432")]
        public int IntegrationPort { get; set; }

        /// <summary>
        /// This value and the one below are in minutes: 90 for map data and 61 for delta data.
        /// </summary>
        [Category("General")]
        [DisplayName("Dotlan map expiry - minutes")]
        [Description("How many minutes to consider dotlan map data as old")]
        [DefaultValue(typeof(int), "90")]
        public int DotlanMapExpiresMinutes { get; set; }

        [Category("General")]
        [DisplayName("Dotlan delta data expiry - minutes")]
        [Description("How many minutes to consider dotlan npc delta data as old")]
        [DefaultValue(typeof(int), "61")]
        public int DotlanDeltaExpiresMinutes { get; set; }

        [Category("General")]
        [DisplayName("Pull dotlan map layout svg")]
        [Description("Should dotlan svg be pulled and parsed regularly")]
        [DefaultValue(typeof(bool), "true")]
        [ReadOnly(true)]
        public bool DotlanMapPull { get; set; }

        [Category("General")]
        [DisplayName("Pull dotlan delta information")]
        [Description("Should dotlan npc delta feed be pulled regularly")]
        [DefaultValue(typeof(bool), "true")]
        public bool DotlanDeltaPull { get; set; }

        /// <summary>
        /// The five lists carry no attributes, so the TypeDescriptor pass in Load skips them. They
        /// are null after new Config() or when the file lacks them, and Load's null checks are
        /// their only source of defaults.
        /// </summary>
        public List<AlertConfig> AlertConfiguration { get; set; }

        public List<LogfileConfig> Logfiles { get; set; }

        public List<Configuration.CSSData> CSSData { get; set; }

        /// <summary>
        /// The entries are Regex objects, which Duplicate shares between the source and the copy.
        /// </summary>
        public List<Regex> ignoreStrings { get; set; }

        /// <summary>
        /// Load gives an empty list when the file has none; no built-in entries exist for it.
        /// </summary>
        public List<int> ignoreSystems { get; set; }

        [Category("Planet Info")]
        [DisplayName("Size of Planet on main window")]
        [Description("When showing planet information on main window - how BIG should they be")]
        [DefaultValue(typeof(int), "6")]
        public int PlanetInfoViewSize { get; set; }

        [Category("Planet Info")]
        [DisplayName("Show planet information")]
        [Description("Should quesadilla show planet infomation")]
        [DefaultValue(typeof(bool), "true")]
        public bool ShowPlanetInformation { get; set; }

        /// <summary>
        /// This is the first of eight planet type colours, each set from its DefaultValue only on
        /// Load's fallback path.
        /// </summary>
        [Category("Planet Info")]
        [DisplayName("Temperate colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "LightSkyBlue")]
        public Color PlanetInfoTemperateColour { get; set; }

        [Category("Planet Info")]
        [DisplayName("Ice colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "RoyalBlue")]
        public Color PlanetInfoIceColour { get; set; }

        [Category("Planet Info")]
        [DisplayName("Gas colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Yellow")]
        public Color PlanetInfoGasColour { get; set; }

        [Category("Planet Info")]
        [DisplayName("Oceanic colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "DodgerBlue")]
        public Color PlanetInfoOceanicColour { get; set; }

        [Category("Planet Info")]
        [DisplayName("Lava colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Red")]
        public Color PlanetInfoLavaColour { get; set; }

        [Category("Planet Info")]
        [DisplayName("Barren colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Orange")]
        public Color PlanetInfoBarrenColour { get; set; }

        [Category("Planet Info")]
        [DisplayName("Storm colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "MediumBlue")]
        public Color PlanetInfoStormColour { get; set; }

        [Category("Planet Info")]
        [DisplayName("Plasma colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Cyan")]
        public Color PlanetInfoPlasmaColour { get; set; }

        [Category("Planet Info")]
        [DisplayName("Planet info font size")]
        [Description("")]
        [DefaultValue(typeof(int), "8")]
        public int PlanetInfoFontSize { get; set; }

        [Category("HeartBeat")]
        [DisplayName("Heartbeat indicator Colour")]
        [Description("")]
        [DefaultValue(typeof(Color), "Red")]
        public Color HeartBeatIndicatorColour { get; set; }

        /// <summary>
        /// The default string is stored as written and is copied by Duplicate's reflection pass
        /// like any other string property.
        /// </summary>
        [Category("HeartBeat")]
        [DisplayName("Heartbeat indicator text")]
        [Description("Check homepage for some examples")]
        [DefaultValue(typeof(string), "⠈⠉⠋⠓⠒⠐⠐⠒⠖⠦⠤⠠⠠⠤⠦⠖⠒⠐⠐⠒⠓⠋⠉⠈")]
        public string HeartBeatIndicatorWorkingText { get; set; }

        [Category("HeartBeat")]
        [DisplayName("Show Heartbeat indicator")]
        [Description("")]
        [DefaultValue(typeof(bool), "true")]
        public bool HeartBeatIndicatorVisible { get; set; }

        /// <summary>
        /// This bool and the next are independent. With the defaults, only the second is true.
        /// </summary>
        [Category("Alert")]
        [DisplayName("Show alerts as windows notifications")]
        [Description("")]
        [DefaultValue(typeof(bool), "false")]
        public bool ShowAlertWindowsNotification { get; set; }

        [Category("Alert")]
        [DisplayName("Show alerts as Quesadilla notifications")]
        [Description("")]
        [DefaultValue(typeof(bool), "true")]
        public bool ShowAlertFancyNotification { get; set; }
        #endregion
    }
}

/*
 * Tests how Config loads defaults, fills settings a file lacks, saves, and copies itself, each
 * test working in a new temporary folder.
 */
using System.IO;
using Quesadilla.Classes;
using Quesadilla.Classes.Configuration;
using Xunit;

namespace Tests
{
    public class ConfigTests
    {
        [Fact]
        public void LoadGivesDefaultsAndFillsTheListsAnOlderFileLacks()
        {
            string folder = TestEnvironment.TempFolder();
            // A path with no file behind it gives the built-in defaults rather than an error.
            Config defaults = Config.Load(Path.Combine(folder, "missing.json"));
            // The file sets only three keys, so every other setting has to come from the defaults.
            File.WriteAllText(Path.Combine(folder, "old.json"), "{ \"HomeSystem\": \"1DQ1-A\", \"ignoreSystems\": [ 30004701 ], \"CSSData\": [] }");
            Config older = Config.Load(Path.Combine(folder, "old.json"));

            Assert.Equal("K7D-II", defaults.HomeSystem);
            Assert.Equal(150, defaults.TickMiliseconds);
            Assert.Equal(10, defaults.AlertConfiguration.Count);
            Assert.Equal(9, defaults.Logfiles.Count);
            Assert.Equal(PopupLocationType.TopRight, defaults.DPSLocation);
            Assert.Equal("1DQ1-A", older.HomeSystem);
            Assert.Equal(new[] { 30004701 }, older.ignoreSystems);
            // A list present but empty in the file stays empty; only lists missing from the file
            // altogether are filled, as AlertConfiguration and ignoreStrings show.
            Assert.Empty(older.CSSData);
            Assert.Equal(10, older.AlertConfiguration.Count);
            Assert.Equal(3, older.ignoreStrings.Count);
        }

        [Fact]
        public void SaveRoundTripsAndDuplicateIsIndependent()
        {
            string file = Path.Combine(TestEnvironment.TempFolder(), "Quesadilla.config.json");
            Config config = Config.Load(file);
            // Index 2 is the Home-range rule, as the check on the copy below confirms.
            config.AlertConfiguration[2].Enabled = true;
            config.Save(file);
            Config loaded = Config.Load(file);
            // The copy shares no state with the original for these members: editing a rule,
            // clearing Logfiles or changing the colour on it leaves loaded untouched, while
            // WindowSize still compares equal.
            Config copy = loaded.Duplicate();
            copy.AlertConfiguration[2].Enabled = false;
            copy.Logfiles.Clear();
            copy.MainWindowBackgroundColour = System.Drawing.Color.Red;

            Assert.True(loaded.AlertConfiguration[2].Enabled);
            // ignoreStrings come back from the file as patterns, and the first default one matches
            // "T5ZI-S CLR".
            Assert.True(loaded.ignoreStrings[0].IsMatch("T5ZI-S CLR"));
            Assert.Equal(AlertConfigRangeType.Home, copy.AlertConfiguration[2].AlertRangeType);
            Assert.Equal(9, loaded.Logfiles.Count);
            Assert.NotEqual(System.Drawing.Color.Red, loaded.MainWindowBackgroundColour);
            Assert.Equal(loaded.WindowSize, copy.WindowSize);
        }
    }
}

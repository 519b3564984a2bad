/*
 * Tests the profile manager's file handling against a fake settings tree with two profiles under a
 * c_tq_tranquility folder. Characters are found from their core_char files and named by id lookup;
 * ids 90000001 and 90000002 are expected as Alpha Pilot and Bravo Pilot. Copy results are read
 * back as fixed message strings and checked against file contents.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVEProfileManager.Classes;
using Xunit;

namespace Tests
{
    public class EVEProfileManagerTests
    {
        /// <summary>
        /// Each profile is a settings_ folder holding core_char_&lt;id&gt;.dat files. Default holds
        /// two characters and Alt one, each file with distinct text so a copy can be verified by
        /// reading it.
        /// </summary>
        private static string MakeProfiles()
        {
            TestEnvironment.Reset();
            string root = TestEnvironment.TempFolder();
            string tranquility = Path.Combine(root, "c_tq_tranquility");
            Directory.CreateDirectory(Path.Combine(tranquility, "settings_Default"));
            Directory.CreateDirectory(Path.Combine(tranquility, "settings_Alt"));
            File.WriteAllText(Path.Combine(tranquility, "settings_Default", "core_char_90000001.dat"), "default one");
            File.WriteAllText(Path.Combine(tranquility, "settings_Default", "core_char_90000002.dat"), "default two");
            File.WriteAllText(Path.Combine(tranquility, "settings_Alt", "core_char_90000001.dat"), "alt one");
            return root;
        }

        [Fact]
        public void FindsProfilesAndNamedCharactersAndCopiesASettingsFile()
        {
            // FindProfilePath receives the temporary root and must return the c_tq_tranquility
            // folder beneath it.
            string profilePath = FileHandling.FindProfilePath(MakeProfiles());
            ComboBox profiles = new ComboBox();
            FileHandling.FindProfiles(profilePath, profiles.Items);

            Assert.EndsWith("c_tq_tranquility", profilePath);
            // Profile names are the folder names without their settings_ prefix. They are sorted
            // here because the listing order is not asserted.
            Assert.Equal(new[] { "Alt", "Default" }, profiles.Items.Cast<string>().OrderBy(o => o));
            Assert.Equal(new[] { "Alpha Pilot", "Bravo Pilot" }, FileHandling.FindCharacters(profilePath, "Default").Select(o => o.Name).OrderBy(o => o));
            // A character the server can't name, as when offline, is listed by its id.
            File.WriteAllText(Path.Combine(profilePath, "settings_Alt", "core_char_90000009.dat"), "unknown");
            Assert.Equal(new[] { "90000009", "Alpha Pilot" }, FileHandling.FindCharacters(profilePath, "Alt").Select(o => o.Name).OrderBy(o => o));
            // A successful copy overwrites the destination file with the source file's contents,
            // as the read below checks.
            Assert.Equal("Copied !", FileHandling.CopyToon(profilePath, "Default", "Alt", 90000001, 90000001));
            Assert.Equal("default one", File.ReadAllText(Path.Combine(profilePath, "settings_Alt", "core_char_90000001.dat")));
        }

        [Fact]
        public void CopyRefusesTheSameToonAndMissingFiles()
        {
            string profilePath = FileHandling.FindProfilePath(MakeProfiles());

            // Copying a toon onto itself within the same profile is refused.
            Assert.Equal("You cannot copy from/to that same profile/toon !", FileHandling.CopyToon(profilePath, "Alt", "Alt", 90000001, 90000001));
            // Alt has no 90000002 file, so the source check fails; in the other direction the
            // destination check fails, so both files must already exist.
            Assert.Equal("Source file does not exist - eh ?", FileHandling.CopyToon(profilePath, "Alt", "Default", 90000002, 90000002));
            Assert.Equal("Destination file does not exist - eh ?", FileHandling.CopyToon(profilePath, "Default", "Alt", 90000002, 90000002));
            // None of the refused copies changed Alt's existing file.
            Assert.Equal("alt one", File.ReadAllText(Path.Combine(profilePath, "settings_Alt", "core_char_90000001.dat")));
        }
    }
}

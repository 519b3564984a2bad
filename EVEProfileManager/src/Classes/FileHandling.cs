/*
 * Reads the EVE client's settings folders and copies one character's settings file over another's.
 * The form passes a profile suffix and a character id between these methods, and each method
 * rebuilds its file paths from the root folder and those two values.
 */
using EVEStandard;
using EVEStandard.Models;
using EVEStandard.Models.API;
using System.Linq;

namespace EVEProfileManager.Classes {
    public class FileHandling {
        /// <summary>
        /// Returns the first subfolder whose name ends in _tq_tranquility, or the given path
        /// unchanged when there is none.
        /// </summary>
        public static String FindProfilePath(String profilePath) {
            String newProfilePath = profilePath;
            String[] profileFolders = Directory.GetDirectories(profilePath, "*_tq_tranquility", SearchOption.TopDirectoryOnly);
            if (profileFolders.Count() > 0) {
                newProfilePath = profileFolders[0];
            }

            return newProfilePath;
        }

        public static void FindProfiles(String profilePath, System.Windows.Forms.ComboBox.ObjectCollection items) {
            items.Clear();
			String[] profileFolders = Directory.GetDirectories(profilePath, "settings_*", SearchOption.TopDirectoryOnly);
			if (profileFolders.Count() > 0) {
                foreach(String folder in profileFolders) {
                    // Strips the root path and the settings_ prefix so only the suffix is listed;
                    // for example, settings_Default becomes Default, and callers put settings_
                    // back in front of it.
                    items.Add(folder.Replace(profilePath + Path.DirectorySeparatorChar + "settings_", ""));
                }
            }
        }

        public static List<ToonInfo> FindCharacters(String profilePath, String profile) {
			String[] charFiles = Directory.GetFiles(profilePath + "\\settings_" + profile, "core_char_*", SearchOption.TopDirectoryOnly);
            List<ToonInfo> toons = new List<ToonInfo>();
			if (charFiles.Count() > 0) {
				// Skips files whose id part is empty (core_char__) or contains None.
				foreach (String charFile in charFiles.Where(o => !o.Contains("None") && !o.Contains("core_char__"))) {
                    String idStr = charFile.Replace(profilePath + "\\settings_" + profile + Path.DirectorySeparatorChar + "core_char_", "");
                    idStr = idStr.Replace(".dat", "");
                    int characterId = -1;
                    // After the prefix and .dat are cut, core_char_12345.dat leaves 12345, and a
                    // remainder that is not an int skips the file.
                    if (int.TryParse(idStr, out characterId)) {
                        // Blocks until the server answers for each character, so a profile with
                        // many characters loads slowly; after a failed call, for example offline, the
                        // character is listed by its id.
                        ESIModelDTO<EVEStandard.Models.CharacterInfo>? chServer = null;
                        try {
                            chServer = Task.Run(async () => {  return await Program.esiClient.Character.GetCharacterPublicInfoV5Async(characterId); }).Result;
                        } catch (AggregateException) {
                        }
                        toons.Add(new ToonInfo() { Name=chServer?.Model.Name ?? idStr, Id=characterId});
                    }
                }
            }

            return toons;
        }

        public static String? CopyToon(String profilePath, String sourceProfile, String destinationProfile, int sourceToon, int destinationToon) {
            // Copying a file onto itself is refused, but copying the same character between two
            // different profiles is allowed.
            if (sourceProfile.Equals(destinationProfile) && sourceToon.Equals(destinationToon)) {
                return "You cannot copy from/to that same profile/toon !";
            }
            String sourceFile = $"{profilePath}\\settings_{sourceProfile}\\core_char_{sourceToon}.dat";
            String destinationFile = $"{profilePath}\\settings_{destinationProfile}\\core_char_{destinationToon}.dat";
            if (!File.Exists(sourceFile)) {
                return "Source file does not exist - eh ?";
            }
            // Only an existing destination file is overwritten, so a character with no settings
            // file in the destination profile cannot be a target.
            if (!File.Exists(destinationFile)) {
                return "Destination file does not exist - eh ?";
            }

            // Every return carries a message, success included, and exceptions from File.Copy,
            // such as a locked file, reach the caller.
            File.Copy(sourceFile, destinationFile, true);
            return "Copied !";
		}
	}
}

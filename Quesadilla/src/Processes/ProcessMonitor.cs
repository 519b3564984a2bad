using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Quesadilla.Classes.Processes
{
    /// <summary>
    /// Finds the running EVE clients by their main window title, "EVE - character name", and marks
    /// those characters as online.
    /// </summary>
    public class ProcessMonitor
    {
        private const string EVE_TITLE_PREFIX = "EVE - ";

        public List<ProcessInfo> EveProcesses { get; private set; } = new List<ProcessInfo>();

        public void Refresh()
        {
            List<ProcessInfo> found = new List<ProcessInfo>();
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    // Mono on Linux gives no window titles, so no client is found there.
                    string title = process.MainWindowTitle;
                    if (title != null && title.StartsWith(EVE_TITLE_PREFIX))
                    {
                        found.Add(new ProcessInfo(process.MainWindowHandle, title));
                    }
                }
                catch (System.Exception)
                {
                    // the process ended or can't be read; skip it
                }
            }
            EveProcesses = found;

            List<string> characterNames = found.Select(o => o.Title.Substring(EVE_TITLE_PREFIX.Length).Trim()).ToList();
            foreach (string characterName in characterNames)
            {
                if (!Program.CharacterList.Any(o => o.CharacterName == characterName))
                {
                    Program.AddNewCharacter(characterName);
                }
            }
            foreach (Character character in Program.CharacterList)
            {
                character.IsClientActive = characterNames.Contains(character.CharacterName);
            }
        }
    }
}

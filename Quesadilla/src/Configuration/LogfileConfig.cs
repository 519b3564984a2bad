using Quesadilla.Classes.Logfile;

namespace Quesadilla.Classes.Configuration
{
    /// <summary>
    /// A watched chat channel; Logfile is the channel name that starts its log file names.
    /// </summary>
    public class LogfileConfig
    {
        public bool Enabled { get; set; }
        public string FriendlyName { get; set; }
        public string Logfile { get; set; }
        public LogFileType LogType { get; set; }
    }
}

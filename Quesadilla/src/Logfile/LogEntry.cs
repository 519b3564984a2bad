using System;

namespace Quesadilla.Classes.Logfile
{
    /// <summary>
    /// One line read from a log: when it was read, the time written in it, and its message.
    /// </summary>
    public class LogEntry
    {
        public DateTime TimeAdded { get; set; }
        public DateTime LogTime { get; set; }
        public string LineContent { get; set; }
    }
}

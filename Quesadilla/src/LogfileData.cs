/*
 * Pairs a data string with a file length in a plain, settable holder.
 */
using Quesadilla.Classes.Logfile;
using Serilog;
using System.Collections.Concurrent;
using System.Net.Http;

namespace Quesadilla.Classes
{
    public class LogfileData
    {
        public string Data { get; set; }
        public long FileLength { get; set; }
    }
}

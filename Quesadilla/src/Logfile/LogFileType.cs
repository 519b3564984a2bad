/*
 * The three kinds of EVE log a LogWatcher can watch.
 */
namespace Quesadilla.Classes.Logfile
{
    public enum LogFileType
    {
        Local,
        Game,
        ChatIntel
    }
}

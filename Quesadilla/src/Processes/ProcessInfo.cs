/*
 * Immutable pair of a native handle and a title string, both set once through the constructor.
 */
using System;

namespace Quesadilla.Classes.Processes
{
    public class ProcessInfo
    {
        public IntPtr Handle { get; }
        public string Title { get; }

        public ProcessInfo(IntPtr handle, string title)
        {
            Handle = handle;
            Title = title;
        }
    }
}

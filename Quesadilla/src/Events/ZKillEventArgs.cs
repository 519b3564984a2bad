/*
 * Carries one ZKillKill, fixed once built, to handlers of the kill feed.
 */
using System;
using Quesadilla.Classes.ZKill;

namespace Quesadilla.Classes.Events
{
    public class ZKillEventArgs : EventArgs
    {
        public ZKillKill Kill { get; }

        public ZKillEventArgs(ZKillKill kill)
        {
            Kill = kill;
        }
    }
}

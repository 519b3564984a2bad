/*
 * Carries one alert: the path, log entry or kill behind it, its display texts, a sound file and
 * flags for its kind. Each instance gets a fresh GUID in its constructor, and Equals compares only
 * that GUID, so two items with identical content still count as different alerts.
 */
using System;
using Quesadilla.Classes.Logfile;
using Quesadilla.Classes.SolarSystems;
using Quesadilla.Classes.ZKill;

namespace Quesadilla.Classes.Queues
{
    public class AlertQueueItem : IEquatable<AlertQueueItem>
    {
        public PathInfo Path { get; set; }
        public LogEntry Entry { get; set; }
        public ZKillKill Kill { get; set; }
        public string AlertText { get; set; }
        public string MenuText { get; set; }
        public string RouteText { get; set; }
        public string Context { get; set; }
        public string SoundFile { get; set; }
        public string FriendlyName { get; set; }
        /// <summary>
        /// UniverseManager.AddAlert keeps an item on its system only when isFaction and isDecloak
        /// are false, Kill is null and Path is set.
        /// </summary>
        public bool isFaction { get; set; }
        public bool isDecloak { get; set; }
        public bool isMiningOver { get; set; }
        public bool ShowAlert { get; set; }
        public Guid AlertGUID { get; set; }

        public AlertQueueItem()
        {
            AlertGUID = System.Guid.NewGuid();
        }

        /// <summary>
        /// A null argument throws NullReferenceException.
        /// </summary>
        public bool Equals(AlertQueueItem other)
        {
            return AlertGUID.Equals(other.AlertGUID);
        }
    }
}

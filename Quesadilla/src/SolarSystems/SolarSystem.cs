/*
 * Holds one solar system loaded from JSON: ID, name, region, coordinates, links, planets and
 * flags, plus runtime state kept out of serialisation such as kills, alerts and the last alert
 * time. SetNameRegex must run after Name is set and before NameRegex or MatchNameRegex are used;
 * UniverseManager.ReadSolarSystems calls it for every system it loads.
 */
using Quesadilla.Classes.Queues;
using Quesadilla.Classes.ZKill;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Numerics;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Quesadilla.Classes.SolarSystems
{
    public class SolarSystem
    {

        [JsonIgnore] private Regex _nameRegex;


        public int Id { get; set; }
        public string Name { get; set; }
        public String RegionName { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double DotlanX { get; set; }
        public double DotlanY { get; set; }

        [JsonIgnore] public Vector3 Xyz { get; set; }

        /// <summary>
        /// Null until ZKill.EnqueueZKillAlert adds the first kill; ZKill expiry removes kills
        /// again.
        /// </summary>
        [JsonIgnore] public List<ZKillKill> Kills { get; set; }

        /// <summary>
        /// Null until UniverseManager.AddAlert stores the first route alert.
        /// </summary>
        [JsonIgnore] public List<AlertQueueItem> Alerts { get; set; }

        [JsonIgnore] public DateTime AlertTime { get; set; }
        
        [JsonIgnore] public Regex NameRegex
        {
            get => _nameRegex;
        }

        /// <summary>
        /// Throws if SetNameRegex has not run yet, since _nameRegex is still null.
        /// </summary>
        public bool MatchNameRegex(string logLine)
        {
            return _nameRegex.IsMatch(logLine);
        }

        public List<SolarSystemConnectionData> ConnectedTo { get; set; }

        // Planets in chart
        public List<PlanetInfo> Planets { get; set; }

        // Number of NPC Kills in the last hour (delta)
        [JsonIgnore] public int? NPCKillsDeltaLastHour { get; set; }

        public bool Incursion { get; set; }

        public bool IceField { get; set; }

        /// <summary>
        /// Builds a case-insensitive pattern by hand: each letter becomes a two-letter class, e.g.
        /// "Jita" gives [jJ][iI][tT][aA], and digits, dashes and other non-letters are copied
        /// unchanged.
        /// </summary>
        public void SetNameRegex()
        {
            string pattern = "";
            foreach (char c in Name)
            {
                pattern += Char.IsLetter(c) ? $"[{Char.ToLower(c)}{Char.ToUpper(c)}]" : $"{c}";
            }

            // The \b anchors keep a name from matching inside a longer word in a log line.
            _nameRegex = new Regex(@"\b" + pattern + @"\b", RegexOptions.Compiled);
        }

    }

}

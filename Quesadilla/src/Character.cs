/*
 * Holds mutable state for one character: name and location, client activity flags, last faction
 * alert time, and the nearest wormhole of each kind with its path.
 */
using Quesadilla.Classes.EveScout;
using Quesadilla.Classes.SolarSystems;
using System;

namespace Quesadilla.Classes
{
    public class Character
    {
        public string CharacterName { get; set; }
        public string Location { get; set; }
        public int LocationId { get; set; }
        public bool IsClientActive { get; set; }
        public bool IsCurrentlActiveClient { get; set; }
        public DateTime LastFactionAlert { get; set; }
        public EveScoutWH ClosestTurnur { get; set; }
        public PathInfo ClosestTurnurPath { get; set; }

        public EveScoutWH ClosestThera { get; set; }
        public PathInfo ClosestTheraPath { get; set; }

        public Character()
        {
            // Starts at construction time in local time, not DateTime.MinValue.
            LastFactionAlert = DateTime.Now;
        }
    }
}

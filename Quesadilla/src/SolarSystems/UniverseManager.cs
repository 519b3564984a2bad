/*
 * Loads the universe from JSON and holds it: solar systems by ID, a name-to-ID index, item types
 * and a cache of character names. ReadSolarSystems has to run before anything indexes
 * SolarSystems, because it replaces that dictionary and fills Names and each system's name regex.
 * FindAndCachePath searches gate links outward from the start, ranking nodes by path length, and
 * memoises each route it finds under its from:to key. GetCharacterName resolves names through the
 * ESI client and caches them for WriteESICharacters; AddAlert and the ZKill code attach runtime
 * alerts and kills to the shared SolarSystem objects.
 */
using EVEStandard;

using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Serilog;
using System.Net.Http;
using Quesadilla.Classes.ESIData;
using EVEStandard.Enumerations;
using Quesadilla.Classes.Queues;
using Quesadilla.Classes.ZKill;
using System.Linq;
using System.Net.Http.Headers;

namespace Quesadilla.Classes.SolarSystems
{
    public class UniverseManager
    {
        private readonly EVEStandardAPI _esiClient;
        private readonly ILogger _log;

        /// <summary>
        /// FindAndCachePath returns null when either end is at or above this ID, so such systems
        /// are never routed.
        /// </summary>
        private const long LOWEST_WH_SYSTEM_ID = 31000000;

        public int HomeSolarSystemID { get; set; }
        /// <summary>
        /// Keyed by system ID; ReadSolarSystems replaces the whole dictionary.
        /// </summary>
        public Dictionary<int, SolarSystem> SolarSystems = new Dictionary<int, SolarSystem>();
        /// <summary>
        /// Maps an exact system name to its ID. Add throws on a repeated name, so loading fails if
        /// two systems share a name or ReadSolarSystems runs twice on one manager.
        /// </summary>
        public Dictionary<string, int> Names = new Dictionary<string, int>();

        public Dictionary<int, ItemType> ItemTypes = new Dictionary<int, ItemType>();

        /// <summary>
        /// Filled by GetCharacterName, saved by WriteESICharacters and reloaded by
        /// ReadESICharacters.
        /// </summary>
        public Dictionary<int, ESICharacter> ESICharacters = new Dictionary<int, ESICharacter>();

        public DateTime DotlanDeltaRegions;

        /// <summary>
        /// Keyed by PathInfo.PathId. Only routes that were found are stored, so a pair with no
        /// route is searched again on every call.
        /// </summary>
        private Dictionary<string, PathInfo> _pathfindingCache = new Dictionary<string, PathInfo>();

        /// <summary>
        /// One entry per region name seen in ReadSolarSystems, each starting ten days before load
        /// time.
        /// </summary>
        public Dictionary<string, DateTime> DotlanMapRegions = new Dictionary<string, DateTime>();

        public UniverseManager(EVEStandardAPI esiClient, Serilog.ILogger log)
        {
            _esiClient = esiClient;
            _log = log;
        }

        /// <summary>
        /// Deserialises a JSON object keyed by system ID, then for each system records its name in
        /// Names, builds its name regex and adds its region to DotlanMapRegions the first time that
        /// region appears.
        /// </summary>
        public void ReadSolarSystems(string jsonFile)
        {
            StreamReader file = new StreamReader(jsonFile);
            string json = file.ReadToEnd();
            this.SolarSystems = JsonConvert.DeserializeObject<Dictionary<int, SolarSystem>>(json);
            // Set to load time minus ten days, the same offset used for each new region entry
            // below.
            this.DotlanDeltaRegions = System.DateTime.Now.AddDays(-10);
            foreach (KeyValuePair<int, SolarSystem> system in this.SolarSystems)
            {
                Names.Add(system.Value.Name, system.Key);
                system.Value.SetNameRegex();
                if (!this.DotlanMapRegions.ContainsKey(system.Value.RegionName))
                {
                    this.DotlanMapRegions.Add(system.Value.RegionName, System.DateTime.Now.AddDays(-10));
                }
            }
            file.Close();
        }

        /// <summary>
        /// Replaces ItemTypes with the file's dictionary; a missing file throws.
        /// </summary>
        public void ReadItemTypes(string jsonFile)
        {
            string json = File.ReadAllText(jsonFile);
            this.ItemTypes = JsonConvert.DeserializeObject<Dictionary<int, ItemType>>(json);
        }

        /// <summary>
        /// A missing file leaves the current cache unchanged, and a read or parse error is logged
        /// and also leaves it unchanged. An empty file deserialises to null and is assigned as is.
        /// </summary>
        public void ReadESICharacters(string jsonFile)
        {
            try
            {
                if (File.Exists(jsonFile))
                {
                    string json = File.ReadAllText(jsonFile);
                    this.ESICharacters = JsonConvert.DeserializeObject<Dictionary<int, ESICharacter>>(json);
                }
            }
            catch (Exception)
            {
                _log.Error("Error reading character cache");
            }
        }

        /// <summary>
        /// Writes the whole name cache as JSON, overwriting the file.
        /// </summary>
        public void WriteESICharacters(string jsonFile)
        {
            string json = JsonConvert.SerializeObject(this.ESICharacters);
            File.WriteAllText(jsonFile, json);
        }

        /// <summary>
        /// Returns the cached or newly found route, or null when either end is at or above the
        /// wormhole ID floor, when the start is 0, or when no route exists. Both IDs must be keys
        /// of SolarSystems, or the lookups below throw KeyNotFoundException.
        /// </summary>
        public PathInfo FindAndCachePath(int fromSystemId, int toSystemId)
        {
            if (fromSystemId >= LOWEST_WH_SYSTEM_ID || toSystemId >= LOWEST_WH_SYSTEM_ID)
                return null; // Can't pathfind through WH

            // Built only to form the cache key; it is not the object that gets returned.
            PathInfo pinfo = new PathInfo()
            {
                FromSystemId = fromSystemId,
                ToSystemId = toSystemId
            };

            if (_pathfindingCache.ContainsKey(pinfo.PathId))
            {
                _log.Debug("Pathid " + pinfo.PathId + " already exists");
                return _pathfindingCache[pinfo.PathId];
            }

            _log.Debug("Pathid " + pinfo.PathId + " does not exist - building");

            // Tested after the cache lookup, which cannot hit for a 0 start because no search for
            // it ever runs to be cached.
            if (fromSystemId == 0)
            {
                // No route
                return null;
            }

            // 1. Find System
            SolarSystem from = this.SolarSystems[fromSystemId];
            // to is read only to fill the target name and region on the start node's path.
            SolarSystem to = this.SolarSystems[toSystemId];

            // 2. Search from the start system
            SolarSystemNode rfrom = new SolarSystemNode()
            {
                Id = from.Id,
                Name = from.Name,
                ConnectedTo = from.ConnectedTo,
                PathData = new PathInfo()
                {
                    FromSystemId = fromSystemId,
                    ToSystemId = fromSystemId,
                    FromSystemName = from.Name,
                    ToSystemName = to.Name,
                    ToSystemRegionName = to.RegionName,
                    PathSystems = new List<int>() { fromSystemId }
                }
            };


            // found ends the outer loop. explored marks each system when it is queued, not when it
            // is dequeued, so every system enters the fringe at most once.
            bool found = false;

            Dictionary<int, bool> explored = new Dictionary<int, bool>();

            // Capacity is the system count, which bounds the fringe because each system is
            // enqueued at most once.
            HeapPriorityQueue<SolarSystemNode> fringe = new HeapPriorityQueue<SolarSystemNode>(this.SolarSystems.Count);

            PathInfo pathFound = null;

            // A node's priority is the number of systems on its path: 1 for the start, 2 for its
            // neighbours, and so on.
            fringe.Enqueue(rfrom, 1);
            explored[rfrom.Id] = true;

            while (!found && fringe.Count > 0)
            {
                SolarSystemNode n = fringe.Dequeue();

                // The target is never queued, because it is caught when generated below, so this
                // branch only fires when start and target are the same system; the path is then
                // just [start], with 0 jumps.
                if (n.Id == toSystemId)
                {
                    found = true;
                    pathFound = n.PathData;
                } else
                {
                    // Each neighbour gets its own copy of the parent's path list, so sibling
                    // branches never share or change each other's lists.
                    foreach(SolarSystemConnectionData conn in n.ConnectedTo)
                    {
                        // A link to an ID missing from SolarSystems throws here.
                        SolarSystem sconn = this.SolarSystems[conn.ToSystemId];

                        SolarSystemNode newNode = new SolarSystemNode()
                        {
                            Id = sconn.Id,
                            Name = sconn.Name,
                            ConnectedTo = sconn.ConnectedTo,
                            PathData = new PathInfo()
                            {
                                FromSystemId = fromSystemId,
                                ToSystemId = conn.ToSystemId,
                                FromSystemName = from.Name,
                                ToSystemName = this.SolarSystems[conn.ToSystemId].Name,
                                ToSystemRegionName = this.SolarSystems[conn.ToSystemId].RegionName,
                                PathSystems = new List<int>(n.PathData.PathSystems)
                            }
                        };

                        // Example: a parent path [A,B] and a link to C give [A,B,C], which is
                        // queued with priority 3.
                        newNode.PathData.PathSystems.Add(conn.ToSystemId);

                        // The target is accepted as soon as it is generated, before it is
                        // dequeued; found stops the outer loop, but the remaining neighbours of the
                        // current node are still looped over.
                        if (conn.ToSystemId == toSystemId)
                        {
                            found = true;
                            pathFound = newNode.PathData;
                        }
                        else
                        {
                            if (!explored.ContainsKey(newNode.Id))
                            {
                                // do not add to fringe if we already explored
                                fringe.Enqueue(newNode, newNode.PathData.PathSystems.Count);
                                explored[newNode.Id] = true;
                            }
                        }
                    }
                }
            }



            // The fringe emptied without reaching the target, so the two systems are not linked
            // and nothing is cached for this pair.
            if (pathFound == null)
            {
                _log.Debug("Unable to find path");
                return null;
            }

            _log.Debug("Found path");

            // Stored under the same from:to key tested at the top, so the next call for this pair
            // returns this object.
            _pathfindingCache.Add(pathFound.PathId, pathFound);
            return pathFound;

        }


        /// <summary>
        /// Returns a cached name, "*NO ONE*" for ID 0, or fetches the public character info through
        /// ESI, blocking on .Result, and caches the name. Any failure returns "**ESIERROR**" and
        /// caches nothing, so the next call tries again.
        /// </summary>
        public string GetCharacterName(int characterId)
        {
            if (this.ESICharacters.ContainsKey(characterId))
            {
                return this.ESICharacters[characterId].CharacterName;
            }
            if (characterId == 0)
            {
                return "*NO ONE*";
            }

            try
            {
                // Go get name
                var ESIChar = _esiClient.Character.GetCharacterPublicInfoV5Async(characterId).Result;
                this.ESICharacters.Add(characterId, new ESICharacter { CharacterId = characterId, CharacterName = ESIChar.Model.Name });
                return ESIChar.Model.Name;
                
            }
            catch (Exception e)
            {
                _log.Error(e.Message);
                // .Result wraps failures in an AggregateException, so the inner exception's
                // message holds the actual cause.
                if (e.InnerException != null)
                {
                    _log.Error(e.InnerException.Message);
                }

                return "**ESIERROR**";
            }
        }


        /// <summary>
        /// Joins the names on the path with " -&gt; ". The start ID adds an empty name while rc is
        /// still empty, so no arrow appears for it: [A,B,C] from A gives "B -&gt; C". A null path
        /// gives "".
        /// </summary>
        public string PathToString(PathInfo path)
        {
            string rc = "";
            if (path != null)
            { 
                foreach (var systemJump in path.PathSystems)
                {
                    if (rc.Length > 0)
                    {
                        rc += " -> ";
                    }
                    // Names come from Program.Universe rather than this instance.
                    rc += systemJump == path.FromSystemId ? "" : Program.Universe.SolarSystems[systemJump].Name;
                }
            }
            return rc;
        }


        /// <summary>
        /// Stamps the system's AlertTime for every alert, but stores the item in its Alerts list
        /// only for a plain route alert. The list is created on first use and is never trimmed
        /// here; an unknown systemId throws.
        /// </summary>
        public void AddAlert(int systemId, AlertQueueItem alert)
        {
            this.SolarSystems[systemId].AlertTime = System.DateTime.Now;
            if (!alert.isFaction && !alert.isDecloak && alert.Kill == null && alert.Path != null)
            {
                if (this.SolarSystems[systemId].Alerts == null)
                {
                    this.SolarSystems[systemId].Alerts = new List<AlertQueueItem>();
                }

                this.SolarSystems[systemId].Alerts.Add(alert);
            }
        }

        /// <summary>
        /// Returns every system within two units of (X,Y) on both axes, a 5×5 square in input
        /// order. With the mouse at (100,50), a system at (102,48) matches but one at (103,50) does
        /// not; an empty input gives an empty list.
        /// </summary>
        public List<MinimapSystem> MouseOverSystem(int X, int Y, List<MinimapSystem> mSystems)
        {
            List<MinimapSystem> retVal = new List<MinimapSystem>();

            foreach(MinimapSystem s in mSystems)
            {
                if (s.X >= X-2 && s.X <= X+2 && s.Y >= Y-2 && s.Y <= Y+2)
                {
                    retVal.Add(s);
                }
            }

            return retVal;
        }

    }

}

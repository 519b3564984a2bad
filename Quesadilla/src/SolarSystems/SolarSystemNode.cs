/*
 * Search node for UniverseManager.FindAndCachePath: a system's ID, name and links, plus the path
 * taken to reach it.
 */
using Quesadilla.Classes;
using System.Collections.Generic;

namespace Quesadilla.Classes.SolarSystems
{
    public class SolarSystemNode : PriorityQueueNode
    {


        public int Id { get; set; }
        public string Name { get; set; }

        public PathInfo PathData { get; set; }
        public List<SolarSystemConnectionData> ConnectedTo { get; set; }
    }
}

/*
 * Describes a route as the ordered list of system IDs it visits, the start included.
 */
using System.Collections.Generic;

namespace Quesadilla.Classes.SolarSystems
{
    public class PathInfo
    {

        /// <summary>
        /// The start is counted in the list, so [A,B,C] gives 2 jumps and [A] gives 0; a null
        /// PathSystems throws.
        /// </summary>
        public int TotalJumps { get { return this.PathSystems.Count - 1; } }
        
        public List<int> PathSystems { get; set; }
        public int FromSystemId { get; set; }
        public int ToSystemId { get; set; }

        public string FromSystemName { get; set; }

        public string ToSystemName { get; set; }

        public string ToSystemRegionName { get; set; }

        /// <summary>
        /// Key for UniverseManager's path cache, e.g. IDs 30000142 and 30002187 give
        /// "30000142:30002187".
        /// </summary>
        public string PathId
        {
            get
            {
                return $"{FromSystemId}:{ToSystemId}";
            }
        }
    }
}

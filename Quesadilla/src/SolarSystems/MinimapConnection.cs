/*
 * One link between two solar systems on the minimap, with its two screen end points and a route
 * flag.
 */
using System.Drawing;

namespace Quesadilla.Classes.SolarSystems
{
    public class MinimapConnection
    {
        public SolarSystem FromSystem { get;set;}
        public SolarSystem ToSystem { get; set; }
        public bool route { get; set; }
        public Point P1 { get; set; }
        public Point P2 { get; set; }
    }
}

/*
 * Screen entry for a planet type: position, a planets string and a mouse-over flag.
 */
namespace Quesadilla.Classes.SolarSystems
{
    public class PlanetInfoDisplay
    {
        public string PlanetType { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public string Planets { get; set; }
        public bool CurrentMouseOver { get; set; }        
    }
}

/*
 * A solar system placed at X,Y on the minimap, with flags for route ends, route membership and
 * text display.
 */
namespace Quesadilla.Classes.SolarSystems
{
    public class MinimapSystem
    {
        public SolarSystem solarSystem { get; set; }
        public bool fromSystem { get; set; }
        public bool toSystem { get; set; }
        public bool route {get; set;}
        public bool textDisplay { get; set; }
        /// <summary>
        /// UniverseManager.MouseOverSystem matches X and Y against the mouse within two units each
        /// way.
        /// </summary>
        public int X {get; set;}
        public int Y {get; set;}
    }
}

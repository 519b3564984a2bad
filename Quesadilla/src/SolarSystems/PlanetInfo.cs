/*
 * Planet record: its ID and name, plus the ID and name of its type.
 */
namespace Quesadilla.Classes.SolarSystems
{
    public class PlanetInfo
    {
        public int PlanetId { get; set; }

        public string PlanetName { get; set; }

        public int PlanetTypeId { get; set; }

        public string PlanetTypeName { get; set; }
    }
}

/*
 * Plain system record with ID, name, coordinates and an array of links; unlike SolarSystem it has
 * no region or runtime state.
 */
using System.Numerics;

namespace Quesadilla.Classes.SolarSystems
{
    public class SolarSystemData
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public SolarSystemConnectionData[] ConnectedTo { get; set; }

    }
}

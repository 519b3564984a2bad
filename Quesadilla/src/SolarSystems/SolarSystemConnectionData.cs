/*
 * One link from a system: the target system ID and a regional flag.
 */
namespace Quesadilla.Classes.SolarSystems
{
    public class SolarSystemConnectionData
    {
        public int ToSystemId { get; set; }

        public bool IsRegional { get; set; }
    }
}

/*
 * Empty class with no members; it holds no data or behaviour.
 */
namespace Quesadilla.Classes.SolarSystems
{
    public class SolarSystemMoon
    {
    }
}

namespace Quesadilla.Classes.EveScout
{
    /// <summary>
    /// A wormhole connection reported by EvE-Scout; nothing fills it yet.
    /// </summary>
    public class EveScoutWH
    {
    }
}

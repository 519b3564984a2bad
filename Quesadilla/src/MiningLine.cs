/*
 * One game-log mining entry: units mined or units lost as residue.
 */
using System;

namespace Quesadilla.Classes
{
    public class MiningLine
    {
        public DateTime TimeAdded { get; set; }
        public string MiningItem { get; set; }
        public int MiningAmount { get; set; }
        public int WastageAmount { get; set; }
    }
}

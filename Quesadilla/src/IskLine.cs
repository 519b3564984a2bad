using System;

namespace Quesadilla.Classes
{
    public class IskLine
    {
        public DateTime TimeAdded { get; set; }
        public double IskAmount { get; set; }

    }
}

using System.Globalization;
using System.Linq;
using System.Text;

namespace Quesadilla.Classes
{
    public class CombatGraphData
    {
        public double DamageReceived { get; set; }
        public double DamageGiven { get; set; }
        public double NeutsReceived { get; set; }
        public double NeutsGiven { get; set; }
        public double ShieldReceived { get; set; }
        public double ShieldGiven { get; set; }
        public double ArmorReceived { get; set; }
        public double ArmorGiven { get; set; }
        public double HullReceived { get; set; }
        public double HullGiven { get; set; }
        public double CapReceived { get; set; }
        public double CapGiven { get; set; }

        public string ToCSV()
        {

            StringBuilder sb = new StringBuilder();
            // Values are written in the invariant number format, so a culture using a comma as
            // decimal separator can't split a value into extra columns.
            sb.Append(DamageReceived.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");
            sb.Append(DamageGiven.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");
            sb.Append(NeutsReceived.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");

            sb.Append(NeutsGiven.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");

            sb.Append(ShieldReceived.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");

            sb.Append(ShieldGiven.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");

            sb.Append(ArmorReceived.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");

            sb.Append(ArmorGiven.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");
            sb.Append(HullReceived.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");

            sb.Append(HullGiven.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");
            sb.Append(CapReceived.ToString(CultureInfo.InvariantCulture));
            sb.Append(",");
            sb.Append(CapGiven.ToString(CultureInfo.InvariantCulture));
            // Every field, the last included, is followed by a comma, so the row ends with a
            // trailing separator and splits into thirteen parts rather than twelve.
            sb.Append(",");
            return sb.ToString();
        }

    }
}

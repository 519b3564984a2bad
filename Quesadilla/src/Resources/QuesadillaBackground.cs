/*
 * Pairs a name with a System.Drawing bitmap used as a background.
 */
namespace Quesadilla.Classes.Resources
{
    public class QuesadillaBackground
    {
        public string BackgroundName { get; set; }

        public System.Drawing.Bitmap background { get; set; }

    }
}
